/*
 * Gives read access to a master database through one scene-persistent component and defines the
 * row classes its queries map into. On Awake the first instance marks itself persistent. When the
 * stored PlayerPrefs version is below DBver, the TextAsset's bytes are written over the database
 * file in a DB folder beside the persistent data path. Each getter builds a query, runs it through
 * dbManager.Query<T>, and returns either the first row or the whole list. List getters fall back
 * to an empty list, while most single-row getters return null on no match. GetRaceMst_ParamaterAll
 * combines three GetRaceMst_Paramater lookups into one summed stat record.
 */
using UnityEngine;
using SimpleSQL;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// データベースアクセスクラス.
/// シーングローバルに１つ置き、全てのシーンから参照される前提のクラス.
/// </summary>
public class ORMAccessMst : MonoBehaviour
{
	/// <summary>
	/// シングルトン実装.
	/// </summary>
	private static bool objCreated;
    /// <summary>
    /// データベースファイル名.
    /// </summary>
    public TextAsset database;

	/// <summary>
	/// データベースのバージョン.
	/// </summary>
	private const int DBver = 33;
	/// <summary>
	/// ファイル拡張子.
	/// </summary>
	private const string FileUnit = ".bytes";

	/// <summary>
	/// データベースのインスタンス.
	/// </summary>
	public SimpleSQLManager dbManager;

	/// <summary>
	/// 状態管理名列挙型.
	/// </summary>
	public enum ConditionType
	{
		Stage=1,
    }

	/// <summary>
	/// 特殊ステージ番号.
	/// </summary>
	public enum SpecialStageNo: int{
		/// <summary>
		/// Values run from -1 down to -11, all below zero, so they cannot coincide with a stage
		/// number of zero or more.
		/// </summary>
		EventOnly = -1,						//イベント専用問題.
		Purchase = -2,						//課金誘導.
		Mix = -3,							//合成誘導.
		StageStart = -4,					//ステージ情報.
		StageContinue = -5,					//復帰時表示.
		Badge = -6,							//バッジ獲得シーン.
		Love = -7,							//親密度上昇画面.
		Diamond = -8,						//ダイアモンド獲得シーン.
		Invite = -9,						//FBから誘う演出.
		Gacha = -10,						//ガチャ誘導.
		Collection = -11,					//コレクション誘導.
	}

	/// <summary>
	/// アイテムタイプ.
	/// </summary>
	/// 
	public enum ItemType
	{
		Diamond = 1,
		Coin	= 2,
	}

	/// <summary>
	/// mst_itemのカテゴリ.
	/// </summary>
	public enum MstItemCategory
	{
		/// <summary>
		/// 拡張アイテム
		/// </summary>
		expand = 1,
		/// <summary>
		/// 食材.
		/// </summary>
		food = 2,
		/// <summary>
		/// レシピ.
		/// </summary>
		recipe = 3,
		/// <summary>
		/// 注文メニュー.
		/// </summary>
		menu = 4,
		/// <summary>
		/// 調理経験値.
		/// </summary>
		cookExp = 5,
		/// <summary>
		/// 家具素材.
		/// </summary>
		decorationSeed = 6,
		/// <summary>
		/// 街案内ミッション.
		/// </summary>
		cityMission = 7,

		/// <summary>
		/// None is numbered after the seven real categories rather than at zero, so an int left at
		/// its default 0 does not map to it.
		/// </summary>
		None = 8,
	}

	/// <summary>
	/// 建物カテゴリー.
	/// </summary>
	public enum BuildingCategory
	{
		/// <summary>
		/// none is -1 and max is 5, one above decoration. ConvertBuildingCategory below yields none
		/// for any number outside 1 to 4.
		/// </summary>
		none = -1,
		/// <summary>
		/// 調理台.
		/// </summary>
		kitchen = 1,
		/// <summary>
		/// テーブル.
		/// </summary>
		table = 2,
		/// <summary>
		/// 障害物.
		/// </summary>
		obstacle = 3,
		/// <summary>
		/// 装飾.
		/// </summary>
		decoration = 4,
		/// <summary>
		/// 最大値.
		/// </summary>
		max = 5
	}

    /// <summary>
    /// 建物作成カテゴリー.
    /// </summary>
    public enum BuildingCreateCategory
    {
        coin = 0,
        item = 1,
        none = 2,
        vegetables = 3,
        none2 = 4,
        none3 = 5,
        none4 = 6,
        none5 = 7,
    }

    /// <summary>
    /// スキルの発動タイプ.
    /// </summary>
    public enum SkillType
    {
        Random = 1,
        Choose = 2,
        Score = 3,
    }

    /// <summary>
    /// 消えるブロックの種類.
    /// </summary>
    public enum SkillBlock
    {
        One = 1,
        Plus = 2,
        LineY = 3,
        LineX = 4,
        Bomb = 5,
    }

	/// <summary>
	/// 初期化とシーン間引き継ぎ.
	/// </summary>
	private void Awake()
	{
		// The static flag keeps only the first instance across scene loads. The version check
		// below runs after either branch, so it also runs in an instance being destroyed, because
		// Unity's Destroy takes effect later in the frame.
		if (objCreated == false)
		{
			DontDestroyOnLoad(gameObject);
			objCreated = true;
		}
		else
		{
			Destroy(gameObject);
		}
        
        // A missing DBVer key reads as 1, so a fresh install always enters this branch while DBver
        // is 33. Once 33 is stored, later launches skip it until DBver is raised above the stored
        // value.
        if (PlayerPrefs.GetInt ("DBVer", 1) < DBver)
		{
			// The version is stored before the copy is attempted. Only the catch in FileCopy
			// deletes it again, which makes the next Awake retry the copy.
			PlayerPrefs.SetInt("DBVer", DBver );
			string toPath = string.Empty;

			// Every occurrence of "files" in the persistent data path becomes "DB", so a path
			// ending in /files points at a DB folder beside it. The file name is the TextAsset's
			// name plus .bytes, so a TextAsset named x gives that folder plus /x.bytes. The
			// database field must be assigned, because both its name and its bytes are read here.
			toPath = Application.persistentDataPath.Replace( "files", "DB" );
			string toPath2 = toPath + "/" + database.name + FileUnit;
			FileCopy( toPath2, database.bytes );
		}

	}//Awake.

	#region モデルデータ取得メソッド.
	/// <summary>
	/// カテゴリデータの取得.
	/// </summary>
	public Mst_Cat GetMstCat(int catid)
	{
		
		// This method needs dbManager to be assigned, since there is no null guard. When no row
		// has this id, a new Mst_Cat with every field at 0 or null is returned instead of null.
		string query            = " SELECT * FROM mst_cat where id = ?";
		List<Mst_Cat> rs        = dbManager.Query<Mst_Cat>(query,catid);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs[0];
		}
		return new Mst_Cat();
		
	}//GetMstCat.

    /// <summary>
	/// カテゴリーデータの全部を取得.
	/// </summary>
	public  List<Mst_Cat> GetMstCatAll()
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			// The list getters check dbManager first and return an empty list when it is
			// unassigned, so their result is never null from this guard.
			return new List<Mst_Cat>();
		}

		string query            = " SELECT * FROM mst_cat";
		List<Mst_Cat> rs        = dbManager.Query<Mst_Cat>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_Cat>();
	}//GetMstCatAll.

	/// <summary>
	/// カテゴリーデータの全部を取得のステージ系.
	/// </summary>
	public  List<Mst_Cat> GetMstCatStageCondition()
	{
		// The appended 0 makes the filter stage_no >= 0. Rows with a stage number of zero or more
		// are kept and negative ones are excluded.
		string query            = " SELECT * FROM mst_cat WHERE stage_no >= "+0;
		List<Mst_Cat> rs        = dbManager.Query<Mst_Cat>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_Cat>();
	}//GetMstCatStageCondition.

	/// <summary>
	/// カテゴリーデータの全部を取得のステージ系.
	/// </summary>
	public  Mst_Cat GetMstCatStageCondition(int stageNo)
	{
		// stageNo is an int concatenated straight into the SQL. The first match is returned, or
		// null when there is none, while GetMstCatStageConditionAll below returns every match or
		// an empty list.
		string query            = " SELECT * FROM mst_cat WHERE stage_no = "+stageNo;
		List<Mst_Cat> rs        = dbManager.Query<Mst_Cat>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs[0];
		}
		return null;
	}//GetMstCatStageCondition.

	/// <summary>
	/// カテゴリーデータの全部を取得のステージ系.
	/// </summary>
	public  List<Mst_Cat> GetMstCatStageConditionAll(int stageNo)
	{
		string query            = " SELECT * FROM mst_cat WHERE stage_no = "+stageNo;
		List<Mst_Cat> rs        = dbManager.Query<Mst_Cat>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_Cat>();
	}//GetMstCatStageConditionAll.

	/// <summary>
	/// 成長データの単発取得.
	/// </summary>
	public Mst_Level GetMstLevel(int level)
	{
		// This returns null, not an empty object, when no row has this id. Like the other
		// single-row getters without a guard, it needs dbManager to be set.
		string query            = " SELECT * FROM mst_level where id = ?";
		List<Mst_Level> rs      = dbManager.Query<Mst_Level>(query,level);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs[0];
		}
		return null;
	}//GetMstLevel.

    /// <summary>
	/// 成長データの全部を取得.
	/// </summary>
	public  List<Mst_Level> GetMstLevelAll()
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return new List<Mst_Level>();
		}

		// Rows come back sorted by id ascending, as in the other list getters. With no rows the
		// result is a new empty list rather than null.
		string query            = " SELECT * FROM mst_level order by id asc";
		List<Mst_Level> rs      = dbManager.Query<Mst_Level>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_Level>();
	}//GetMstLevelAll.

	/// <summary>
	/// スキルデータを取得.
	/// </summary>
	public  List<Mst_Skill> GetMstSkillAll()
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return new List<Mst_Skill>();
		}

		string query            = " SELECT * FROM mst_skill order by id asc";
		List<Mst_Skill> rs      = dbManager.Query<Mst_Skill>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_Skill>();
	}//GetMstSkillAll.

	/// <summary>
	/// スキル.
	/// </summary>
	public Mst_Skill GetMstSkill(int id)
	{
		string query            = " SELECT * FROM mst_skill where id = ?";
		List<Mst_Skill> rs      = dbManager.Query<Mst_Skill>(query,id);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs[0];
		}
		// A missing id gives null here, so callers must check for it, unlike GetMstCat, which
		// returns an empty object.
		return null;
	}//GetMstSkill.
    
    /// <summary>
	/// 合成データを取得.
	/// </summary>
	public  List<Mst_Mix> GetMstMixAll()
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return new List<Mst_Mix>();
		}

		string query            = " SELECT * FROM mst_mix order by id asc";
		List<Mst_Mix> rs      = dbManager.Query<Mst_Mix>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_Mix>();
	}//GetMstMixAll.


	/// <summary>
	/// 合成
	/// </summary>
	public Mst_Mix GetMstMix(int id)
	{
		string query            = " SELECT * FROM mst_mix where id = ?";
		List<Mst_Mix> rs      	= dbManager.Query<Mst_Mix>(query,id);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs[0];
		}
		// As with GetMstSkill, a missing id yields null rather than a default Mst_Mix.
		return null;
	}//GetMstMix.

	/// <summary>
	/// ステージ攻略報酬データを取得.
	/// </summary>
	public  List<Mst_Stage_Coin> GetMstStageCoinAll()
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return new List<Mst_Stage_Coin>();
		}

		string query            = " SELECT * FROM mst_stage_coin order by id asc";
		List<Mst_Stage_Coin> rs      = dbManager.Query<Mst_Stage_Coin>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_Stage_Coin>();
	}//GetMstStageCoinAll.
    
    /// <summary>
	/// 特訓メニューを単発取得.
	/// </summary>
	public Mst_Training GetMstTraining(int id)
	{
		string query            = " SELECT * FROM mst_training where id = ?";
		List<Mst_Training> rs      = dbManager.Query<Mst_Training>(query,id);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs[0];
		}
		return null;
	}//GetMstTraining.
    
    /// <summary>
	/// 特訓メニューを全部を取得.
	/// </summary>
	public  List<Mst_Training> GetMstTrainingAll()
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return new List<Mst_Training>();
		}

		string query            = " SELECT * FROM mst_training order by id asc";
		List<Mst_Training> rs      = dbManager.Query<Mst_Training>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_Training>();
	}//GetMstTrainingAll.

	/// <summary>
	/// コレクションを単発取得.
	/// </summary>
	public Mst_Collection GetMstCollection(int id)
	{
		string query            = " SELECT * FROM mst_collection where id = ?";
		List<Mst_Collection> rs      = dbManager.Query<Mst_Collection>(query,id);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs[0];
		}
		return null;
	}//GetMstCollection.

	/// <summary>
	/// コレクションを全部を取得.
	/// </summary>
	public  List<Mst_Collection> GetMstCollectionAll()
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return new List<Mst_Collection>();
		}

		string query            = " SELECT * FROM mst_collection order by id asc";
		List<Mst_Collection> rs      = dbManager.Query<Mst_Collection>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_Collection>();
	}//GetMstCollectionAll.


	/// <summary>
	/// データベースファイルのコピー.
	/// </summary>
	public void FileCopy(string path, byte[] bytes)
	{
		// Writing happens only when a file already exists at path. FileMode.Create truncates it
		// and the whole array is written in one call, so the file ends up holding exactly these
		// bytes. When no file exists, nothing is written and DBVer keeps the version Awake just
		// stored.
		try
		{
			if (File.Exists(path) == true)
			{
				// FileStreamを使用して、「File.bytes」を開く
				FileStream fs = new FileStream(path, FileMode.Create , FileAccess.Write);
				fs.Write(bytes, 0, bytes.Length);
				fs.Close();
			}
		}catch (System.Exception e){
			// Any exception is logged and the DBVer key is removed. GetInt then falls back to 1 on
			// the next Awake, and the copy is attempted again.
			Debug.Log(e);
			Debug.Log("データベース読み込み失敗");
			PlayerPrefs.DeleteKey("DBVer");
		}
	}//FileCopy.
    

	#region レースシステム
	/// <summary>
	/// レース相手データを取得.
	/// </summary>
	public Mst_Race_Rival GetRaceMst_Rival(int id)
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			// The race getters return null, not an empty object or list, both when there is no
			// manager and when there is no match.
			return null;
		}

		string query            = " SELECT * FROM mst_race_rival where id = ? ";
		List<Mst_Race_Rival> rs = dbManager.Query<Mst_Race_Rival>(query,id);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs[0];
		}
		return null;
	}//GetRaceMst_Rival.

	/// <summary>
	/// 難易度に合うレース相手を3件取得.
	/// </summary>
	public List<Mst_Race_Rival> GetRaceMst_RivalList(int difficult)
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return null;
		}

		// ORDER BY RANDOM() LIMIT 3 picks up to three rows in random order on each call, so
		// repeated calls with the same difficulty can return different rivals.
		string query            = " SELECT * FROM mst_race_rival where difficult = ? ORDER BY RANDOM() LIMIT 3";
		List<Mst_Race_Rival> rs = dbManager.Query<Mst_Race_Rival>(query,difficult);

		//データが存在する場合のみ返す.
		if (rs.Count >= 3){
			// A result comes back only when three rivals were found. With zero, one or two
			// candidates for this difficulty, the caller gets null.
			return rs;
		}
		return null;
	}//GetRaceMst_RivalList.


	/// <summary>
	/// アクセサリーのパラメータを取得.
	/// </summary>
	public Mst_Accessory GetRaceMst_Paramater(int type, int id, int level)
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return null;
		}

		// A row must match type, id and level together. The first such row is returned, or null if
		// there is none.
		string query            = " SELECT * FROM mst_accessory where type = ? and id = ? and level = ?";
		List<Mst_Accessory> rs  = dbManager.Query<Mst_Accessory>(query, type, id, level);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs[0];
		}
		return null;
	}//GetRaceMst_Paramater.


	/// <summary>
	/// 装備中アクセサリーのパラメータ合計を取得.
	/// </summary>
	public Mst_Accessory GetRaceMst_ParamaterAll(int head_id, int head_level, int face_id, int face_level, int body_id, int body_level)
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return null;
		}

		// The record starts with its four stats at 0. Its type, id and level stay 0 in the
		// returned sum.
		Mst_Accessory accessory = new Mst_Accessory ();

		// Levels above 10 are capped at 10 before the lookup, so head_level 12 queries level 10.
		// Values of 10 or less, including 0 and negatives, pass through unchanged.
		if (head_level > 10) {
			head_level = 10;
		}
		if (face_level > 10) {
			face_level = 10;
		}
		if (body_level > 10) {
			body_level = 10;
		}

		Mst_Accessory ret;

		// The head slot is looked up with type 15, the face slot with 17 and the body slot with
		// 16. A slot with no matching row adds nothing, so head speed 3, no face row and body
		// speed 2 give speed 5.
		ret = GetRaceMst_Paramater (15, head_id, head_level);
		if (ret != null) {
			accessory.speed += ret.speed;
			accessory.stamina += ret.stamina;
			accessory.guts += ret.guts;
			accessory.gluttonous += ret.gluttonous;
		}

		ret = GetRaceMst_Paramater (17, face_id, face_level);
		if (ret != null) {
			accessory.speed += ret.speed;
			accessory.stamina += ret.stamina;
			accessory.guts += ret.guts;
			accessory.gluttonous += ret.gluttonous;
		}

		ret = GetRaceMst_Paramater (16, body_id, body_level);
		if (ret != null) {
			accessory.speed += ret.speed;
			accessory.stamina += ret.stamina;
			accessory.guts += ret.guts;
			accessory.gluttonous += ret.gluttonous;
		}

		return accessory;
	}//GetRaceMst_ParamaterAll.
#endregion

    /// <summary>
	/// レシピデータの全部を取得.
	/// </summary>
	public  List<Mst_Recipe> GetMstRecipeAll()
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return new List<Mst_Recipe>();
		}

		string query            = " SELECT * FROM mst_recipe order by id asc";
		List<Mst_Recipe> rs      = dbManager.Query<Mst_Recipe>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_Recipe>();
	}//GetMstRecipeAll.

    /// <summary>
    /// 制作レシピの取得.
    /// </summary>
    /// <returns></returns>
    public List<Mst_Stage_Item> GetMstStageItemAll()
    {
        //データベースが指定されていない場合は取得しない.
        if (dbManager == null)
        {
            return new List<Mst_Stage_Item>();
        }

        // Rows are ordered by id ascending and no stage filter is applied here; every row of
        // mst_stage_item is returned.
        string query = " SELECT * FROM mst_stage_item order by id asc";
        List<Mst_Stage_Item> rs = dbManager.Query<Mst_Stage_Item>(query);

        //データが存在する場合のみ返す.
        if (rs.Count >= 1)
        {
            return rs;
        }
        return new List<Mst_Stage_Item>();
    }//GetMstStageItemAll.

	/// <summary>
	/// カテゴリ番号から建物のカテゴリを取得.
	/// </summary>
	/// <returns>The building category.</returns>
	/// <param name="category">Category.</param>
	public BuildingCategory ConvertBuildingCategory(int category )
	{
		// Numbers 1 to 4 map to the category with the same value. Anything else gives none,
		// including 5, which equals max, and 0.
		switch( category ){
		case 1:
			return BuildingCategory.kitchen;
		case 2:
			return BuildingCategory.table;
		case 3:
			return BuildingCategory.obstacle;
		case 4:
			return BuildingCategory.decoration;
		default:
			return BuildingCategory.none;
		}
	}//ConvertBuildingCategory.

    /// <summary>
	/// 建物データの全部を取得.
	/// </summary>
	public  List<Mst_Building> GetMstBuildingAll()
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return new List<Mst_Building>();
		}

		string query            = " SELECT * FROM mst_building order by id asc";
		List<Mst_Building> rs      = dbManager.Query<Mst_Building>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_Building>();
	}//GetMstBuildingAll.

	/// <summary>
	/// ユーザー成長データの全部を取得.
	/// </summary>
	public List<Mst_User_Level> GetMstUserLevelAll()
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return new List<Mst_User_Level>();
		}

		string query            = " SELECT * FROM mst_user_level order by id asc";
		List<Mst_User_Level> rs = dbManager.Query<Mst_User_Level>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_User_Level>();
	}//GetMstUserLevelAll.

	/// <summary>
	/// 注文アイテムの全部を取得.
	/// </summary>
	public List<Mst_Item> GetMstItemAll()
	{
		//データベースが指定されていない場合は取得しない.
		if (dbManager == null){
			return new List<Mst_Item>();
		}

		string query            = " SELECT * FROM mst_item order by id asc";
		List<Mst_Item> rs = dbManager.Query<Mst_Item>(query);

		//データが存在する場合のみ返す.
		if (rs.Count >= 1){
			return rs;
		}
		return new List<Mst_Item>();
	}//GetMstItemAll.

    #endregion
}
/// <summary>
/// ゲームに関わるマスター情報.
/// マスターデータベース用のクラス.
/// </summary>
public class Mst_Cat
{
	public Mst_Cat() {}

	[PrimaryKey]
	public int id { get; set; }
	public string name { get; set; }
	public int image_id { get; set; }
	public int need_star { get; set; }
	public int like_recipe_id { get; set;}
	public int eating_exp { get; set; }
	public int purchase { get; set; }
	public string name_en { get; set; }
	public int pattern_id { get; set; }
    public int need_stroke { get; set; }
    public int need_eat { get; set; }
    public int skill_id { get; set; }
    public int skill_score_id { get; set; }
    public int skill_value { get; set; }
	public int stage_no { get; set; }
	public int condition_patterns1 { get; set; }
	public int condition_patterns1_value { get; set; }
	public int condition_patterns2 { get; set; }
	public int condition_patterns2_value { get; set; }
	public int condition_patterns3 { get; set; }
	public int condition_patterns3_value { get; set; }
	public string description { get; set; }
}
/// <summary>
/// ゲームに関わるマスター情報.
/// マスターデータベース用のクラス.
/// </summary>
public class Mst_Level
{
	public Mst_Level() {}

	[PrimaryKey]
	public int id { get; set; }
    public int star { get; set; }
    public int item_type { get; set; }
    public int item_num { get; set; }
}
/// <summary>
/// スキル定義
/// </summary>
public class Mst_Skill
{
    public Mst_Skill() { }

    [PrimaryKey]
    public int id { get; set; }
    public int type { get; set; }
    public int change { get; set; }
    public int block { get; set; }
    public int power { get; set; }
    public int time { get; set; }
    public string description { get; set; }
    public string description_en { get; set; }
}
/// <summary>
/// 合成.
/// </summary>
public class Mst_Mix
{
	public Mst_Mix() {}

	[PrimaryKey]
	public int id {get;set;}
	public int probability1 {get;set;}
	public int probability2 {get;set;}
	public int probability3 {get;set;}
	public int probability4 {get;set;}
	public int probability5 {get;set;}
	public int born_id1 {get;set;}
	public int born_id2 {get;set;}
	public int born_id3 {get;set;}
	public int born_id4 {get;set;}
	public int born_id5 {get;set;}
}
/// <summary>
/// ステージ攻略報酬.
/// </summary>
public class Mst_Stage_Coin
{
	public Mst_Stage_Coin() {}

	[PrimaryKey]
	public int id {get;set;}
	public int star1 {get;set;}
	public int star2 {get;set;}
	public int star3 {get;set;}
}

/// <summary>
/// 特訓メニュー.
/// </summary>
public class Mst_Training
{
	public Mst_Training() {}

	[PrimaryKey]
	public int id {get;set;}
	public int exp {get;set;}
	public int stamina {get;set;}
	public int item_type {get;set;}
	public int item_num {get;set;}
}

/// <summary>
/// コレクション.
/// </summary>
public class Mst_Collection
{
	public Mst_Collection() {}

	[PrimaryKey]
	public int id {get;set;}
	public int condition {get;set;}
	public int condition_value {get;set;}
	public string description {get;set;}
}


/// <summary>
/// レース：相手.
/// </summary>
public class Mst_Race_Rival
{
	public Mst_Race_Rival() {}

	[PrimaryKey]
	public int id {get;set;}
	public int difficult {get;set;}
	public int cpu_level {get;set;}
	public int head_item {get;set;}
	public int clothes_item {get;set;}
	public int face_item {get;set;}
	public int speed {get;set;}
	public int gluttonous {get;set;}
	public int stamina {get;set;}
	public int guts {get;set;}
}
/// <summary>
/// レース：アクセサリー.
/// </summary>
public class Mst_Accessory
{
	public Mst_Accessory() {}

	[PrimaryKey]
	public int type {get;set;}
	public int id {get;set;}
	public int level {get;set;}
	public int speed {get;set;}
	public int gluttonous {get;set;}
	public int stamina {get;set;}
	public int guts {get;set;}
}

/// <summary>
/// ゲームに関わるマスター情報.
/// マスターデータベース用のクラス.
/// </summary>
public class Mst_Recipe
{
	public Mst_Recipe() {}

	[PrimaryKey]
	public int id { get; set; }
	public int category { get; set; }
	public string name { get; set; }
	public int item_id { get; set; }
	public int money { get; set; }
	public int time { get; set; }
	/// <summary>
	/// need_level and reward_exp are stored as strings. NeedLevel and CookingCategory below parse
	/// need_level and throw if it is null.
	/// </summary>
	public string need_level { get; set; }
	public string reward_exp { get; set; }
	public int eat_time { get; set; }
	public int cool_time { get; set; }
	public int cource_order { get; set; }
	public int reward_coin { get; set; }
	public int reward_user_exp { get; set; }

	public int NeedLevel
	{
		get
		{
			// Only the part before the first comma is used, and its second underscore part becomes
			// the level: "2_5,3_7" gives "2_5", then ["2","5"], then 5. A part with no underscore,
			// such as "7", gives 0.
			string[] levels = need_level.Split(',')[0].Split('_');
			if( levels == null || levels.Length < 2)
			{
				return 0;
			}
			int level = 0;
			// A second part that is not a whole number leaves level at 0, so "2_x" gives 0.
			int.TryParse( levels[ 1 ], out level);
			return level;
		}
	}

	public int CookingCategory
	{
		get
		{
			// The whole string is split on underscores without cutting at the comma first, and the
			// first part is parsed. "2_5,3_7" splits into ["2","5,3","7"] and gives 2, while a
			// string with no underscore gives 0.
			string[] levels = need_level.Split('_');
			if( levels == null || levels.Length < 2)
			{
				return 0;
			}
			int level = 0;
			int.TryParse( levels[ 0 ], out level);
			return level;
		}
	}
}

/// <summary>
/// 制作レシピ.
/// </summary>
public class Mst_Stage_Item
{
    public Mst_Stage_Item() { }

    [PrimaryKey]
    public int id { get; set; }
    public int stage { get; set; }
    public int recipe { get; set; }
    public int recipe_id { get; set; }
}

/// <summary>
/// ゲームに関わるマスター情報.
/// マスターデータベース用のクラス.
/// </summary>
public class Mst_Building
{
	public Mst_Building() {}

	[PrimaryKey]
	public int id { get; set; }
	public int category { get; set; }
	public string name { get; set; }
	public int money { get; set; }
	public int recipe_category { get; set; }
	public int money_type { get; set; }
	public int size1 { get; set; }
	public int size2 { get; set; }
	public int release_lv { get; set; }
	public int anim_type { get; set; }
	public int new_flag { get; set; }
	public int entry { get; set; }
	public int bottom { get; set; }
	public int reverce { get; set; }
	public int sound_id { get; set; }
    public int acquired { get; set; }
}

/// <summary>
/// マスターデータベースの構造体.
/// 変数名は必ずデータベースカラム名と一致させること.
/// </summary>
public class Mst_User_Level
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public Mst_User_Level() { }

    [PrimaryKey]
    public int id { get; set; }
	/// <summary>
	/// 経験値.
	/// </summary>
	public int exp { get; set; }
	/// <summary>
	/// 拡張レベル.
	/// </summary>
	public int extended_lv { get; set; }
	/// <summary>
	/// 調理経験値.
	/// </summary>
	public int cook_exp { get; set; }
	/// <summary>
	/// 注文メニューの数.
	/// </summary>
	public int menu_num { get; set; }
	/// <summary>
	/// 注文内容が増えるパーセンテージ.
	/// </summary>
	public string order_num_rate { get; set; }
	/// <summary>
	/// 調理台解放枠.
	/// </summary>
	public int kitchen_num { get; set; }
	/// <summary>
	/// テーブル解放枠.
	/// </summary>
	public int table_num { get; set; }

	/// <summary>
	/// 一瞬だけ使う配列.
	/// </summary>
	public string[] cates
	{
		get
		{
			// A new two-element array is returned on every read, independent of any column value.
			return new string[]{ "0_1", "0_1" };
		}
	}
}
/// <summary>
/// 注文アイテム
/// </summary>
public class Mst_Item
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public Mst_Item() { }

	[PrimaryKey]
	public int id { get; set; }
	public int category { get; set; }
	public string name { get; set; }
}


namespace SimpleSQL
{
	/// <summary>
	/// This is an empty marker attribute that carries no data. The row classes in this file tag
	/// their key property with it.
	/// </summary>
	public class PrimaryKeyAttribute : System.Attribute
	{
	}
}



/// <summary>
/// セール情報
/// </summary>
public class Mst_Sale
{
	public Mst_Sale ()
	{
	}

	[SimpleSQL.PrimaryKey]
	public int id { get; set; }

	/// <summary>
	/// セール有効フラグ.
	/// </summary>
	public int active_flag { get; set; }

	/// <summary>
	/// セール開催のタイミング.
	/// </summary>
	public int scene { get; set; }

	/// <summary>
	/// セール画像.
	/// </summary>
	public int sales_img { get; set; }

    /// <summary>
	/// 商品情報.
	/// </summary>
	public string product_id { get; set; }

	/// <summary>
	/// アイテム情報.
	/// </summary>
	public string item_info { get; set; }

	/// <summary>
	/// 販売前の価格.
	/// </summary>
	public int before { get; set; }

	/// <summary>
	/// 販売時の価格.
	/// </summary>
	public int after{ get; set; }

    /// <summary>
	/// 条件1
	/// </summary>
	public int conditions_1{ get; set; }

	/// <summary>
	/// 条件1の値
	/// </summary>
	public int conditions_1_num{ get; set; }

	/// <summary>
	/// 条件2
	/// </summary>
	public int conditions_2{ get; set; }

	/// <summary>
	/// 条件2の値
	/// </summary>
	public int conditions_2_num{ get; set; }

	/// <summary>
	/// 条件3
	/// </summary>
	public int conditions_3{ get; set; }

	/// <summary>
	/// 条件3の値
	/// </summary>
	public int conditions_3_num{ get; set; }

	/// <summary>
	/// ループ開催フラグ.
	/// </summary>
	public int loop{ get; set; }

	/// <summary>
	/// 強制表示.
	/// </summary>
	public int forcing{ get; set; }

	/// <summary>
	/// 要求バージョン.
	/// </summary>
	public int need_ver{ get; set; }

	/// <summary>
	/// 時間限定.
	/// </summary>
	public int sale_time{ get; set; }

	/// <summary>
	/// フラグ名（日本語）
	/// </summary>
	public string title_jp{ get; set; }

	/// <summary>
	/// フラグ名（英語）
	/// </summary>
	public string title_en{ get; set; }

    /// <summary>
	/// セール開始時間.
	/// </summary>
	public System.DateTime start_time { get; set; }

    /// <summary>
	/// セール終了時間.
	/// </summary>
	public System.DateTime end_time { get; set; }
}



/// <summary>
/// tbl_user, tbl_user_hamster and tbl_user_item_old are row shapes keyed by _id, and none of the
/// ORMAccessMst getters queries them.
/// </summary>
public class tbl_user
{
    public tbl_user(){}

    [SimpleSQL.PrimaryKey]
    public int _id { get; set; }                    /// <summary> 固定値？ ( 主キー / 連番)
    public string user_name { get; set; }           /// <summary> ユーザーネーム
    public int user_current_coin { get; set; }      /// <summary> 所有コイン数
    public int user_current_cash { get; set; }      /// <summary> 所有キャッシュ数
    public int user_current_experi { get; set; }    /// <summary> 経験値(累計) 
    public int user_current_level { get; set; }     /// <summary> ユーザーレベル   
    public int user_current_param05 { get; set; }   /// <summary> 予備
    public int user_current_param06 { get; set; }   /// <summary> 予備
    public int user_current_param07 { get; set; }   /// <summary> 予備
    public int user_current_param08 { get; set; }   /// <summary> 予備
    public int user_current_param09 { get; set; }   /// <summary> 予備
    public int user_current_param10 { get; set; }   /// <summary> 予備
    public int user_current_param11 { get; set; }   /// <summary> 予備
    public int user_current_param12 { get; set; }   /// <summary> 予備
    public int user_total_play_time { get; set; }   /// <summary> プレイ時間(累計)
}

public class tbl_user_hamster
{
    public tbl_user_hamster(){}

    [SimpleSQL.PrimaryKey]
    public int _id { get; set; }                    /// <summary> 固定値？ ( 主キー / 連番)
    public int hamster_id { get; set; }             /// <summary> ハムスター固有ID
    public int cage_id { get; set; }                /// <summary> ケージID
    public string hamster_name { get; set; }        /// <summary> 名前
}

public class tbl_user_item_old
{
    public tbl_user_item_old(){ }

    [SimpleSQL.PrimaryKey]
    public int _id { get; set; }                    /// <summary> 固定値？ ( 主キー / 連番)
    public int item_id { get; set; }               /// <summary> アイテム固有ID
    public int cage_id { get; set; }                /// <summary> ケージID
    public int position_x { get; set; }             /// <summary> 配置X場所
    public int position_y { get; set; }             /// <summary> 配置Y場所
    public int is_active { get; set; }              /// <summary> 動くかどうか
}
