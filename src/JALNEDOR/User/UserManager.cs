/*
 * Registers the device with the server and logs it in, keeping the server-issued generateId in
 * PlayerPrefs between runs. Login only builds a request once Register has stored an ID. Both
 * methods build a JsonController for the action URL and pass language, app version and device
 * model as alternating key and value strings.
 */
namespace JALNEDOR.User
{
    using System;
    using Json;
    using UnityEngine;

    /// <summary>
    /// ユーザーの登録、ログイン
    /// 登録でサーバーが発行したgenerateIdを端末に保存し、以後のログインに使う
    /// </summary>
    public static class UserManager
    {
        private const string GenerateIdKey = "JALNEDOR.User.UserManager.GenerateId";

        /// <summary>
        /// 登録済みのgenerateId(未登録なら空文字)
        /// </summary>
        public static string GenerateId
        {
            // An empty string means the device is not registered.
            get { return PlayerPrefs.GetString(GenerateIdKey, string.Empty); }
            private set
            {
                // Null is stored as an empty string, and Save writes it to disk immediately rather
                // than waiting for a later flush.
                PlayerPrefs.SetString(GenerateIdKey, value ?? string.Empty);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// ユーザー登録
        /// 成功したらgenerateIdを保存する
        /// </summary>
        /// <param name="success">成功時呼び出しメソッド</param>
        /// <param name="failure">失敗時呼び出しメソッド</param>
        public static JsonController<UserJson> Register(Action<UserJson> success, Action failure)
        {
            return new JsonController<UserJson>(Url.User("Register"), (json) =>
            {
                // A response without a user or a generateId is treated as failure, and nothing is
                // stored.
                if (json.user == null || string.IsNullOrEmpty(json.user.generateId))
                {
                    if (failure != null) failure();
                    return;
                }

                GenerateId = json.user.generateId;

                if (success != null) success(json);
            }, failure,
            "language", Application.systemLanguage.ToString(),
            "appVer", Application.version,
            "model", SystemInfo.deviceModel);
        }

        /// <summary>
        /// ログイン
        /// </summary>
        /// <param name="success">成功時呼び出しメソッド</param>
        /// <param name="failure">失敗時呼び出しメソッド</param>
        public static JsonController<UserJson> Login(Action<UserJson> success, Action failure)
        {
            if (string.IsNullOrEmpty(GenerateId))
            {
                Debug.LogError("UserManager.Login : 未登録です。");
                if (failure != null) failure();
                // Returns null without building a request, after failure has already been called,
                // so callers must handle a null controller.
                return null;
            }

            return new JsonController<UserJson>(Url.User("Login"), success, failure,
                "generateId", GenerateId,
                "language", Application.systemLanguage.ToString(),
                "appVer", Application.version,
                "model", SystemInfo.deviceModel);
        }
    }
}
