namespace Cross
{
    /// <summary>
    /// Jsonオブジェクト 共通項目
    /// サーバーから返却される全てのJsonに含まれる
    /// </summary>
    [System.Serializable]
    public class CommonJsonObject
    {
        // 処理結果（サーバー側で処理に成功していたら[true]）
        public bool status;

        // 終端（最後まで返却されていたら[true]）
        public bool eof;
    }
}
