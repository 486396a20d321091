namespace Cross
{
    /// <summary>
    /// Jsonオブジェクト Utilityテーブル
    /// </summary>
    [System.Serializable]
    public class UtilityJsonObject : CommonJsonObject
    {
        // 件数
        public int count;

        // 結果（1件分）
        // セレクト以外の操作なら更新などをした際の処理結果を取得可能
        // 更新に成功していたら[true]を返却
        // 更新に失敗が一つでも存在したら[false]を返却
        // ドメイン側で処理に失敗等を判定
        public bool result;
    }
}
