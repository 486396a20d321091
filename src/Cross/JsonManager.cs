using UnityEngine;
using System;

namespace Cross {
	public class JsonManager : Singleton<JsonManager> {
		/// <summary>
		/// 通信生成処理
		/// </summary>
		/// <returns>生成された通信クラスを返す</returns>
		public static JsonOperation Create(string url, float? timeLimit, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params object[] parameter) {
			if (Instance == null) {
				Debug.Log("JsonManagerが見つかりませんでした。");
				return null;
			}

			return Instance.Connect(url, timeLimit, success, failure, @finally, parameter);
		}

		/// <summary>
		/// 通信生成処理
		/// </summary>
		/// <param name="url">接続先のURLを篩書く</param>
		/// <param name="success">OK時の処理を記述する。通信が成功した場合にこの処理が呼ばれる。</param>
		/// <param name="failure">NG時の処理を記述する。通信が失敗した場合にこの処理が呼ばれる。</param>
		/// <param name="finally">最終的に実行する処理を記述する。</param>
		/// <param name="parameter">POST時に渡す情報を記述する。</param>
		/// <returns>生成された通信クラスを返す</returns>
		public static JsonOperation Create(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params object[] parameter) {
			return Create(url, null, success, failure, @finally, parameter);
		}

		/// <summary>
		/// 通信生成処理
		/// </summary>
		/// <param name="url">接続先のURLを篩書く</param>
		/// <param name="success">OK時の処理を記述する。通信が成功した場合にこの処理が呼ばれる。</param>
		/// <param name="parameter">POST時に渡す情報を記述する。</param>
		/// <returns>生成された通信クラスを返す</returns>
		public static JsonOperation Create(string url, Action<JsonOperation> success, params string[] parameter) {
			return Create(url, success, null, null, parameter);
		}

		/// <summary>
		/// 通信生成処理
		/// </summary>
		/// <param name="url">接続先のURLを篩書く</param>
		/// <param name="parameter">POST時に渡す情報を記述する。</param>
		/// <returns>生成された通信クラスを返す</returns>
		public static JsonOperation Create(string url, params string[] parameter) {
			return Create(url, null, null, null, parameter);
		}

		/// <summary>
		/// 通信生成処理
		/// </summary>
		/// <param name="url">接続先のURLを篩書く</param>
		/// <param name="success">OK時の処理を記述する。通信が成功した場合にこの処理が呼ばれる。</param>
		/// <param name="failure">NG時の処理を記述する。通信が失敗した場合にこの処理が呼ばれる。</param>
		/// <param name="finally">最終的に実行する処理を記述する。</param>
		/// <param name="parameter">POST時に渡す情報を記述する。</param>
		/// <returns>生成された通信クラスを返す</returns>
		public JsonOperation Connect(string url, float? timeLimit, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params object[] parameter) {
			if (string.IsNullOrEmpty(url)) {
				Debug.Log("urlが設定されていません。");
				return null;
			}

			Action<JsonOperation> faluilreError = (jo) => {
				try {
					if (failure != null) {
						failure(jo);
					}
					
				} finally {

				}
			};

			return new JsonOperation(this, url, timeLimit, success, faluilreError, @finally, parameter);
		}

		/// <summary>
		/// 通信生成処理
		/// </summary>
		/// <param name="url">接続先のURLを篩書く</param>
		/// <param name="success">OK時の処理を記述する。通信が成功した場合にこの処理が呼ばれる。</param>
		/// <param name="failure">NG時の処理を記述する。通信が失敗した場合にこの処理が呼ばれる。</param>
		/// <param name="finally">最終的に実行する処理を記述する。</param>
		/// <param name="parameter">POST時に渡す情報を記述する。</param>
		/// <returns>生成された通信クラスを返す</returns>
		public JsonOperation Connect(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params object[] parameter) {
			return Connect(url, null, success, failure, @finally, parameter);
		}

		/// <summary>
		/// 通信生成処理
		/// </summary>
		/// <param name="url">接続先のURLを篩書く</param>
		/// <param name="success">OK時の処理を記述する。通信が成功した場合にこの処理が呼ばれる。</param>
		/// <param name="parameter">POST時に渡す情報を記述する。</param>
		/// <returns>生成された通信クラスを返す</returns>
		public JsonOperation Connect(string url, Action<JsonOperation> success, params string[] parameter) {
			return Connect(url, success, null, null, parameter);
		}

		/// <summary>
		/// 通信生成処理
		/// </summary>
		/// <param name="url">接続先のURLを篩書く</param>
		/// <param name="parameter">POST時に渡す情報を記述する。</param>
		/// <returns>生成された通信クラスを返す</returns>
		public JsonOperation Connect(string url, params string[] parameter) {
			return Connect(url, null, null, null, parameter);
		}
	}
}
