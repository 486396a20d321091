/*
 * Wraps one UnityEngine.WWW request: the constructors store the manager, url, callbacks and
 * optional form fields, Start creates the request and runs ConnectThread as a coroutine on the
 * manager, and ConnectThread waits until the request is done or the optional time limit passes.
 * When the wait ends it sets mode and status, runs either the success or the failure callbacks,
 * then always marks isComplete and runs the finally callbacks. Callbacks receive the operation
 * itself, so they can read the reply through GetJson, which parses the text with LitJson and
 * caches the result per requested type. Form fields build up in post and are rebuilt into form on
 * each change, so they must be set before Start.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;

namespace ObveZa.MonoBehaviour.WWW.Json
{
    using Collection = ObveZa.Basic.Collection;
    using String = ObveZa.Basic.String;

    /// <summary>
    /// Each instance carries its own request, callbacks and parsed reply; calling Start again
    /// replaces www and clears the cached json.
    /// </summary>
    public class JsonOperation
    {
        /// <summary>
        /// Progress of the request: None until Start, Connect while waiting, then Success or
        /// Failure once ConnectThread finishes.
        /// </summary>
        public enum Mode
        {
            None,
            Connect,
            Success,
            Failure,
        }
        public enum Status
        {
            Pending, // 初期状態
            Error,         // Json通信が正常に行われなかった時
            WWWError,      // WWW通信が正常に行われなかった時
            Maintenance,   // サーバーのメンテナンス
            ServerError,   // サーバー側でのエラー
            DeficitJson,   // Jsonの欠落
            /// <summary>
            /// Set by ConnectThread when timeLimit passes before the request is done.
            /// </summary>
            TimeOut,
        }

        // 通信のタイムリミット
        public const float TimeLimit = 30f;
        /// <summary>
        /// Created anew by every Start call and null before the first one.
        /// </summary>
        public UnityEngine.WWW www;
        /// <summary>
        /// When null, Start issues the request without a body; otherwise these fields are posted.
        /// </summary>
        public WWWForm form;
        public string url;
        /// <summary>
        /// Holds every accumulated form field; form is always rebuilt from this whole dictionary.
        /// </summary>
        public Dictionary<string, string> post;

        public JsonOperation.Mode mode;
        /// <summary>
        /// Last parsed reply, reset by Start and filled lazily by GetJson.
        /// </summary>
        public object json;

        /// <summary>
        /// Each callback list stays null until a callback is given, and its entries run in
        /// insertion order with this operation as the argument.
        /// </summary>
        public List<Action<JsonOperation>> success;
        public List<Action<JsonOperation>> failure;
        public List<Action<JsonOperation>> @finally;
        public Func<JsonOperation, bool> addJudge;

        public bool isComplete;
        public bool isRegister = false;
        public object send = null;
        public JsonOperation.Status status;


        JsonManager manager;
        /// <summary>
        /// Type that json was parsed as; GetJson reuses json only when it is non-null and this type
        /// matches the requested one.
        /// </summary>
        System.Type jsonType;

        /// <summary>
        /// Null when the first constructor is used, in which case ConnectThread waits for the
        /// request with no limit.
        /// </summary>
        float? timeLimit;

        /// <summary>
        /// Any parameter strings become form fields; with none, form stays null.
        /// </summary>
        public JsonOperation(JsonManager manager, string url,
                             Action<JsonOperation> success = null, Action<JsonOperation> failure = null, Action<JsonOperation> @finally = null,
                             params string[] parameter)
        {
            Initialize(manager, url, success, failure, @finally, parameter);
        }

        /// <summary>
        /// timeLimit is in seconds of wall-clock time since ConnectThread began, and it is stored
        /// even if Initialize returned early.
        /// </summary>
        public JsonOperation(JsonManager manager, string url,
                             Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, float timeLimit,
                             params string[] parameter)
        {
            Initialize(manager, url, success, failure, @finally, parameter);
            this.timeLimit = timeLimit;
        }

        void Initialize(JsonManager manager, string url,
                        Action<JsonOperation> success = null, Action<JsonOperation> failure = null, Action<JsonOperation> @finally = null,
                        params string[] parameter)
        {

            // On a missing manager or url, return happens before manager is assigned, so Start
            // later logs and does nothing.
            if (manager == null)
            {
                Debug.Log("JsonManagerの参照がありません。");
                return;
            }
            if (string.IsNullOrEmpty(url))
            {
                Debug.Log("urlが設定されていません。");
                return;
            }

            this.manager = manager;
            this.url = url;

            if (success != null)
            {
                this.success = new List<Action<JsonOperation>>();
                this.success.Add(success);
            }
            if (failure != null)
            {
                this.failure = new List<Action<JsonOperation>>();
                this.failure.Add(failure);
            }
            if (@finally != null)
            {
                this.@finally = new List<Action<JsonOperation>>();
                this.@finally.Add(@finally);
            }

            // Any parameters become post entries and a fresh form; otherwise the request goes out
            // without a body.
            if (!Collection.IsNullOrEmpty(parameter))
            {
                DictionaryToWWWForm(ref form, ref post, parameter);
            }
            else
            {
                form = null;
            }
        }

        /// <summary>
        /// Form is read only here, so AddWWWForm and RemoveAtWWWForm must come before this call to
        /// affect the request.
        /// </summary>
        public void Start()
        {
            if (manager == null)
            {
                Debug.Log("JsonManagerの参照がありません。");
                return;
            }

            if (www != null)
                www.Dispose();
            if (form == null)
                www = new UnityEngine.WWW(url);
            else
                www = new UnityEngine.WWW(url, form);
            // Clearing json drops the cached result of an earlier run so GetJson reparses the new
            // reply.
            json = null;
            status = Status.Pending;
            mode = Mode.Connect;
            manager.StartCoroutine(ConnectThread());
        }

        /// <summary>
        /// Returns the list to store back, because a null or empty list is replaced by a new one;
        /// null entries are skipped, so (a, null, b) appends a and b.
        /// </summary>
        List<Action<JsonOperation>> AddAction(List<Action<JsonOperation>> list, params Action<JsonOperation>[] collection)
        {
            if (Collection.IsNullOrEmpty(collection))
                return list;

            if (Collection.IsNullOrEmpty(list))
                list = new List<Action<JsonOperation>>();

            for (int i = 0; i < collection.Length; i++)
            {
                if (collection[i] == null)
                    continue;

                list.Add(collection[i]);
            }
            return list;
        }
        public void AddSuccess(params Action<JsonOperation>[] success)
        {
            this.success = AddAction(this.success, success);
        }
        public void AddFailure(params Action<JsonOperation>[] failure)
        {
            this.failure = AddAction(this.failure, failure);
        }
        public void AddFinally(params Action<JsonOperation>[] @finally)
        {
            this.@finally = AddAction(this.@finally, @finally);
        }

        /// <summary>
        /// Merges the fields into post and rebuilds form; this only affects the request before
        /// Start.
        /// </summary>
        public void AddWWWForm(params string[] parameter)
        {
            if (Collection.IsNullOrEmpty(parameter))
                return;

            DictionaryToWWWForm(ref form, ref post, parameter);
        }
        public void RemoveAtWWWForm(params string[] parameter)
        {
            if (Collection.IsNullOrEmpty(parameter))
                return;
            if (post == null)
                return;

            for (int i = 0; i < parameter.Length; i++)
            {
                // Names that are empty, absent or mapped to null are skipped; only keys with a
                // non-null value are removed.
                if (string.IsNullOrEmpty(parameter[i]) || !post.ContainsKey(parameter[i]) || post[parameter[i]] == null)
                    continue;

                post.Remove(parameter[i]);
            }
            form = post.Count > 0 ? new WWWForm() : null;
            foreach (string key in post.Keys)
                form.AddField(key, post[key] ?? string.Empty);
        }


        /// <summary>
        /// Builds a new WWWForm from every entry of post, not only the parameters just given, so
        /// repeated calls keep earlier fields.
        /// </summary>
        void DictionaryToWWWForm(ref WWWForm form, ref Dictionary<string, string> post, params string[] paramater)
        {
            if (Collection.IsNullOrEmpty(paramater))
            {
                Debug.Log("formが設定されていません。");
                return;
            }
            post = Collection.CollectionToDictionary(ref post, paramater);

            form = new WWWForm();
            foreach (string key in post.Keys)
            {
                // Null values are sent as empty fields rather than left out.
                if (post[key] == null)
                {
                    form.AddField(key, string.Empty);
                    continue;
                }
                form.AddField(key, post[key]);
            }
        }

        /// <summary>
        /// A shape check only: the text must be non-empty and pass the one-character brace checks
        /// at both ends, so a reply such as [1,2] is rejected.
        /// </summary>
        public bool IsJson()
        {
            if (www == null)
                return false;
            if (string.IsNullOrEmpty(www.text))
                return false;

            if (String.SubstringLeft(www.text, 1) != "{"
                || String.SubstringRight(www.text, 1) != "}")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns default(T) until the request has finished without error and with brace-wrapped
        /// text. A repeat call with the same T returns the cached object without reparsing, and a
        /// different T reparses and replaces the cache.
        /// </summary>
        public T GetJson<T>()
        {
            if (www == null)
                return default(T);
            if (!www.isDone)
                return default(T);
            if (!string.IsNullOrEmpty(www.error))
                return default(T);
            if (string.IsNullOrEmpty(www.text))
                return default(T);
            if (!IsJson())
                return default(T);

            if (json != null && jsonType == typeof(T))
            {
                return (T)json;
            }

            Debug.Log(www.text);
            try
            {
                json = LitJson.JsonMapper.ToObject<T>(www.text);
                jsonType = typeof(T);
            }
            catch
            {
                // A parse failure leaves json as it was, so the type test below decides what is
                // returned.
                Debug.Log("FormatException: Input string was not in the correct format");
            }

            // Returns default instead of throwing when json holds something that is not a T.
            if (json is T)
            {
                return (T)json;
            }

            Debug.Log("JSONキャスト失敗 : " + typeof(T).Name);
            return default(T);
        }

        public void DebugLog()
        {
            if (www == null)
            {
                Debug.Log("wwwの参照がありません。");
                return;
            }
            Debug.Log(www.url);

            if (string.IsNullOrEmpty(www.error))
                Debug.Log(www.text);

            else
                Debug.Log(www.error);

            if (post == null)
                return;

            foreach (var item in post.Keys)
            {
                Debug.Log(String.Append(item, " : ", post[item]));
            }
        }

        /// <summary>
        /// Polls once per frame end; with timeLimit 5, a request still running after just over 5
        /// seconds stops the wait and counts as TimeOut.
        /// </summary>
        public IEnumerator ConnectThread()
        {
            var startTime = System.DateTime.Now;
            var request = www;
            float time;
            bool bBreak = false;
            while (!www.isDone)
            {
                time = (float)(System.DateTime.Now - startTime).TotalSeconds;
                if (timeLimit != null && time > timeLimit)
                {
                    bBreak = true;
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

            try
            {
                if (bBreak)
                {
                    status = Status.TimeOut;
                }
                else if (!string.IsNullOrEmpty(www.error))
                {
                    status = Status.WWWError;
                    Debug.Log(www.error);
                }
                else
                {
                    mode = Mode.Success;
                    ActionListExecute(success);
                    // The yield break still runs the finally block, so finally callbacks follow
                    // success as well as failure.
                    yield break;
                }
                mode = Mode.Failure;
                ActionListExecute(failure);
            }
            finally
            {
                // Set before the finally callbacks so they already see true, and set even if a
                // success or failure callback throws.
                isComplete = true;
                ActionListExecute(@finally);
                if (bBreak)
                {
                    request.Dispose();
                    if (www == request)
                        www = null;
                }
            }
        }

        /// <summary>
        /// Count is reread on every pass, so callbacks appended during execution also run; null
        /// entries are skipped.
        /// </summary>
        void ActionListExecute(List<Action<JsonOperation>> action)
        {
            if (Collection.IsNullOrEmpty(action))
                return;
            for (int i = 0; i < action.Count; i++)
            {
                if (action[i] == null)
                    continue;
                action[i].Invoke(this);
            }
        }
    }
}
