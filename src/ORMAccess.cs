/*
 * Wraps a SimpleSQL database with typed read, insert, update and delete calls for stage progress,
 * integer and string key/value data, scores and user items, and persists across scene loads as a
 * single kept instance. Every method first checks dbManager and, when it is unset, returns an
 * empty object, an empty list, null, -1 or false instead of touching the database. Rows of
 * Tbl_User_Item are mostly addressed by the trio item_id, category_id and state03 (the identity
 * number). The generic columns state01 to state10 are reused with different meanings per call, so
 * each update names which columns it rewrites. Several writes are read-then-write pairs that
 * decide between UPDATE and INSERT from a preceding SELECT.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ORMAccess : MonoBehaviour 
{	
	/// <summary>
	/// Static, so it is shared by every ORMAccess instance and is never reset; it records that one
	/// instance has already claimed persistence.
	/// </summary>
	private static bool objCreated = false;
	/// <summary>
	/// Values count up from -6: Building and Seed are -6, Sell -5, CouplingEnd -4, Coupling -3,
	/// Waiting -2, Get -1 and Cage1 0. These integers are what gets stored in the use_flag column.
	/// </summary>
	public enum UseFlagType
	{
		Building = -6,
		Sell,
		CouplingEnd,
		Coupling,
		Waiting,
		Get,
		Cage1,
		Seed = Building,
	}

	/// <summary>
	/// Values run from Stroke = 1 up to FeelingTime = 8.
	/// </summary>
	public enum StateType
	{
		Stroke = 1,
		Eat,
		IdentityNo,
		Scale,
		CoupleTime,
		SkillTime,
		SkillUnlock,
		FeelingTime,
	}
	
	/// <summary>
	/// Cat is 1 and the rest follow in order up to Max = 11; the integer is stored in category_id,
	/// and Max is the fallback returned by ConvertToCategoryType.
	/// </summary>
	public enum CategoryType
	{
		Cat	= 1,	
		Kitchen,		
		Table,	
		Obstacle,	
		Decoration,	
		Shop,
		Order,
		Sale,
		Restaurant,
		RequestItem,
		Max
	}

	/// <summary>
	/// Stored into state05 as 0, 1 or 2 by UpdateDataItem and UpdatePosition.
	/// </summary>
	public enum State05Type
	{
		NotUse,
		Use,
		LastUse,
	}

	// 猫の状態の列(state01～state10の番号)
	public enum CatColumn
	{
		Stroke = 1,
		Eat = 2,
		CityEat = 6,
	}

	// 自分の猫ではない(お客さん、訪問先)
	public enum IdentityType
	{
		NoIdentity = -1,
	}

	// 撫でた数の代わり(数えない)
	public enum UserFlagCatType
	{
		NoFace = 0,
	}

	// 食べた数の代わり(数えない)
	public enum FaceFlagCatType
	{
		State_Normal = 0,
	}

	// 子育てで決めた大きさ(猫の state05)
	public enum SizeType
	{
		None = 0,
		Normal = 1,
		Baby = 2,
	}

    /// <summary>
    /// Every query goes through this manager; when it is left unassigned, all methods fall back to
    /// their empty results.
    /// </summary>
    public SimpleSQL.SimpleSQLManager dbManager;

 
    /// <summary>
    /// The first instance marks itself persistent with DontDestroyOnLoad; any instance awakened
    /// after that destroys its own GameObject, so reloading a scene that contains this component
    /// leaves exactly the original alive.
    /// </summary>
    void Awake()
    {
        if (objCreated == false)
        {
            DontDestroyOnLoad(gameObject);
            objCreated = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns the first row matching both mode and stage id, or a freshly constructed Tbl_Stage
    /// when nothing matches or there is no manager, so callers never receive null here.
    /// </summary>
    public Tbl_Stage GetStage( int gamemode, int stageid )
    {
        if (dbManager == null)
        {
            return new Tbl_Stage();
        }

        string query = " SELECT * FROM Tbl_Stage where Game_Mode = ? and Stage_id = ?";
        List<Tbl_Stage> dr = dbManager.Query<Tbl_Stage>(query, gamemode,stageid );

        if (dr.Count >= (1) )
        {
            return dr[0];
        }
        return new Tbl_Stage();
    }



    /// <summary>
    /// An empty list, never null, comes back when no rows match or there is no manager.
    /// </summary>
    public List<Tbl_Stage> GetStageList(int gamemode)
    {
        if (dbManager == null)
        {
            return new List<Tbl_Stage>();
        }

        string query = " SELECT * FROM Tbl_Stage where Game_Mode = ?";
        List<Tbl_Stage> dr = dbManager.Query<Tbl_Stage>(query, gamemode);

        if (dr.Count >= (1))
        {
            return dr;
        }
        return new List<Tbl_Stage>();
    }

    /// <summary>
    /// Sorting Stage_Id descending with limit 1 picks the highest stage id stored for the mode; for
    /// ids 1, 2 and 5 it returns the row with 5.
    /// </summary>
    public Tbl_Stage GetNewestStage( int gamemode )
    {
        if (dbManager == null)
        {
            return new Tbl_Stage();
        }

        string query = " SELECT * FROM Tbl_Stage where Game_Mode = ? order by Stage_Id desc limit 1";
        List<Tbl_Stage> dr = dbManager.Query<Tbl_Stage>(query, gamemode);

        if (dr.Count >= (1) )
        {
            return dr[0];
        }
        return new Tbl_Stage();
    }

    /// <summary>
    /// Performs an upsert: a SELECT first decides whether the row exists, then either rewrites
    /// Stage_Data or inserts a new row.
    /// </summary>
    public void UpdateStage(int gamemode, int stage, int stagestatus)
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " SELECT * FROM Tbl_Stage where Game_Mode = ? and Stage_Id = ? ";
        List<Tbl_Stage> dr = dbManager.Query<Tbl_Stage>(query, gamemode, stage);

        if (dr.Count > 0 )
        {
            query = " Update Tbl_Stage set Stage_Data = ?  Where   Game_Mode = ? and Stage_Id = ?";
            dbManager.Execute(query, stagestatus,gamemode,stage);
        }else
        {
			// Positional insert, so the argument order (mode, stage, status) must match the
			// table's column order Game_Mode, Stage_Id, Stage_Data.
			query = " INSERT INTO Tbl_Stage VALUES(?, ?, ?);";
            dbManager.Execute(query, gamemode, stage, stagestatus);
        }
    }

    /// <summary>
    /// Removes every stage row for every game mode, including the mode-100 rows used by
    /// UpdateStageCreate.
    /// </summary>
    public void DeleteStage()
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " delete from Tbl_Stage";
        dbManager.Execute(query);
    }

    public void DeleteStageType(int gamemode)
    {
        if (dbManager == null)
        {
            return;
        }

        // The mode is concatenated straight into the SQL text rather than bound as a parameter.
        string query = " delete from Tbl_Stage where Game_Mode = " + gamemode;
        dbManager.Execute(query);
    }

    /// <summary>
    /// Returns all rows ordered by Id ascending, or an empty list.
    /// </summary>
    public List<Tbl_Data_Int> GetDataInt()
    {
        if (dbManager == null)
        {
            return new List<Tbl_Data_Int>();
        }

        string query = " SELECT * FROM Tbl_Data_Int order by Id asc";
        List<Tbl_Data_Int> dr = dbManager.Query<Tbl_Data_Int>(query);

        if (dr.Count >= (1))
        {
            return dr;
        }
        return new List<Tbl_Data_Int>();
    }

    /// <summary>
    /// Returns the row for the id, or a new empty Tbl_Data_Int when it does not exist.
    /// </summary>
    public Tbl_Data_Int GetDataInt(int id)
    {
        if (dbManager == null)
        {
            return new Tbl_Data_Int();
        }

        string query = " SELECT * FROM Tbl_Data_Int Where ID = ?";
        List<Tbl_Data_Int> dr = dbManager.Query<Tbl_Data_Int>(query, id);

        if (dr.Count >= (1))
        {
            return dr[0];
        }
        return new Tbl_Data_Int();
    }

    /// <summary>
    /// Only changes an existing row; when the id is absent the UPDATE matches nothing and no row is
    /// created, so callers pair this with InsertDataInt2.
    /// </summary>
    public void UpdateDataInt2(int id, int data)
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " Update Tbl_Data_Int set Data = ?  Where Id = ?;";
        dbManager.Execute(query, data,id);
    }

	/// <summary>
	/// Plain insert with no existence check; the values map positionally to (Id, Data).
	/// </summary>
	public void InsertDataInt2(int id, int data)
    {
        if (dbManager == null)
        {
            return;
        }

		string query = " INSERT INTO Tbl_Data_Int VALUES(?, ?);";
		dbManager.Execute(query, id, data);
    }

    /// <summary>
    /// Same contract as GetDataInt, for string values.
    /// </summary>
    public List<Tbl_Data_Str> GetDataStr()
    {
        if (dbManager == null)
        {
            return new List<Tbl_Data_Str>();
        }

        string query = " SELECT * FROM Tbl_Data_Str order by Id asc";
        List<Tbl_Data_Str> dr = dbManager.Query<Tbl_Data_Str>(query);

        if (dr.Count >= (1))
        {
            return dr;
        }
        return new List<Tbl_Data_Str>();
    }

    public Tbl_Data_Str GetDataStr(int id)
    {
        if (dbManager == null)
        {
            return new Tbl_Data_Str();
        }

        string query = " SELECT * FROM Tbl_Data_Str Where ID = ?";
        List<Tbl_Data_Str> dr = dbManager.Query<Tbl_Data_Str>(query, id);

        if (dr.Count >= (1))
        {
            return dr[0];
        }
        return new Tbl_Data_Str();
    }


    /// <summary>
    /// Like UpdateDataInt2, this leaves the table unchanged when the id has no row yet.
    /// </summary>
    public void UpdateDataStr2(int id, string data)
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " Update Tbl_Data_Str set Data = ?  Where Id = ?";
        dbManager.Execute(query, data, id);
    }

    /// <summary>
    /// Positional insert of (Id, Data) with no prior lookup.
    /// </summary>
    public void InsertDataStr2(int id, string data)
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " INSERT INTO Tbl_Data_Str VALUES(?, ?);";
        dbManager.Execute(query, id, data);
    }

    /// <summary>
    /// Highest score first; an empty list when the table has no rows.
    /// </summary>
    public List<Tbl_Score> GetDataScore()
    {
        if (dbManager == null)
        {
            return new List<Tbl_Score>();
        }

        string query = " SELECT * FROM Tbl_Score order by Score desc ";
        List<Tbl_Score> dr = dbManager.Query<Tbl_Score>(query);

        if (dr.Count >= (1))
        {
            return dr;
        }
        return new List<Tbl_Score>();
    }

    /// <summary>
    /// Every call appends a new row, so repeated scores accumulate rather than replace. The row
    /// holds the score, the saved user name, Global.country and the local time formatted as
    /// year-month-day hours:minutes:seconds.
    /// </summary>
    public void UpdateDataScore(int score )
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " INSERT INTO Tbl_Score VALUES(?, ?, ?, ?);";
        dbManager.Execute(query, score, SaveData.instance.data.userName,Global.country, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") );
    }

	/// <summary>
	/// Only the four categories listed are mapped; any other BuyDiamondWindow category comes back
	/// as CategoryType.Max.
	/// </summary>
	public static ORMAccess.CategoryType ConvertToCategoryType(BuyDiamondWindow.Category category)
	{
		switch(category)
		{
		case BuyDiamondWindow.Category.Kitchen: return ORMAccess.CategoryType.Kitchen;
		case BuyDiamondWindow.Category.Table: return ORMAccess.CategoryType.Table;
		case BuyDiamondWindow.Category.Decoration: return ORMAccess.CategoryType.Decoration;
		case BuyDiamondWindow.Category.Obstacle: return ORMAccess.CategoryType.Obstacle;
		default: return ORMAccess.CategoryType.Max;
		}
	}

	/// <summary>
	/// Inserts a row with an empty name and returns the itemNo it was given, not a
	/// database-generated id. The identityNo argument fills state03, sitting between state02 and
	/// state04 in the column order.
	/// </summary>
	public int InsertDataItem(ORMAccess.CategoryType categoryType, int itemNo, int state01,int state02, int identityNo, int state04,int state05, int state06,int state07,int state08,int state09,int state10,ORMAccess.UseFlagType useFlagType )
    {
        if (dbManager == null)
        {
            return -1;
        }

		// Column order is category_id, item_id, use_flag, name, state01..state10; the fourth value
		// is the literal empty name.
		string query = " INSERT INTO Tbl_User_Item VALUES(?, ?, ?, '', ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
		dbManager.Execute(query, (int)categoryType,itemNo, (int)useFlagType,state01,state02,identityNo,state04,state05,state06,state07,state08,state09,state10);

        return itemNo;
    }

    /// <summary>
    /// Changes only use_flag on the row matched by item, category and identity.
    /// </summary>
    public void UpdateDataItem(ORMAccess.CategoryType categoryType, int catNo,int identityNo, ORMAccess.UseFlagType useFlagType)
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " Update Tbl_User_Item set use_flag = ? WHERE item_id = ? and category_id = ? and state03 = ?";
        dbManager.Execute(query, (int)useFlagType, catNo, (int)categoryType,identityNo);
    }

	/// <summary>
	/// Relies on GetDataItemOne returning null on a miss; a new row is inserted with every state
	/// zero except state03, while an existing row only has its use_flag rewritten.
	/// </summary>
	public void UpdateOrInsertDataItem(ORMAccess.CategoryType categoryType, int catNo,int identityNo, ORMAccess.UseFlagType useFlagType)
	{
		if (dbManager == null)
		{
			return;
		}
		Tbl_User_Item item = GetDataItemOne (categoryType, catNo, identityNo);
		if (item == null) {
			InsertDataItem (categoryType, catNo, 0, 0, identityNo, 0, 0, 0, 0, 0, 0, 0, useFlagType);
		} else {
			string query = " Update Tbl_User_Item set use_flag = ? WHERE item_id = ? and category_id = ? and state03 = ?";
			dbManager.Execute (query, (int)useFlagType, catNo, (int)categoryType, identityNo);
		}

	}

	/// <summary>
	/// Rewrites use_flag and state05 together for one identity.
	/// </summary>
	public void UpdateDataItem(ORMAccess.CategoryType categoryType, int catNo,int identityNo, ORMAccess.UseFlagType useFlagType, ORMAccess.State05Type state05Type)
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item set use_flag = ?, state05 = ? WHERE item_id = ? and category_id = ? and state03 = ?";
		dbManager.Execute(query, (int)useFlagType, (int)state05Type, catNo, (int)categoryType,identityNo);
	}

    /// <summary>
    /// Here x goes to state01, y to state02 and f to state05.
    /// </summary>
    public void UpdateDataItem(ORMAccess.CategoryType categoryType, int catNo,int identityNo, ORMAccess.UseFlagType useFlagType, int x, int y, int f)
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " Update Tbl_User_Item set use_flag = ?, state01 = ?, state02 = ?, state05 = ? WHERE item_id = ? and category_id = ? and state03 = ?";
        dbManager.Execute(query, (int)useFlagType,x,y,f, catNo, (int)categoryType,identityNo);
    }

    /// <summary>
    /// Issues one INSERT per element in list order, copying name and all ten states as they are; an
    /// empty list writes nothing.
    /// </summary>
    public void InsertItemList( List<Tbl_User_Item> tblItemList )
    {
        if (dbManager == null)
        {
            return;
        }

        int size = tblItemList.Count;
        for (int i = 0; i < size; i++)
        {
			string query = " INSERT INTO Tbl_User_Item VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
			dbManager.Execute(query, tblItemList[i].category_id, tblItemList[i].item_id, tblItemList[i].use_flag, tblItemList[i].name, 
			                  tblItemList[i].state01, tblItemList[i].state02, tblItemList[i].state03 ,tblItemList[i].state04 ,tblItemList[i].state05 ,
			                  tblItemList[i].state06 ,tblItemList[i].state07 ,tblItemList[i].state08 ,tblItemList[i].state09 ,tblItemList[i].state10 );
        }
    }

	/// <summary>
	/// Matches on item_id and category_id only, so every identity sharing that pair is rewritten;
	/// state03, state04, state05 and name are left as they were.
	/// </summary>
	public void UpdateDataItemOrder(Tbl_User_Item item)
	{
		if (item == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item set use_flag = ?, state01 = ?, state02 = ?, state06 = ?, state07 = ?, state08 = ?, state09 = ?, state10 = ? WHERE item_id = ? and category_id = ?";
		dbManager.Execute(query, item.use_flag,item.state01,item.state02,
		                  item.state06,item.state07,item.state08,item.state09,item.state10 ,item.item_id, item.category_id);
	}

	/// <summary>
	/// state01 is part of the WHERE clause here and is therefore used as a key, not written.
	/// </summary>
	public void UpdateOrderData(Tbl_User_Item item)
	{
		if (item == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item set use_flag = ?, state02 = ?, state06 = ?, state07 = ?, state08 = ?, state09 = ?, state10 = ? WHERE item_id = ? and category_id = ? and state01 = ?";
		dbManager.Execute(query, item.use_flag, item.state02,
		                  item.state06, item.state07, item.state08, item.state09, item.state10, item.item_id, item.category_id,
		                  item.state01);
	}

	/// <summary>
	/// Sets only state10 of one identity's row.
	/// </summary>
	public void UpdateDataState10(ORMAccess.CategoryType categoryType, int itemNo,int identityNo,int value)
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item set state10 = ? WHERE item_id = ? and category_id = ? and state03 = ?";
		dbManager.Execute(query, value,itemNo,(int)categoryType,identityNo);
	}

	/// <summary>
	/// Matches by item and category without state03, so all identities of the item receive the new
	/// flag.
	/// </summary>
	public void UpdateDataUseFlag(ORMAccess.CategoryType categoryType, int itemNo,int value)
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item set use_flag = ? WHERE item_id = ? and category_id = ?";
		dbManager.Execute(query, value,itemNo,(int)categoryType);
	}

	/// <summary>
	/// Note the mapping: maxTime goes to state06, restTime to state07 and r to state08, not in
	/// parameter order.
	/// </summary>
	public void UpdateDataItem(ORMAccess.CategoryType categoryType, int catNo, int identityNo, ORMAccess.UseFlagType  useFlagType, int x, int y, int r, int maxTime, int restTime,int state09,int state10)
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item set use_flag = ?, state01 = ?, state02 = ?, state06 = ?, state07 = ?, state08 = ?, state09 = ?, state10 = ? WHERE item_id = ? and category_id = ? and state03 = ?";
		dbManager.Execute(query, (int)useFlagType,x,y,maxTime,restTime,r,state09,state10, catNo, (int)categoryType,identityNo);
	}

    /// <summary>
    /// itemNum is written into state01 for every row of that item and category, whatever their
    /// identity.
    /// </summary>
    public void UpdateDataItem(ORMAccess.CategoryType categoryType, int catNo, ORMAccess.UseFlagType useFlagType, int itemNum)
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " Update Tbl_User_Item set use_flag = ?, state01 = ? WHERE item_id = ? and category_id = ?";
        dbManager.Execute(query, (int)useFlagType, itemNum, catNo, (int)categoryType);
    }

    /// <summary>
    /// Adds value to one state column and reads the new total back; for example stateNo 4 names
    /// state04, and a stored 3 plus value 2 returns 5. The column name is built as "state0"
    /// followed by the number.
    /// </summary>
    public int AddDataState(ORMAccess.CategoryType categoryType, int itemNo, int identityNo, int stateNo, int value)
    {
        if (dbManager == null)
        {
			return -1;
        }

		// The increment is done in SQL, so the read-modify-write happens inside one statement
		// rather than in C#.
		string query = " Update Tbl_User_Item set state0" + stateNo + " = state0" + stateNo + " + ? WHERE item_id = ? and category_id = ? and state03 = ?";
		dbManager.Execute (query, value, itemNo, (int)categoryType, identityNo);

		// Aliasing the column as id lets the generic Tbl_Utility type receive the value whichever
		// state was chosen.
		query = "select state0" + stateNo + " as id from Tbl_User_Item where item_id = ? and category_id = ? and state03 = ?";
		bool isOk = false;
		// isOk reports whether a record was found; -1 is returned when it was not.
		Tbl_Utility data = dbManager.QueryFirstRecord<Tbl_Utility> (out isOk, query, itemNo, (int)categoryType,identityNo);
		if (isOk) {
			return data.id;
		}
		return -1;
    }

	/// <summary>
	/// Changes state03, which is the identity key other calls match on, for all rows of the item
	/// and category; afterwards those rows must be addressed with the new identityNo.
	/// </summary>
	public void UpdateIdentityNo(ORMAccess.CategoryType categoryType, int itemNo, int identityNo)
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item set state03 = ? WHERE item_id = ? and category_id = ?";
		dbManager.Execute(query, identityNo, itemNo, (int)categoryType);
	}

    /// <summary>
    /// Sets one state column chosen by number, with the same "state0" prefix as AddDataState.
    /// </summary>
    public void UpdateDataState(ORMAccess.CategoryType categoryType, int itemNo,int identityNo, int stateNo, int value)
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " Update Tbl_User_Item set state0" + stateNo + " = ? WHERE item_id = ? and category_id = ? and state03 = ?";
        dbManager.Execute(query, value,itemNo, (int)categoryType,identityNo);
    }

    /// <summary>
    /// Narrows the match further by requiring state04 to equal the given value.
    /// </summary>
    public void UpdateDataState(ORMAccess.CategoryType categoryType, int itemNo,int identityNo,int state04, int stateNo, int value )
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " Update Tbl_User_Item set state0" + stateNo + " = ? WHERE item_id = ? and category_id = ? and state03 = ? and state04 = ?";
        dbManager.Execute(query, value, itemNo, (int)categoryType,identityNo,state04);
    }

	/// <summary>
	/// Writes only the name column.
	/// </summary>
	public void UpdateName(ORMAccess.CategoryType categoryType, int itemNo, int identityNo, string name )
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item set name = ? WHERE item_id = ? and category_id = ? and state03 = ?";
		dbManager.Execute(query, name, itemNo, (int)categoryType, identityNo);
	}

    /// <summary>
    /// Vector2 components are cast to int, which truncates toward zero: 3.7 stores 3 and -1.5
    /// stores -1.
    /// </summary>
    public void UpdatePosition(ORMAccess.CategoryType categoryType, int itemNo,int identityNo, Vector2 pos,ORMAccess.State05Type state05Type)
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " Update Tbl_User_Item set state01 = ?, state02 = ?, state05 = ? WHERE item_id = ? and category_id = ? and state03 = ?";
        dbManager.Execute(query, (int)pos.x, (int)pos.y, (int)state05Type,itemNo, (int)categoryType,identityNo);
    }

	/// <summary>
	/// Same truncation of pos as UpdatePosition; restTime lands in state07.
	/// </summary>
	public void UpdatePositionAndRestTime(ORMAccess.CategoryType categoryType, int itemNo,int identityNo, Vector2 pos, int restTime )
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item set state01 = ?, state02 = ?, state07 = ? WHERE item_id = ? and category_id = ? and state03 = ?";
		dbManager.Execute(query, (int)pos.x, (int)pos.y, restTime, itemNo, (int)categoryType,identityNo);
	}

    /// <summary>
    /// maxTime goes to state06 and restTime to state07.
    /// </summary>
    public void UpdateCityRestTime(ORMAccess.CategoryType categoryType, int itemNo,int identityNo,int maxTime,int restTime)
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " Update Tbl_User_Item set state06 = ?, state07 = ? WHERE item_id = ? and category_id = ? and state03 = ?";
        dbManager.Execute(query,maxTime, restTime, itemNo, (int)categoryType,identityNo);
    }

    /// <summary>
    /// Extends UpdateCityRestTime with createFoodNo in state09 and animalId in state10.
    /// </summary>
    public void UpdateCityRestTimeAndFoodNo(ORMAccess.CategoryType categoryType, int itemNo, int identityNo, int maxTime, int restTime, int createFoodNo,int animalId)
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " Update Tbl_User_Item set state06 = ?, state07 = ?, state09 = ?, state10 = ?  WHERE item_id = ? and category_id = ? and state03 = ?";
        dbManager.Execute(query, maxTime, restTime, createFoodNo,animalId, itemNo, (int)categoryType, identityNo);
    }

    /// <summary>
    /// The bool is stored as an integer in state08: true becomes 1, false 0.
    /// </summary>
    public void UpdateCityReverce(ORMAccess.CategoryType categoryType, int itemNo,int identityNo, bool reverce)
    {
        if (dbManager == null)
        {
            return;
        }

        string query = " Update Tbl_User_Item set state08 = ? WHERE item_id = ? and category_id = ? and state03 = ?";
        dbManager.Execute(query, !reverce ? 0 : 1,itemNo, (int)categoryType,identityNo);
    }

	/// <summary>
	/// In this call restTime is stored in state05, alongside a new use_flag.
	/// </summary>
	public void UpdateRestTime(ORMAccess.CategoryType categoryType, int itemNo,int identityNo, int restTime, ORMAccess.UseFlagType useFlagType)
    {
        if (dbManager == null)
        {
            return;
        }

		string query = " Update Tbl_User_Item set state05 = ?, use_flag = ? WHERE item_id = ? and category_id = ? and state03 = ?";
		dbManager.Execute(query, restTime, (int)useFlagType, itemNo, (int)categoryType,identityNo);
    }

	/// <summary>
	/// restTime is stored in state06.
	/// </summary>
	public void UpdateSkillRestTime(ORMAccess.CategoryType categoryType, int itemNo,int identityNo, int restTime )
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item set state06 = ? WHERE item_id = ? and category_id = ? and state03 = ?";
		dbManager.Execute(query, restTime, itemNo, (int)categoryType,identityNo);
	}

	/// <summary>
	/// Unlocking is recorded by setting state07 to the constant 1.
	/// </summary>
	public void UnlockSkill(ORMAccess.CategoryType categoryType, int itemNo,int identityNo)
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item set state07 = 1 WHERE item_id = ? and category_id = ? and state03 = ?";
		dbManager.Execute(query, itemNo, (int)categoryType,identityNo);
	}

    /// <summary>
    /// Every row of the category, sorted by item_id; an empty list when none.
    /// </summary>
    public List<Tbl_User_Item> GetDataItemList(ORMAccess.CategoryType categoryID)
    {
        if (dbManager == null)
        {
            return new List<Tbl_User_Item>();
        }

        string query = " SELECT * FROM Tbl_User_Item WHERE category_id = " + (int)categoryID + " order by item_id asc ";
        List<Tbl_User_Item> dr = dbManager.Query<Tbl_User_Item>(query);

        if (dr.Count >= (1) )
        {
            return dr;
        }
        return new List<Tbl_User_Item>();
    }

    /// <summary>
    /// Both filters are concatenated into the SQL text as their integer enum values.
    /// </summary>
    public List<Tbl_User_Item> GetDataItemList(ORMAccess.CategoryType categoryID, ORMAccess.UseFlagType useFlagType)
    {
        if (dbManager == null)
        {
            return new List<Tbl_User_Item>();
        }

        string query = " SELECT * FROM Tbl_User_Item WHERE use_flag = " + (int)useFlagType + " and category_id = " + (int)categoryID + " order by category_id asc, item_id asc ";
        List<Tbl_User_Item> dr = dbManager.Query<Tbl_User_Item>(query);

        if (dr.Count >= (1))
        {
            return dr;
        }
        return new List<Tbl_User_Item>();
    }


    /// <summary>
    /// Returns the item_id of the lowest-sorted match, or -1 when the filtered list is empty.
    /// </summary>
    public int GetDataItemOneId(ORMAccess.CategoryType categoryID, ORMAccess.UseFlagType useFlagType)
    {
        List<Tbl_User_Item> itemList = GetDataItemList(categoryID, useFlagType);
        if (itemList.Count >= (1))
        {
            return itemList[0].item_id;
        }
        return -1;
        
    }

    /// <summary>
    /// Random.Range with integer bounds excludes the upper bound, so for 3 rows the index is 0, 1
    /// or 2.
    /// </summary>
    public int GetDataItemRandomOneId(ORMAccess.CategoryType categoryID, ORMAccess.UseFlagType useFlagType)
    {
        List<Tbl_User_Item> itemList = GetDataItemList(categoryID, useFlagType);
        if (itemList.Count >= (1))
        {
            return itemList[UnityEngine.Random.Range(0, itemList.Count)].item_id;
        }
        return -1;

    }

    /// <summary>
    /// Returns null, not an empty object, when nothing matches.
    /// </summary>
    public Tbl_User_Item GetDataItemOne(ORMAccess.CategoryType categoryID, ORMAccess.UseFlagType useFlagType)
    {
        List<Tbl_User_Item> itemList = GetDataItemList(categoryID, useFlagType);
        if (itemList.Count >= (1))
        {
            return itemList[0];
        }
		return null;
    }

	/// <summary>
	/// Looks up one identity's row; returns null when there is no manager or no match, which
	/// UpdateOrInsertDataItem depends on.
	/// </summary>
	public Tbl_User_Item GetDataItemOne(ORMAccess.CategoryType categoryType, int itemNo,int identityNo)
	{
		if (dbManager == null)
		{
			return null;
		}
		
		string query = " SELECT * FROM Tbl_User_Item WHERE category_id = " + (int)categoryType + " and item_id = " + itemNo + " and state03 = " + identityNo + " order by category_id asc, item_id asc ";
		List<Tbl_User_Item> dr = dbManager.Query<Tbl_User_Item>(query);
		
		if (dr.Count >= (1) )
		{
			return dr[0];
		}
		return null;
	}

	/// <summary>
	/// Ignores identity, so with several identities of the same item it returns whichever row the
	/// query yields first.
	/// </summary>
	public Tbl_User_Item GetDataItemOne(ORMAccess.CategoryType categoryType, int catNo)
	{
		if (dbManager == null)
		{
			return null;
		}
		
		string query = " SELECT * FROM Tbl_User_Item WHERE category_id = " + (int)categoryType + " and item_id = " + catNo +  " order by category_id asc, item_id asc ";
		List<Tbl_User_Item> dr = dbManager.Query<Tbl_User_Item>(query);
		
		if (dr.Count >= (1) )
		{
			return dr[0];
		}
		return null;
	}

	/// <summary>
	/// Returns null when there is no manager but an empty list when nothing matches, so callers
	/// must handle both.
	/// </summary>
	public List<Tbl_User_Item> GetDataItemList(ORMAccess.CategoryType categoryType, int catNo)
	{
		if (dbManager == null)
		{
			return null;
		}
	
		string query = " SELECT * FROM Tbl_User_Item WHERE category_id = " + (int)categoryType + " and item_id = " + catNo + " order by category_id asc, item_id asc ";
		List<Tbl_User_Item> dr = dbManager.Query<Tbl_User_Item>(query);
		
		if (dr.Count >= (1) )
		{
			return dr;
		}
		return new List<Tbl_User_Item>();
	}

	/// <summary>
	/// Filters on category ids 15 to 17 inclusive and a use_flag of -1, the same value as Get;
	/// these ids lie above the values of CategoryType.
	/// </summary>
	public List<Tbl_User_Item> GetEquipAccesoryList()
	{
		if (dbManager == null)
		{
			return null;
		}
		
		string query = " SELECT * FROM Tbl_User_Item WHERE category_id >= 15 and category_id <= 17 and use_flag = -1 order by category_id asc";
		List<Tbl_User_Item> dr = dbManager.Query<Tbl_User_Item>(query);
		
		if (dr.Count >= (1) )
		{
			return dr;
		}
		return new List<Tbl_User_Item>();
	}

	public void DeleteUserItem()
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " delete from Tbl_User_Item";
		dbManager.Execute(query);
	}

    /// <summary>
    /// Upsert into the fixed game mode 100; returns true only when a new row was inserted, false on
    /// update or with no manager.
    /// </summary>
    public bool UpdateStageCreate(int stage,int stagestatus)
    {
        if (dbManager == null)
        {
            return false;
        }

        string query = " SELECT * FROM Tbl_Stage where Game_Mode = 100 and Stage_Id = ? ";
        List<Tbl_Stage> dr = dbManager.Query<Tbl_Stage>(query, stage);

        if (dr.Count > 0)
        {
            query = " Update Tbl_Stage set Stage_Data = ?  Where   Game_Mode = 100 and Stage_Id = ?";
            dbManager.Execute(query, stagestatus, stage);
            return false;
        }
        else
        {
			// Positional insert with mode 100 written as a literal, followed by stage and status.
			query = " INSERT INTO Tbl_Stage VALUES(100, ?, ?);";
            dbManager.Execute(query, stage, stagestatus);
            return true;
        }
    }

    /// <summary>
    /// Returns the mode-100 row for the stage, or null when it is absent.
    /// </summary>
    public Tbl_Stage LoadStageCreate( int stage )
    {
		if (dbManager == null)
		{
			return null;
		}
		
		string query = " SELECT * FROM Tbl_Stage where Game_Mode = 100 and Stage_Id = ? ";
		List<Tbl_Stage> dr = dbManager.Query<Tbl_Stage>(query, stage);
		
		if (dr.Count > 0)
		{
			return dr[0];
		}
		return null;
    }


	/// <summary>
	/// Obstacle rows whose state01 equals floorId and whose use_flag is Cage1 (0). The query result
	/// is returned directly, so no match yields whatever list the manager returns, while a missing
	/// manager yields null.
	/// </summary>
	public List<Tbl_User_Item> GetInteriorDataList(int floorId)
	{
		if (dbManager == null)
		{
			return null;
		}
		
		string query = " SELECT * FROM Tbl_User_Item WHERE category_id = " + (int)CategoryType.Obstacle + " and state01 = " + floorId +  " and use_flag = " + (int)UseFlagType.Cage1 +  " order by category_id asc, item_id asc ";
		List<Tbl_User_Item> dr = dbManager.Query<Tbl_User_Item>(query);
		return dr;
	}

	/// <summary>
	/// Restricts the change to Obstacle rows with state01 = 0, which GetInteriorDataList would
	/// treat as floor 0, and applies it to every identity of the item.
	/// </summary>
	public void UpdateWallData(int itemId, UseFlagType useFlagType )
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item SET use_flag = " + (int)useFlagType  + " WHERE category_id = " + (int)CategoryType.Obstacle + " and item_id = " + itemId + " and state01 = 0;";
		dbManager.Execute(query);
	}

	/// <summary>
	/// Rewrites use_flag and moves the obstacle to floorId by setting state01, for one identity.
	/// </summary>
	public void UpdateInteriorData(int itemId, int identityId, int floorId, UseFlagType useFlagType)
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item SET use_flag = " + (int)useFlagType  + " , state01 =" + floorId +" WHERE category_id = " + (int)CategoryType.Obstacle + " and item_id = " + itemId + " and state03 = " + identityId + ";";
		dbManager.Execute(query);
	}

	/// <summary>
	/// Category is fixed to Restaurant and state03 serves as the key; the other states and use_flag
	/// are overwritten with the given values.
	/// </summary>
	public void UpdateRestaurantItem(int item_id, int useFlag, int state01,int state02, int state03, int state04,int state05, int state06,int state07,int state08,int state09,int state10,string name)
	{
		if (dbManager == null)
		{
			return;
		}
		
		string query = " Update Tbl_User_Item set use_flag = ?, state01 = ?, state02 = ?, state04 = ?, state05 = ?, state06 = ?, state07 = ?, state08 = ?, state09 = ?, state10 = ? WHERE item_id = ? and category_id = ? and state03 = ?";
		dbManager.Execute(query, useFlag, state01, state02,
		                  state04, state05, state06, state07, state08, state09, state10,
		                  item_id, (int)CategoryType.Restaurant,state03);
	}

	/// <summary>
	/// Unlike the other InsertDataItem, this takes use_flag as a raw int, writes the given name and
	/// takes state03 directly; it also returns the itemNo passed in.
	/// </summary>
	public int InsertDataItem(ORMAccess.CategoryType categoryType, int itemNo, int useFlagType, int state01,int state02, int state03, int state04,int state05, int state06,int state07,int state08,int state09,int state10,string name)
	{
		if (dbManager == null)
		{
			return -1;
		}
		
		string query = " INSERT INTO Tbl_User_Item VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
		dbManager.Execute(query, (int)categoryType,itemNo, useFlagType,name,state01,state02,state03,state04,state05,state06,state07,state08,state09,state10);
		
		return itemNo;
	}
}
