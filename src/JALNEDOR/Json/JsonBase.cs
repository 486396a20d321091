namespace JALNEDOR.Json
{
    using System;

    /// <summary>
    /// JSONベース
    /// </summary>
    [Serializable]
    public class JsonBase
    {
        /// <summary>
        /// 終端
        /// </summary>
        public bool eof;

        /// <summary>
        /// エラー
        /// </summary>
        public string error;

        /// <summary>
        /// サーバー時刻
        /// </summary>
        public string serverDateTime;
    }
}
