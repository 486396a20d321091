/*
 * Writes all pending PlayerPrefs changes to the device's storage in a single call.
 */
namespace ObveZa.Basic.Data
{
    using UnityEngine;

    /// <summary>
    /// 端末に保存するデータの書き込み制御
    /// </summary>
    public static class Serialize
    {
        /// <summary>
        /// 変更した保存データ（PlayerPrefs）を端末に書き込む
        /// </summary>
        public static void Commit()
        {
            PlayerPrefs.Save();
        }
    }
}
