/*
 * Sends a form POST to a URL and turns the reply into a typed JSON result, reporting through a
 * success or failure callback. Construction does all the work. It checks the URL, then starts a
 * coroutine on a shared persistent host object. The coroutine builds the form from alternating
 * key/value arguments and polls the WWW request each frame against an optional time limit. It then
 * classifies the reply. A reply succeeds only if it is brace-delimited, deserializes to Result,
 * derives from JsonBase, and has eof set with an empty error. CurrentStatus records the outcome,
 * and IsComplete turns true once a request finishes or times out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALNEDOR.Json
{
    /// <summary>
    /// JSON通信クラス
    /// </summary>
    public class JsonController<Result> where Result : class
    {
        /// <summary>
        /// The limit is in seconds and is used by the constructor that takes no limit.
        /// </summary>
        public const float DefaultTimeLimit = 30f;
        /// <summary>
        /// 完了しているか取得プロパティ
        /// </summary>
        public bool IsComplete { get; private set; }
        /// <summary>
        /// 現在ステータス取得プロパティ
        /// </summary>
        public JsonConnectionStatus CurrentStatus { get; private set; }
        /// <summary>
        /// 通信ログ取得プロパティ
        /// </summary>
        public string Log { get; private set; }
        /// <summary>
        /// JSON通信スレッド
        /// </summary>
        private static MonoBehaviour monoBehaviour;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="url">POSTさせるURL</param>
        /// <param name="success">成功時呼び出しメソッド</param>
        /// <param name="failure">失敗時呼び出しメソッド</param>
        /// <param name="parameter">POSTするObject KEY&VALUE</param>
        public JsonController(string url, Action<Result> success, Action failure, params object[] parameter)
        {
            Initialise(url, DefaultTimeLimit, success, failure, parameter);
        }
        /// <summary>
        /// Passing null for timeLimit disables the timeout, so the request is awaited for as long
        /// as it takes.
        /// </summary>
        public JsonController(string url, float? timeLimit, Action<Result> success, Action failure, params object[] parameter)
        {
            Initialise(url, timeLimit, success, failure, parameter);
        }

        /// <summary>
        /// 初期化メソッド
        /// </summary>
        /// <param name="url">POSTさせるURL</param>
        /// <param name="timeLimit">制限時間</param>
        /// <param name="success">成功時呼び出しメソッド</param>
        /// <param name="failure">失敗時呼び出しメソッド</param>
        /// <param name="parameter">POSTするObject KEY&VALUE</param>
        private void Initialise(string url, float? timeLimit, Action<Result> success, Action failure, params object[] parameter)
        {
            // With no URL nothing starts: no callback fires and IsComplete stays false.
            if (string.IsNullOrEmpty(url))
            {
                Debug.LogError("urlが設定されていません。");
                return;
            }

            // Reset here and filled once the request ends.
            Log = string.Empty;

            // The coroutine runs on the shared host, so the constructor returns immediately and
            // the request does not depend on the caller's GameObject.
            StartCoroutine(ConnectThread(url, timeLimit, success, failure, parameter));
        }
        /// <summary>
        /// JSON通信スレッド
        /// </summary>
        /// <param name="url">POSTさせるURL</param>
        /// <param name="timeLimit">制限時間</param>
        /// <param name="success">成功時呼び出しメソッド</param>
        /// <param name="failure">失敗時呼び出しメソッド</param>
        /// <param name="parameter">POSTするObject KEY&VALUE</param>
        /// <returns>コルーチン用</returns>
        private IEnumerator ConnectThread(string url, float? timeLimit, Action<Result> success, Action failure, params object[] parameter)
        {
            WWWForm form;
            Dictionary<string, string> post;

            // WWWForm生成
            if (!DictionaryToWWWForm(out form, out post, parameter)) yield break;

            // WWWForm通信開始
            WWW www = new WWW(url, form);
            // The timeout uses wall-clock time via DateTime.Now, so it counts real seconds
            // regardless of Time.timeScale.
            DateTime startDateTime = DateTime.Now;

            // Checked once per frame because of the yield below.
            while (www.isDone == false)
            {
                // 制限時間を超えたらタイムアウト
                if (timeLimit != null)
                {
                    TimeSpan ts = DateTime.Now - startDateTime;
                    var time = (float)ts.TotalSeconds;

                    // For example, with a 30-second limit the request times out on the first frame
                    // polled after 30 seconds have passed.
                    if (time > timeLimit)
                    {
                        // The failure callback runs before IsComplete is set, so code inside it
                        // still sees IsComplete as false.
                        OnTimeOut(www, post, failure);
                        www.Dispose();
                        IsComplete = true;
                        yield break;
                    }
                }

                yield return null;
            }

            // Here too the callbacks run before IsComplete becomes true.
            OnWWWIsDone(www, post, success, failure);
            www.Dispose();

            IsComplete = true;
        }

        /// <summary>
        /// 通信完了
        /// </summary>
        /// <param name="www">通信インスタンス</param>
        /// <param name="post">Post</param>
        /// <param name="success">成功時呼び出しメソッド</param>
        /// <param name="failure">失敗時呼び出しメソッド</param>
        private void OnWWWIsDone(WWW www, Dictionary<string, string> post, Action<Result> success, Action failure)
        {
            // Selects whether the finally block logs at error or normal level.
            bool isError = false;
            try
            {
                // 通信エラー
                if (!string.IsNullOrEmpty(www.error))
                {
                    isError = true;
                    CurrentStatus = JsonConnectionStatus.WWWError;
                    if (failure != null) failure();

                    return;
                }

                // JSONかどうか
                if (!IsJson(www))
                {
                    isError = true;
                    CurrentStatus = JsonConnectionStatus.JsonLack;
                    if (failure != null) failure();

                    return;
                }

                // JSONにシリアライズ
                Result objData = GetJsonObject(www.text);

                // シリアライズに失敗
                if (objData == null)
                {
                    // Reached when deserialization threw or yielded a non-Result object;
                    // GetJsonObject has already logged the details.
                    isError = true;
                    CurrentStatus = JsonConnectionStatus.Failure;
                    if (failure != null) failure();

                    return;
                }

                // 失敗
                var jsonData = objData as JsonBase;
                // Result must derive from JsonBase or every reply fails. The server must send eof
                // true and an empty error; a reply without eof deserializes it as false and fails.
                if (jsonData == null || !string.IsNullOrEmpty(jsonData.error) || !jsonData.eof)
                {
                    isError = true;
                    CurrentStatus = JsonConnectionStatus.Failure;
                    if (failure != null) failure();

                    return;
                }

                // 成功
                CurrentStatus = JsonConnectionStatus.Success;
                // A null success callback still leaves the status at Success.
                if (success != null) success(objData);
            }
            finally
            {
                // Finally runs after every return above and also if a callback throws, so Log
                // always holds the final status, the URL, the posted fields and the body or error.
                Log = "JsonController : " + CurrentStatus + "\n" + ToLog(www, post);
                
                if (isError) Debug.LogError(Log);
                else Debug.Log(Log);
            }
        }

        /// <summary>
        /// 通信タイムアウト
        /// </summary>
        /// <param name="www">通信インスタンス</param>
        /// <param name="post">Post</param>
        /// <param name="failure">失敗後呼び出しメソッド</param>
        private void OnTimeOut(WWW www, Dictionary<string, string> post, Action failure)
        {
            // Log is not set on timeout and keeps the empty string from Initialise; the timeout
            // goes to the normal log, not the error log.
            CurrentStatus = JsonConnectionStatus.TimeOut;
            Debug.Log("JsonController : TimeOut\n" + ToLog(www, post));
            if (failure != null) failure();
        }

        /// <summary>
        /// The host field is static inside a generic class, so each Result type gets its own host
        /// object, all named Json Thread.
        /// </summary>
        private void StartCoroutine(IEnumerator routine)
        {
            // The Unity null check also catches a host that was destroyed elsewhere, and recreates
            // it.
            if (monoBehaviour == null)
            {
                GameObject threadObject = new GameObject("Json Thread");
                // The host survives scene loads, so in-flight requests are not cut off by
                // destroying the object that runs their coroutines.
                GameObject.DontDestroyOnLoad(threadObject);
                // JsonThread is an empty component that exists only to run these coroutines.
                monoBehaviour = threadObject.AddComponent<JsonThread>();
            }

            monoBehaviour.StartCoroutine(routine);
        }

        /// <summary>
        /// WWWFormにDictionaryからデータを移すメソッド
        /// </summary>
        /// <param name="form">WWWForm</param>
        /// <param name="post">Post用のDictionary</param>
        /// <param name="paramater">FormのKey&Value</param>
        /// <returns>パラメータが設定されていたらtrue</returns>
        private bool DictionaryToWWWForm(out WWWForm form, out Dictionary<string, string> post, params object[] paramater)
        {
            form = null;
            post = null;

            // パラメータがないならエラー
            if (paramater == null || paramater.Length <= 0)
            {
                // With no arguments the coroutine ends here: no request is sent, no callback
                // fires, and IsComplete stays false.
                Debug.LogError("formが設定されていません。");
                return false;
            }

            // w.Formを生成
            if (paramater.Length % 2 == 0)
            {
                int i = 0;
                form = new WWWForm();
                post = new Dictionary<string, string>();

                // Arguments are read as key at an even index and value at the next odd index. For
                // example, id, 5, tags, {a, b} adds id=5 and then two tags fields.
                for (; i < paramater.Length - 1; i += 2)
                {
                    // A null value drops the whole pair, so the key is not sent.
                    if (paramater[i + 1] == null) continue;

                    // Array values expand into repeated fields instead of one ToString text.
                    if (paramater[i + 1] is Array)
                    {
                        SetFromArray(ref form, ref post, paramater[i].ToString(), paramater[i + 1] as Array);
                        continue;
                    }

                    form.AddField(paramater[i].ToString(), paramater[i + 1].ToString());
                    // A key repeated among scalar pairs makes Add throw after AddField has already
                    // run, ending the coroutine with no callback.
                    post.Add(paramater[i].ToString(), paramater[i + 1].ToString());
                }

                return true;
            }

            // keyとobjectの数が合わないならフォームはnullを返す
            Debug.LogError("Postするkeyとobjectの数が一致していません");
            // With an odd argument count, no request is sent and no callback fires.
            return false;
        }

        /// <summary>
        /// Each element becomes its own field with the same name, so the form carries repeated
        /// keys. Nested arrays are flattened recursively under the same name. The log dictionary
        /// keeps only the last value per key.
        /// </summary>
        private void SetFromArray(ref WWWForm form, ref Dictionary<string, string> post, string fieldName, Array array)
        {
            if (array == null) return;

            foreach (object o in array)
            {
                if (o == null)
                {
                    // Null elements are sent as empty strings, whereas null top-level values are
                    // skipped.
                    form.AddField(fieldName, string.Empty);
                    post[fieldName] = string.Empty;
                    continue;
                }
                else if (o is Array)
                {
                    SetFromArray(ref form, ref post, fieldName, o as Array);
                    continue;
                }

                form.AddField(fieldName, o.ToString());
                // The indexer overwrites earlier entries, so repeated element values never throw
                // here, unlike Add above.
                post[fieldName] = o.ToString();
            }
        }

        /// <summary>
        /// JSONかどうか
        /// </summary>
        /// <param name="www">通信インスタンス</param>
        /// <returns>JSONならtrue</returns>
        private bool IsJson(WWW www)
        {
            // A request that reported an error counts as non-JSON.
            if (www == null || !string.IsNullOrEmpty(www.error)) return false;

            string text = www.text;

            if (string.IsNullOrEmpty(text)) return false;

            // Only the first and last characters are checked, so a reply with surrounding
            // whitespace or a top-level array fails.
            if (text[0] != '{' || text[text.Length - 1] != '}') return false;

            return true;
        }

        /// <summary>
        /// Jsonシリアライズ
        /// </summary>
        private Result GetJsonObject(string wwwText)
        {
            object objData = null;
            try
            {
                // JsonUtility throws on malformed text, which is caught below.
                objData = JsonUtility.FromJson<Result>(wwwText);
            }
            catch
            {
                // This status records the failure for the caller; OnWWWIsDone decides the final
                // status.
                CurrentStatus = JsonConnectionStatus.JsonDeserializationFailure;
                Debug.LogError("Jsonのデシリアライズに失敗 : \n" + wwwText);
                return null;
            }
            
            // objDataがnullでないなら中身を見る
            if (objData is Result)
            {
                // The is test is false for null, so a null result falls through to the cast error
                // below.
                return (Result)objData;
            }

            // objDataのキャストに失敗
            Debug.LogError("Jsonオブジェクトのキャストに失敗 : " + typeof(Result).Name);
            return null;
        }

        /// <summary>
        /// ログ出力
        /// </summary>
        /// <param name="www">通信インスタンス</param>
        /// <param name="post">Post</param>
        /// <returns></returns>
        private string ToLog(WWW www, Dictionary<string, string> post)
        {
            // The log always starts with the requested URL, then each posted field, then either
            // the response body or the error.
            string log = "Url : " + www.url;

            if (post != null)
            {
                foreach (string key in post.Keys)
                {
                    log += "\nPost " + key + " : " + post[key];
                }
            }

            if (string.IsNullOrEmpty(www.error))
            {
                log += "\ntext : " + www.text;
            }
            else
            {
                log += "\nerorr : " + www.error;
            }

            return log;
        }
    }

    /// <summary>
    /// An empty component used only as a coroutine host for JsonController.
    /// </summary>
    public class JsonThread : MonoBehaviour { }
}
