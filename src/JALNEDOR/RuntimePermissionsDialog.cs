/*
 * Serializable, Inspector-editable text for one language's permission dialog: a title, a message
 * and a button label, exposed through read-only properties. PermissionController picks an entry by
 * comparing its SystemLanguage with the device's language.
 */
using UnityEngine;

namespace JALNEDOR
{
    [System.Serializable]
    public class RuntimePermissionsDialog
    {
        #region シリアライズ (インスペクター上で指定)

        /// <summary>
        /// 言語
        /// </summary>
        [SerializeField]
        protected SystemLanguage _language;
        /// <summary>
        /// タイトル
        /// </summary>
        [SerializeField]
        protected string _title;
        /// <summary>
        /// メッセージ
        /// </summary>
        [SerializeField]
        protected string _messsge;
        /// <summary>
        /// ボタンラベル
        /// </summary>
        [SerializeField]
        protected string _button;

        #endregion

        /// <summary>
        /// Used for the built-in default entries; values set in the Inspector replace them through
        /// serialization.
        /// </summary>
        public RuntimePermissionsDialog(SystemLanguage language, string title, string messsge, string button)
        {
            _language = language;
            _title = title;
            _messsge = messsge;
            _button = button;
        }

        #region プロパティー

        /// <summary>
        /// The key that GetDialogFromLanguage matches against Application.systemLanguage.
        /// </summary>
        public SystemLanguage SystemLanguage { get { return _language; } }
        public string Title { get { return _title; } }
        public string Messsge { get { return _messsge; } }
        public string Button { get { return _button; } }

        #endregion
    }
}
