namespace JALNEDOR
{
    /// <summary>
    /// JALNEDORのサーバーAPIのURL
    /// ゲームのサーバー(URL.AWSMain)の下に機能ごとのパスを持つ
    /// </summary>
    public static class Url
    {
        /// <summary>
        /// サーバー
        /// </summary>
        private static string Main
        {
            get { return ObveZa.MonoBehaviour.WWW.Json.URL.AWSMain; }
        }

        /// <summary>
        /// アカウント連携(引き継ぎ)のURL
        /// </summary>
        /// <param name="action">処理名 例 : GetUserFromTakeoverId</param>
        /// <returns>URL</returns>
        public static string Takeover(string action)
        {
            return Create("Takeover", action);
        }

        /// <summary>
        /// 課金のURL
        /// </summary>
        /// <param name="action">処理名 例 : GetProductList</param>
        /// <returns>URL</returns>
        public static string Purchase(string action)
        {
            return Create("Purchase", action);
        }

        /// <summary>
        /// ユーザーのURL
        /// </summary>
        /// <param name="action">処理名 例 : Register</param>
        /// <returns>URL</returns>
        public static string User(string action)
        {
            return Create("User", action);
        }

        private static string Create(string controller, string action)
        {
            if (string.IsNullOrEmpty(action)) return null;

            return Main + "/" + controller + "/" + action;
        }
    }
}
