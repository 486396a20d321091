/*
 * Extends PermissionController so that the first requests go out without a dialog, and loads a
 * scene by build index once every permission is granted. The counter counts each call that reaches
 * the six-argument RequestPermissions, including calls the base then drops because a request is
 * still pending.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace JALNEDOR
{
    /// <summary>
    /// パーミッション用コントローラー拡張系
    /// </summary>
    [ExecuteInEditMode]
    public class PermissionControllerExtentions : PermissionController
    {
        #region シリアライズ (インスペクター上で指定)

        /// <summary>
        /// 許可ダイアログを表示する設定回数
        /// </summary>
        [SerializeField]
        protected int _invalidDialogCount = 1;

        /// <summary>
        /// 次のシーン
        /// </summary>
        [SerializeField]
        protected int _nextScene = 1;

        #endregion

        #region インスタンス

        /// <summary>
        /// Number of requests seen so far; it is never reset.
        /// </summary>
        protected int _invalidDialogCounter;
        #endregion

        #region 初期化処理
        protected override void Awake()
        {
            base.Awake();
        }
        #endregion

        #region 処理

        public override void RequestPermissions(IRequestPermissionsEvent iRuntimePermissionsEvent, bool useDialog, string title, string message, string button, params Permission[] permissions)
        {
            // Example with _invalidDialogCount 1: on the first call the counter is 0, and 1 <= 0
            // is false, so no dialog is shown. The counter then becomes 1, and later calls keep
            // the dialog setting the caller asked for.
            useDialog &= _invalidDialogCount <= _invalidDialogCounter;
            _invalidDialogCounter++;

            base.RequestPermissions(iRuntimePermissionsEvent, useDialog, title, message, button, permissions);
        }

        #endregion

        #region コールバック

        /// <summary>
        /// 権限付与成功時処理
        /// </summary>
        public override void Success(List<Permission> successPermissions)
        {
            base.Success(successPermissions);

            // Loads the scene at build index _nextScene asynchronously, after the success event
            // has already fired.
            Application.LoadLevelAsync(_nextScene);
        }
        #endregion
    }
}
