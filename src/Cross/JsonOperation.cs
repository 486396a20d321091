/*
 * Wraps one Unity WWW request. The constructor stores the URL, an optional time limit, the first
 * callbacks and an alternating key/value parameter list, which becomes the form. Start then opens
 * the request, as a GET when there is no form or a POST with it, and runs ConnectThread as a
 * coroutine on the manager. The coroutine polls each frame until the request finishes or times
 * out, runs the failure or success list, and in its finally block sets IsComplete and runs the
 * finally list. GetJson parses the response text with LitJson and caches the result for the
 * requested type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cross {
	public class JsonOperation {
		public enum Mode {
			None,								// 処理中
			Connect,						// 通信エンジンが生成された
			Success,						// JSON解析完了
			Failure,						// JSON解析失敗
		}

		public enum Status {
			Pending,						// 処理中
			Error,							// 処理エラー
			WWWError,					// 通信エラー
			Maintenance,				// メンテナンス
			ServerError,				// サーバーエラー
			DeficitJson,				// 不足したJSON
			TimeOut,						// 時間切れ
		}

		public const float DefaultTimeLimit = 30f;
		private WWW www;
		private WWWForm form;
		private string url;
		/// <summary>
		/// Holds the submitted key/value pairs; form is rebuilt from this dictionary whenever
		/// parameters are added or removed, so edits only affect the next Start.
		/// </summary>
		private Dictionary<string, object> post;
		/// <summary>
		/// Parsed response cached by GetJson; only reused while jsonType matches the requested
		/// type.
		/// </summary>
		private object json;
		private List<Action<JsonOperation>> success;
		private List<Action<JsonOperation>> failure;
		private List<Action<JsonOperation>> @finally;
		private Func<JsonOperation, bool> addJudge;
		private bool isRegister;
		private object send;

		private JsonManager manager;
		private Type jsonType;

		public Mode CurrentMode { get; private set; }
		public bool IsComplete { get; private set; }
		public Status CurrentStatus { get; private set; }
		/// <summary>
		/// Null means no time limit; ConnectThread checks elapsed time only when this has a value.
		/// </summary>
		public float? TimeLimit { get; private set; }

		/// <summary>
		/// An early return here leaves manager null, so Start later logs and does nothing.
		/// </summary>
		public JsonOperation(JsonManager manager, string url, float? timeLimit, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params object[] parameter) {
			if (manager == null) {
				Debug.Log("JsonManagerの参照がありません。");
				return;
			}

			if (string.IsNullOrEmpty(url)) {
				Debug.Log("urlが設定されていません。");
				return;
			}

			TimeLimit = timeLimit;
			this.manager = manager;
			this.url = url;

			if (success != null) {
				this.success = new List<Action<JsonOperation>>();
				this.success.Add(success);
			}

			if (failure != null) {
				this.failure = new List<Action<JsonOperation>>();
				this.failure.Add(failure);
			}

			if (@finally != null) {
				this.@finally = new List<Action<JsonOperation>>();
				this.@finally.Add(@finally);
			}

			// Example: parameters ("id", 5, "name", "a") give post {id: 5, name: "a"} and form
			// fields id="5" and name="a".
			if (parameter == null || parameter.Length <= 0) {
				form = null;
			} else {
				DictionaryToWWWForm(ref form, ref post, parameter);
			}
		}

		/// <summary>
		/// 通信を開始する
		/// </summary>
		public void Start() {
			if (manager == null) {
				Debug.Log("JsonManagerの参照がありません。");
				return;
			}

			// Disposing the previous request lets Start be called again to resend the same URL and
			// form.
			if (www != null) {
				www.Dispose();
			}

			if (form == null) {
				www = new WWW(url);
			} else {
				www = new WWW(url, form);
			}

			// Clearing the cache makes GetJson parse the new response instead of returning the
			// previous one.
			json = null;
			CurrentStatus = Status.Pending;
			CurrentMode = Mode.Connect;
			manager.StartCoroutine(ConnectThread());
		}

		/// <summary>
		/// Actionを追加する処理
		/// </summary>
		/// <param name="list">リスト</param>
		/// <param name="collection">コレクション</param>
		private List<Action<JsonOperation>> AddAction(List<Action<JsonOperation>> list, params Action<JsonOperation>[] collection) {
			if (collection == null || collection.Length <= 0) {
				return list;
			}

			// A null or empty list is replaced by a new list; null entries in collection are
			// skipped.
			if (list == null || list.Count <= 0) {
				list = new List<Action<JsonOperation>>();
			}

			for (int i = 0; i < collection.Length; i++) {
				if (collection[i] == null) {
					continue;
				}

				list.Add(collection[i]);
			}

			return list;
		}
		
		/// <summary>
		/// OK時の処理を追加する
		/// </summary>
		public void AddSuccess(params Action<JsonOperation>[] success) {
			this.success = AddAction(this.success, success);
		}

		/// <summary>
		/// NG時の処理を追加する
		/// </summary>
		public void AddFailure(params Action<JsonOperation>[] failure) {	
			this.failure = AddAction(this.failure, failure);
		}

		/// <summary>
		/// 最終的な処理を追加する
		/// </summary>
		public void AddFinally(params Action<JsonOperation>[] @finally) {
			this.@finally = AddAction(this.@finally, @finally);
		}

		/// <summary>
		/// wwwFormに情報を追加する
		/// </summary>
		public void AddWWWForm(params string[] parameter) {
			if (parameter == null || parameter.Length <= 0) {
				return;
			}

			DictionaryToWWWForm(ref form, ref post, parameter);
		}

		/// <summary>
		/// wwwFormから情報を削除する
		/// </summary>
		public void RemoveAtWWWForm(params string[] parameter) {
			if (parameter == null || parameter.Length <= 0) {
				return;
			}

			if (post == null) {
				return;
			}

			// 削除
			for (int i = 0; i < parameter.Length; i++) {
				if (string.IsNullOrEmpty(parameter[i]) || !post.ContainsKey(parameter[i]) || post[parameter[i]] == null) {
					continue;
				}

				post.Remove(parameter[i]);
			}

			// 更新
			form = new WWWForm();
			foreach (string key in post.Keys) {
				form.AddField(key, post[key] == null ? string.Empty : post[key].ToString());
			}
		}

		/// <summary>
		/// ディクショナリー型をWWWForm型に変換する処理
		/// </summary>
		private void DictionaryToWWWForm(ref WWWForm form, ref Dictionary<string, object> post, params object[] paramater) {
			if (paramater == null || paramater.Length <= 0) {
				Debug.Log("formが設定されていません。");
				return;
			}

			if (post == null) {
				post = new Dictionary<string, object>();
			}

			// With an odd count, nothing is added and form keeps its previous value, which is null
			// when this is called from the constructor.
			if (paramater.Length % 2 != 0) {
				Debug.LogError("Hash requires an even number of arguments!");
				return;
			} else {
				int j = 0;
				// A pair with a null value is skipped, so an earlier value for that key is kept; a
				// later pair with the same key overwrites the earlier value.
				for (int i = 0; i < paramater.Length - 1; i += 2) {
					j = i + 1;
					if (paramater[j] != null) {
						post[paramater[i].ToString()] = paramater[j];
					}
				}

				form = new WWWForm();
				foreach (string key in post.Keys) {
					if (post[key] == null) {
						form.AddField(key, string.Empty);
					} else {
						form.AddField(key, post[key].ToString());
					}
				}
			}
		}

		/// <summary>
		/// Jsonの形式かを確認する処理
		/// </summary>
		public bool IsJason() {
			if (www == null) {
				return false;
			}

			if (string.IsNullOrEmpty(www.text)) {
				return false;
			}

			// Only the first and last characters are checked, so a top-level array such as "[1]"
			// is rejected.
			if (StringCustom.SubstringLeft(www.text, 1) != "{" || StringCustom.SubstringRight(www.text, 1) != "}") {
				return false;
			}

			return true;
		}

		/// <summary>
		/// JSONのハッシュを取得する処理
		/// </summary>
		public T GetJson<T>() {
			if (www == null) {
				return default(T);
			}

			if (www.isDone == false) {
				return default(T);
			}

			if (string.IsNullOrEmpty(www.error) == false) {
				return default(T);
			}

			if (string.IsNullOrEmpty(www.text)) {
				return default(T);
			}

			if (IsJason() == false) {
				return default(T);
			}

			// Asking for a different T reparses the text and replaces both the cache and jsonType.
			if (json != null && jsonType == typeof(T)) {
				return (T)json;
			}

			Debug.Log(www.text);
			try {
				json = LitJson.JsonMapper.ToObject<T>(www.text);
				jsonType = typeof(T);
			} catch (Exception e) {
				Debug.Log("Jsonのオブジェクト化に失敗 : " + e.Message);
				Debug.Log(www.text);
			}
			
			// If parsing threw, json still holds null or an object cached for another type, so
			// this check returns default unless that object happens to be a T.
			if (json is T) {
				return (T)json;
			}

			Debug.Log("Jsonキャスト失敗 : " + typeof(T).Name);
			return default(T);
		}

		/// <summary>
		/// デバック表示をする処理
		/// </summary>
		public void DebugLog() {
			if (www == null) {
				Debug.Log("wwwの参照がありません。");
				return;
			}

			Debug.Log(www.url);

			if (string.IsNullOrEmpty(www.error)) {
				Debug.Log(www.text);
			} else {
				Debug.Log(www.error);
			}

			if (post == null) {
				return;
			}

			foreach (string key in post.Keys) {
				Debug.Log(key + " : " + post[key]);
			}
		}

		/// <summary>
		/// 通信スレッド
		/// </summary>
		public IEnumerator ConnectThread() {
			// Unscaled real time is used, so the time limit is measured independently of
			// Time.timeScale.
			float startTime = Time.realtimeSinceStartup;
			try {
				while (www.isDone == false) {
					// On timeout the request is disposed and set to null, so GetJson and IsJason
					// later return default and false. yield break still runs the finally block, so
					// the finally callbacks run after the failure callbacks.
					if (TimeLimit.HasValue && Time.realtimeSinceStartup - startTime >= TimeLimit.Value) {
						CurrentStatus = Status.TimeOut;
						CurrentMode = Mode.Failure;
						www.Dispose();
						www = null;
						ActionListExecute(failure);
						yield break;
					}
					yield return null;
				}

				// A completed request with an error text counts as a communication failure; any
				// other completed request runs the success list, whatever the response body
				// contains.
				if (string.IsNullOrEmpty(www.error) == false) {
					CurrentStatus = Status.WWWError;
					CurrentMode = Mode.Failure;
					ActionListExecute(failure);
				} else {
					ActionListExecute(success);
				}
			} finally {
				IsComplete = true;
				ActionListExecute(@finally);
			}
		}

		/// <summary>
		/// Actionリストを実行する
		/// </summary>
		private void ActionListExecute(List<Action<JsonOperation>> action) {
			if (action == null || action.Count <= 0) {
				return;
			}
			
			// Callbacks run in the order they were added, each receiving this operation.
			for (int i = 0; i < action.Count; i++) {
				if (action[i] == null) {
					continue;
				}

				action[i].Invoke(this);
			}
		}
	}
}
