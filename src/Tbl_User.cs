/*
 * Declares row shapes for the user save tables. Kitchen items are keyed by category_id, and
 * integer and string save slots are keyed by Id. Score and stage-star rows carry no key attribute.
 */
using UnityEngine;
using SimpleSQL;

/**
 * ユーザーキッチン アイテムリスト
 */ 
public class Tbl_User_Item
{
    public Tbl_User_Item() {}
    
    /// <summary>
    /// Copies all fourteen arguments into the matching properties in order. The parameterless
    /// constructor above leaves them all at 0 or null.
    /// </summary>
    public Tbl_User_Item(    int category_id , int item_id , int use_flag ,
                    int state01 , int state02 , int state03 , int state04 , int state05 , int state06 , int state07 , int state08 , int state09 , int state10 , string name)
                        {
        this.category_id = category_id;
        this.item_id = item_id;
        this.use_flag = use_flag;
        this.state01 = state01;
        this.state02 = state02;
        this.state03 = state03;
        this.state04 = state04;
        this.state05 = state05;
        this.state06 = state06;
        this.state07 = state07;
        this.state08 = state08;
        this.state09 = state09;
        this.state10 = state10;
        this.name = name;
    }
    
    [PrimaryKey]
    public int category_id { get; set; }
    public int item_id { get; set; }
    public int use_flag { get; set; }
    public int state01 { get; set; }
    public int state02 { get; set; }
    public int state03 { get; set; }
    public int state04 { get; set; }
    public int state05 { get; set; }
    public int state06 { get; set; }
    public int state07 { get; set; }
    public int state08 { get; set; }
    public int state09 { get; set; }
    public int state10 { get; set; }
    public string name { get; set; }
}
/**
 * ユーティリティーリスト  (ゲーム内に少し変数を保持するため)
 */
public class Tbl_Utility
{
    public Tbl_Utility() {}
    public int id {get;set;}
}
/**
 * 保存データ 整数  (Id は SaveData.tbl_data_int_index)
 */
public class Tbl_Data_Int
{
    public Tbl_Data_Int() {}

    [PrimaryKey]
    public int Id { get; set; }
    public int Data { get; set; }
}
/**
 * 保存データ 文字列  (Id は SaveData.tbl_data_str_index)
 */
public class Tbl_Data_Str
{
    public Tbl_Data_Str() {}

    /// <summary>
    /// Id picks the slot, and Category.Save below is one such fixed Id that is read and written
    /// directly.
    /// </summary>
    [PrimaryKey]
    public int Id { get; set; }
    public string Data { get; set; }

    /**
     * 直接読み書きする行の Id
     */
    public static class Category
    {
        // 最後にログインした時間(SaveData.tbl_data_str_index.loginTime)
        public const int Save = (int)SaveData.tbl_data_str_index.loginTime;
    }
}
/**
 * スコアリスト
 */
public class Tbl_Score
{
    public Tbl_Score() {}

    /// <summary>
    /// Tbl_Score and Tbl_Stage have no key attribute, unlike the other row classes in this file;
    /// Tbl_Score's Date is kept as a string.
    /// </summary>
    public int Score { get; set; }
    public string Name { get; set; }
    public string Country { get; set; }
    public string Date { get; set; }
}
/**
 * ステージの星  (Game_Mode は WorldManager.Mode、100 は作成ステージ)
 */
public class Tbl_Stage
{
    public Tbl_Stage() {}

    public int Game_Mode { get; set; }
    public int Stage_Id { get; set; }
    public int Stage_Data { get; set; }
}
