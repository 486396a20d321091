/*
 * Passes permission requests to Android through a Java class and turns its string replies into
 * Success or Failure calls on an IRequestPermissionsEvent. RequestPermissions creates one
 * persistent GameObject carrying this component, records the caller and removes duplicate
 * permissions. It then passes the dialog text, the object's name and the permission strings to the
 * Java method. The public methods whose names end in Root take the replies; each forwards to the
 * most recently recorded caller and does nothing when none is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace JALNEDOR
{
    /// <summary>
    /// Android環境下のパーミッション取得用コントローラー
    /// </summary>
    public class RuntimePermissions : MonoBehaviour
    {
        #region インスタンス
        private static RuntimePermissions _instance;
        /// <summary>
        /// Only the latest caller is kept; a new request replaces it.
        /// </summary>
        private IRequestPermissionsEvent _iRequestPermissionsEvent;
        #endregion

        #region メソッド

        /// <summary>
        /// 許可リクエスト(Android環境下のみ有効)
        /// </summary>
        /// <param name="iRuntimePermissionsEvent">コールバックインターフェース</param>
        /// <param name="message">ダイアログのメッセージ</param>
        /// <param name="permissions">一覧</param>
        public static void RequestPermissions(IRequestPermissionsEvent iRuntimePermissionsEvent, bool useDialog, string title, string message, string button, params Permission[] permissions)
        {
            // ゲームオブジェクトがnullの場合に生成
            if (_instance == null)
            {
                GameObject go = new GameObject("RequestPermissions_");
                // The instance ID is appended to make the name unique, because the name is how
                // this object is identified in the Java call.
                go.name += go.GetInstanceID();
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<RuntimePermissions>();
            }

            _instance._iRequestPermissionsEvent = iRuntimePermissionsEvent;

            List<Permission> list = new List<Permission>(permissions);

            // 重複した値を消す
            for (int i = 0, imax = list.Count; i < imax; i++)
            {
                // Scans backward so that RemoveAt only shifts entries already checked, and the
                // first occurrence survives; for example, [CAMERA, RECORD_AUDIO, CAMERA] becomes
                // [CAMERA, RECORD_AUDIO]. Once i passes the reduced Count, this loop body never
                // runs.
                for (int j = list.Count - 1; j > i; j--)
                {
                    // 同値だった場合削除
                    if (list[i] == list[j])
                    {
                        list.RemoveAt(j);
                    }
                }
            }

            // The using block disposes the Java class handle after the static call; the
            // permissions are sent as name strings through ToStringArray.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.obveza.runtimepermissions.RuntimePermissions"))
            {
                jc.CallStatic("requestPermissions", useDialog, _instance.gameObject.name, title, message, button, list.ToStringArray());
            }
        }
        #endregion

        #region Android環境下のみ有効

        /// <summary>
        /// Reported as Failure with a null list, so implementers must accept null.
        /// </summary>
        public void OnNoPermissionsRoot()
        {
            Debug.Log("RuntimePermissions.OnNoPermissionsRoot()");
            if (_iRequestPermissionsEvent == null) return;
            _iRequestPermissionsEvent.Failure(null);
        }
        /// <summary>
        /// Reported as Success with a null list rather than a list of granted permissions.
        /// </summary>
        public void OnAlreadyPermissionsRoot()
        {
            Debug.Log("RuntimePermissions.OnAlreadyPermissionsRoot()");
            if (_iRequestPermissionsEvent == null) return;
            _iRequestPermissionsEvent.Success(null);
        }

        /// <summary>
        /// Index 0 separates entries; index 1 separates a permission name from its result code.
        /// </summary>
        private static readonly string[] Split = {
            ";",
            ","
        };
        public void OnRequestPermissionsResultRoot(string permissionResult)
        {
            Debug.Log("RuntimePermissions.OnRequestPermissionsResultRoot(string permissionResult) : " + (permissionResult != null ? permissionResult : string.Empty));
            if (_iRequestPermissionsEvent == null) return;

            // Expected shape: "name,code;name,code", for example
            // "android.permission.CAMERA,0;android.permission.RECORD_AUDIO,-1".
            string[] strPermissionsResult = permissionResult.Split(new string[] { Split[0] }, StringSplitOptions.None);

            if (strPermissionsResult == null || strPermissionsResult.Length == 0)
            {
                _iRequestPermissionsEvent.Failure(null);
                return;
            }

            List<Permission> successPermissions = new List<Permission>();
            List<Permission> failurePermissions = new List<Permission>();

            for (int i = 0, imax = strPermissionsResult.Length; i < imax; i++)
            {
                string[] results = strPermissionsResult[i].Split(new string[] { Split[1] }, StringSplitOptions.None);

                if (results == null || results.Length == 0) continue;

                // 要素番号0には許可リクエストしたパーミッション
                string permissions = results[0];
                // -1 stays in place when an entry has no code field, so such an entry counts as a
                // failure.
                int result = -1;

                if (results.Length > 1)
                {
                   int.TryParse(results[1], out result);
                }

                // 0 is Android's granted code and anything else counts as a denial; in the example
                // above, CAMERA is a success and RECORD_AUDIO a failure. A name not in the table
                // maps to ACCESS_COARSE_LOCATION.
                if (result == 0)
                {
                    successPermissions.Add(permissions.ToPermission());
                }
                else
                {
                    failurePermissions.Add(permissions.ToPermission());
                }
            }

            // Success is reported only when no entry failed; a single denial sends the whole
            // request to Failure, carrying just the denied permissions.
            if (failurePermissions.Count == 0)
            {
                _iRequestPermissionsEvent.Success(successPermissions);
            }
            else
            {
                _iRequestPermissionsEvent.Failure(failurePermissions);
            }
        }

        /// <summary>
        /// リクエスト処理で使用できなかった場合に呼ばれる。
        /// </summary>
        /// <param name="error"></param>
        public void OnRequestPermissionsErrorRoot(string error)
        {
            Debug.Log("RuntimePermissions.OnRequestPermissionsErrorRoot : " + (error != null ? error : string.Empty));
            if (_iRequestPermissionsEvent == null) return;

            // Both error callbacks report Failure with a null list.
            _iRequestPermissionsEvent.Failure(null);
        }

        public void OnRequestPermissionsResultErrorRoot(string error)
        {
            Debug.Log("RuntimePermissions.OnRequestPermissionsResultErrorRoot : " + (error != null ? error : string.Empty));
            if (_iRequestPermissionsEvent == null) return;
            _iRequestPermissionsEvent.Failure(null);
        }
        #endregion
    }
}
