/*
 * Starts JSON requests through the one shared JsonManager. The static Create overloads forward to
 * the instance Connect overloads, which check the address and build a JsonOperation bound to this
 * manager. Shorter overloads fill the missing handlers with null and end in one of the two full
 * Connect forms, which differ only in whether a time limit is passed on. A missing instance or
 * address is only logged and yields null, so callers must check the returned operation.
 */
using System;
using LitJson;
using UnityEngine;
using ObveZa.MonoBehaviour.Singleton;

namespace ObveZa.MonoBehaviour.WWW.Json {
	/// <summary>
	/// Create reaches the single DontDestroySingleton object through Instance.
	/// </summary>
	public class JsonManager : DontDestroySingleton<JsonManager> {
		#region static
		public static JsonOperation Create(string url,
		                                   Action<JsonOperation> success,
		                                   Action<JsonOperation> failure,
		                                   Action<JsonOperation> @finally,
		                                   params string[] parameter
		                                   ) {
			// With no shared instance this logs and returns null rather than throwing.
			if(Instance == null) {
				Debug.Log("JsonManagerが見つかりませんでした。");
				return null;
			}
			
			return Instance.Connect(url, success, failure, @finally, parameter);
		}
		
		public static JsonOperation Create(string url,
		                                   Action<JsonOperation> success,
		                                   Action<JsonOperation> failure,
		                                   Action<JsonOperation> @finally,
		                                   float timeLimit,
		                                   params string[] parameter
		                                   ) {
			if(Instance == null) {
				Debug.Log("JsonManagerが見つかりませんでした。");
				return null;
			}
			
			return Instance.Connect(url, success, failure, @finally, timeLimit, parameter);
		}
		
		/// <summary>
		/// Passes null for the failure and finally handlers and hands the parameter strings on
		/// unchanged.
		/// </summary>
		public static JsonOperation Create(string url,
		                                   Action<JsonOperation> success,
		                                   params string[] parameter
		                                   ) {
			return Create(url, success, null, null, parameter);
		}
		
		public static JsonOperation Create(string url,
		                                   params string[] parameter
		                                   ) {
			return Create(url, null, null, null, parameter);
		}
		#endregion
		
		#region instance
		//--------------------------------
		// 通信要求。
		
		//--------------------------------
		public JsonOperation Connect(string url,
		                             Action<JsonOperation> success,
		                             Action<JsonOperation> failure,
		                             Action<JsonOperation> @finally,
		                             params string[] parameter
		                             ) {
			// Null and empty addresses both end here: no JsonOperation is built, so none of the
			// handlers ever runs.
			if(string.IsNullOrEmpty(url)) {
				Debug.Log("urlが設定されていません。");
				return null;
			}
			
			// Wraps the caller's failure handler so JsonOperation always gets a non-null delegate;
			// a null failure becomes a call that does nothing.
			Action<JsonOperation> failureExecute = (JsonOperation jo)=>{
				try {
					if(failure != null) {
						failure(jo);
					}
				} finally {
				}
			};
			
			// Passes this manager to the operation; parameter is an empty array when the caller
			// gives no strings.
			return new JsonOperation(this, url, success, failureExecute, @finally, parameter);
		}
		
		
		//--------------------------------
		public JsonOperation Connect(string url,
		                             Action<JsonOperation> success,
		                             Action<JsonOperation> failure,
		                             Action<JsonOperation> @finally,
		                             float timeLimit,
		                             params string[] parameter
		                             ) {
			if(string.IsNullOrEmpty(url)) {
				Debug.Log("urlが設定されていません。");
				return null;
			}
			
			Action<JsonOperation> failureExecute = (JsonOperation jo)=>{
				try {
					if(failure != null) {
						failure(jo);
					}
				} finally {
				}
			};
			
			// Matches the form above, except that timeLimit is also forwarded to the JsonOperation
			// constructor.
			return new JsonOperation(this, url, success, failureExecute, @finally, timeLimit, parameter);
		}
		
		
		//--------------------------------
		public JsonOperation Connect(string url,
		                             Action<JsonOperation> success,
		                             params string[] parameter
		                             ) {
			// Resolves to the full form without a time limit, so the address check still applies.
			return Connect(url, success, null, null, parameter);
		}
		
		
		//--------------------------------
		public JsonOperation Connect(string url,
		                             params string[] parameter
		                             ) {
			// Leaves every handler null, so the returned operation reports nothing back to the
			// caller.
			return Connect(url, null, null, null, parameter);
		}
		#endregion

	}
}
