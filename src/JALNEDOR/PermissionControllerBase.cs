/*
 * Holds the permission list and the success and failure UnityEvents set in the Inspector, and
 * allows only one outstanding request per component. A request sets IsRuntime and hands off to
 * RuntimePermissions, which calls Success or Failure on this object. Both callbacks clear
 * IsRuntime before firing their event, so an event handler may start a new request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace JALNEDOR
{
    /// <summary>
    /// パーミッション用コントローラーベース
    /// </summary>
    public abstract class PermissionControllerBase : MonoBehaviour, IRequestPermissionsEvent
    {
        #region シリアライズ (インスペクター上で指定)

        /// <summary>
        /// 取得するパーミッションリスト
        /// </summary>
        [SerializeField]
        protected Permission[] _permissions;

        /// <summary>
        /// 全許可の場合の呼ばれるイベント
        /// </summary>
        [SerializeField]
        protected UnityEvent _successEvent;
        /// <summary>
        /// 幾つかの許可が拒否された場合呼ばれるイベント
        /// </summary>
        [SerializeField]
        protected UnityEvent _failureEvent;
        #endregion

        #region インスタンス

        /// <summary>
        /// True while a request is outstanding; further requests return early until Success or
        /// Failure clears it.
        /// </summary>
        protected virtual bool IsRuntime { get; private set; }

        #endregion

        #region 許可リクエスト

        public virtual void RequestPermissions(IRequestPermissionsEvent iRuntimePermissionsEvent, bool useDialog, string title, string message, string button, params Permission[] permissions)
        {
            // Calls made while a request is pending are dropped silently; for example, Awake and
            // OnEnable both requesting in the same frame produce only one request.
            if (IsRuntime) return;

            IsRuntime = true;

            RuntimePermissions.RequestPermissions(iRuntimePermissionsEvent, useDialog, title, message, button, permissions);
        }

        /// <summary>
        /// Overload that always sends the serialized _permissions.
        /// </summary>
        public virtual void RequestPermissions(IRequestPermissionsEvent iRuntimePermissionsEvent, bool useDialog, string title, string message, string button)
        {
            RequestPermissions(iRuntimePermissionsEvent, useDialog, title, message, button, _permissions);
        }
        #endregion

        #region コールバック

        /// <summary>
        /// パーミッション獲得成功時処理
        /// </summary>
        public virtual void Success(List<Permission> successPermissions)
        {
            // Cleared before the event fires, so a listener that requests again is not blocked.
            IsRuntime = false;

            if (_successEvent != null)
            {
                _successEvent.Invoke();
            }
        }
        /// <summary>
        /// パーミッション獲得失敗時処理
        /// </summary>
        /// <param name="failurePermissions">失敗したパーミッション一覧</param>
        public virtual void Failure(List<Permission> failurePermissions)
        {
            IsRuntime = false;

            if (_failureEvent != null)
            {
                _failureEvent.Invoke();
            }
        }
        #endregion
    }
}
