namespace JALNEDOR.User
{
    using System;

    /// <summary>
    /// ユーザー
    /// </summary>
    [Serializable]
    public class UserDto
    {
        /// <summary>
        /// ユーザーID
        /// </summary>
        public int id;

        /// <summary>
        /// 端末で生成したID(ログインに使う)
        /// </summary>
        public string generateId;
    }
}
