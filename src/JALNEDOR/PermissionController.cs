/*
 * Requests the configured permissions from Awake and/or OnEnable, and picks dialog text that
 * matches the device's system language. RequestPermissions looks up a dialog for
 * Application.systemLanguage and can fall back to _defaultDialogLanguage. It then sends the
 * request, with or without that dialog, through the base class's pending-request guard. When a
 * permission is denied, Failure either repeats the request or quits the application, depending on
 * _roop and on whether a dialog was found.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace JALNEDOR
{
    /// <summary>
    /// パーミッション用コントローラー
    /// </summary>
    public class PermissionController : PermissionControllerBase
    {
        #region シリアライズ (インスペクター上で指定)

        [SerializeField]
        protected bool _onEnable = false;

        [SerializeField]
        protected bool _awake = true;
        /// <summary>
        /// When false, the request goes out without a dialog even when a matching one was found,
        /// though its text is still passed along.
        /// </summary>
        [SerializeField]
        protected bool _use = true;
        /// <summary>
        /// When true and a dialog was found, a denial starts another request instead of quitting.
        /// </summary>
        [SerializeField]
        protected bool _roop = true;
        [SerializeField]
        protected bool _useDefaultDialog = true;
        [SerializeField]
        protected SystemLanguage _defaultDialogLanguage = SystemLanguage.English;

        /// <summary>
        /// Built-in defaults; the lookup returns the first entry whose language matches, so a later
        /// entry with the same language is never used.
        /// </summary>
        [SerializeField]
        protected RuntimePermissionsDialog[] _dialog = new RuntimePermissionsDialog[] {
            new RuntimePermissionsDialog(SystemLanguage.Japanese, "当アプリのご利用について", "Android6.0以上のバージョンで当アプリをご利用の場合、アクセス権限の許可が必要です。\r\nアクセス権限の許可がない場合、当アプリをご利用できませんのであらかじめご了承ください。\r\nアクセス権限の変更は端末の設定画面よりいつでも変更できます。", "次へ"),
            new RuntimePermissionsDialog(SystemLanguage.English, "Regarding the use of this app", "When using this app with Android 6.0 or later versions, access permission is required.\r\nPlease note that this app cannot be used without access permission.\r\nAccess permission can be changed in the device settings screen at any time.", "OK"),

        };
        #endregion

        #region インスタンス

        /// <summary>
        /// Set by the last RequestPermissions call, or null; Failure reads it to choose between
        /// retrying and quitting.
        /// </summary>
        protected RuntimePermissionsDialog _useDialog;

        #endregion
        #region 初期化処理

        protected virtual void Awake()
        {
            if (_awake)
            {
                RequestPermissions();
            }
        }

        protected virtual void OnEnable()
        {
            if (_onEnable)
            {
                RequestPermissions();
            }
        }

        #endregion

        #region 処理

        /// <summary>
        /// 許可リクエスト
        /// </summary>
        public virtual void RequestPermissions()
        {
            SystemLanguage language = Application.systemLanguage;

            _useDialog = GetDialogFromLanguage(language, _dialog);

            // Fallback example: with system language French, entries for Japanese and English and
            // an English default, the English entry is used. When the system language already
            // equals the default, the second lookup could find nothing new, so it is skipped.
            if (_useDefaultDialog && _useDialog == null)
            {
                if (language != _defaultDialogLanguage)
                {
                    _useDialog = GetDialogFromLanguage(_defaultDialogLanguage, _dialog);
                }
            }

            if (_useDialog == null)
            {
                // With no matching dialog the request is sent without one, and empty strings stand
                // in for the text.
                RequestPermissions(this, false, string.Empty, string.Empty, string.Empty, _permissions);
                return;
            }

            RequestPermissions(this, _use, _useDialog.Title, _useDialog.Messsge, _useDialog.Button, _permissions);
        }

        /// <summary>
        /// Null entries are skipped, and a null or empty array returns null.
        /// </summary>
        protected virtual RuntimePermissionsDialog GetDialogFromLanguage(SystemLanguage systemLanguage, params RuntimePermissionsDialog[] dialog)
        {
            if (dialog == null || dialog.Length == 0) return null;

            for (int i = 0, imax = dialog.Length; i < imax; i++)
            {
                RuntimePermissionsDialog d = dialog[i];

                if (d == null) continue;

                if (d.SystemLanguage == systemLanguage)
                {
                    return d;
                }
            }

            return null;
        }
        #endregion

        #region コールバック

        /// <summary>
        /// パーミッション獲得失敗時処理
        /// </summary>
        /// <param name="failurePermissions">失敗したパーミッション一覧</param>
        public override void Failure(List<Permission> failurePermissions)
        {
            // base.Failure clears IsRuntime first; without that, the retry below would be dropped
            // by the pending-request guard.
            base.Failure(failurePermissions);

            // 永久ループしない且つUIが無い場合は終了
            if (!_roop || _useDialog == null)
            {
                Application.Quit();
                return;
            }

            // The retry runs the language lookup again, so the request keeps repeating for as long
            // as denials keep coming back.
            RequestPermissions();
        }
        #endregion
    }
}
