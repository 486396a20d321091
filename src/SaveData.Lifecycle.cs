/*
 * Keeps one live SaveData component that sets up global game data once, advances the time-driven
 * game systems every frame, and saves when the app goes to the background. Awake first claims the
 * shared instance and then runs a one-time setup guarded by a static flag. Update steps each timed
 * system in a fixed order. SaveOtherData writes the time-driven state between one BeginTransaction
 * and one Commit. The class also holds a fixed table of starting obstacle placements for stages 21
 * to 24, filters the recipe master list, and returns building lists by category after translating
 * the purchase window's category enum into the building category enum.
 */
using UnityEngine;
using System.Collections.Generic;

/**
* @class SaveData
* @brief 主にゲームを保存する処理を行うクラス
*/
public partial class SaveData : MonoBehaviour
{
	/// 初期起動かどうか
	private static bool initFlag = true;

	/// 開発用機能-無限所持金,無限レシピ-が有効か
	public static bool StageFreePlay = false;

	// Obstacleの初期配置 (ObstacleData は SaveData.Types.cs: itemNo, identityNo, pos, r)

	/// <summary>
	/// Entries are not contiguous per stage: stages 21 to 24 first list ids from 0 upward, then
	/// more ids for each stage are appended after the stage 24 block (e.g. stage 21 runs 0 to 47,
	/// then 48 to 65 follow later). Code that needs one stage's placements must filter on
	/// itemNo rather than take a slice. readonly only fixes the list reference, so Add or
	/// Remove on it would still change the shared table.
	/// </summary>
	public static readonly List<ObstacleData> ObstacleDataList = new List<ObstacleData>()
	{
		new ObstacleData(21, 0, new Vector2(-237, -340), false),
		new ObstacleData(21, 1, new Vector2(-474, -20), false),
		new ObstacleData(21, 2, new Vector2(-355, -320), false),
		new ObstacleData(21, 3, new Vector2(-395, -340), false),
		new ObstacleData(21, 4, new Vector2(-829, -200), false),
		new ObstacleData(21, 5, new Vector2(-790, -220), false),
		new ObstacleData(21, 6, new Vector2(237, -500), false),
		new ObstacleData(21, 7, new Vector2(118, -520), false),
		new ObstacleData(21, 8, new Vector2(-355, -480), false),
		new ObstacleData(21, 9, new Vector2(197, -600), false),
		new ObstacleData(21, 10, new Vector2(39, -360), false),
		new ObstacleData(21, 11, new Vector2(0, -340), false),
		new ObstacleData(21, 12, new Vector2(-513, 0), false),
		new ObstacleData(21, 13, new Vector2(-553, 20), false),
		new ObstacleData(21, 14, new Vector2(-592, 40), false),
		new ObstacleData(21, 15, new Vector2(-829, -120), false),
		new ObstacleData(21, 16, new Vector2(-829, -160), false),
		new ObstacleData(21, 17, new Vector2(-750, 40), false),
		new ObstacleData(21, 18, new Vector2(553, -220), false),
		new ObstacleData(21, 19, new Vector2(434, -160), false),
		new ObstacleData(21, 20, new Vector2(434, -240), false),
		new ObstacleData(21, 21, new Vector2(553, -300), false),
		new ObstacleData(21, 22, new Vector2(-79, 180), false),
		new ObstacleData(21, 23, new Vector2(79, 20), false),
		new ObstacleData(21, 24, new Vector2(-118, 0), false),
		new ObstacleData(21, 25, new Vector2(0, -140), false),
		new ObstacleData(21, 26, new Vector2(-276, 0), false),
		new ObstacleData(21, 27, new Vector2(276, 80), false),
		new ObstacleData(21, 28, new Vector2(-79, 260), false),
		new ObstacleData(21, 29, new Vector2(-474, 300), false),
		new ObstacleData(21, 30, new Vector2(-237, 300), false),
		new ObstacleData(21, 31, new Vector2(-632, 140), false),
		new ObstacleData(21, 32, new Vector2(592, 40), false),
		new ObstacleData(21, 33, new Vector2(790, -20), false),
		new ObstacleData(21, 34, new Vector2(829, -40), false),
		new ObstacleData(21, 35, new Vector2(948, 220), false),
		new ObstacleData(21, 36, new Vector2(1185, -60), false),
		new ObstacleData(21, 37, new Vector2(1145, -80), false),
		new ObstacleData(21, 38, new Vector2(316, 220), false),
		new ObstacleData(21, 39, new Vector2(711, 340), false),
		new ObstacleData(21, 40, new Vector2(474, 300), false),
		new ObstacleData(21, 41, new Vector2(197, 320), false),
		new ObstacleData(21, 42, new Vector2(-39, 520), false),
		new ObstacleData(21, 43, new Vector2(0, 500), false),
		new ObstacleData(21, 44, new Vector2(118, 600), false),
		new ObstacleData(21, 45, new Vector2(118, 560), false),
		new ObstacleData(21, 46, new Vector2(-276, 440), false),
		new ObstacleData(21, 47, new Vector2(-316, 420), false),

		new ObstacleData(22, 0, new Vector2(197, 480), false),
		new ObstacleData(22, 1, new Vector2(118, -360), false),
		new ObstacleData(22, 2, new Vector2(-632, -140), false),
		new ObstacleData(22, 3, new Vector2(-632, -180), false),
		new ObstacleData(22, 4, new Vector2(-158, -340), false),
		new ObstacleData(22, 5, new Vector2(-237, -380), false),
		new ObstacleData(22, 6, new Vector2(-158, -380), false),
		new ObstacleData(22, 7, new Vector2(0, -540), false),
		new ObstacleData(22, 8, new Vector2(39, -600), false),
		new ObstacleData(22, 9, new Vector2(-948, 180), false),
		new ObstacleData(22, 10, new Vector2(-948, 220), false),
		new ObstacleData(22, 11, new Vector2(-948, 100), false),
		new ObstacleData(22, 12, new Vector2(-1027, 100), false),
		new ObstacleData(22, 13, new Vector2(-948, 60), false),
		new ObstacleData(22, 14, new Vector2(-1145, -40), false),
		new ObstacleData(22, 15, new Vector2(553, -60), false),
		new ObstacleData(22, 16, new Vector2(632, -100), false),
		new ObstacleData(22, 17, new Vector2(553, -100), false),
		new ObstacleData(22, 18, new Vector2(790, -260), false),
		new ObstacleData(22, 19, new Vector2(474, -460), false),
		new ObstacleData(22, 20, new Vector2(79, 180), false),
		new ObstacleData(22, 21, new Vector2(316, 20), false),
		new ObstacleData(22, 22, new Vector2(237, -20), false),
		new ObstacleData(22, 23, new Vector2(-158, -20), false),
		new ObstacleData(22, 24, new Vector2(-39, -120), false),
		new ObstacleData(22, 25, new Vector2(158, -100), false),
		new ObstacleData(22, 26, new Vector2(-237, 220), false),
		new ObstacleData(22, 27, new Vector2(-355, 240), false),
		new ObstacleData(22, 28, new Vector2(-474, 420), false),
		new ObstacleData(22, 29, new Vector2(-474, 380), false),
		new ObstacleData(22, 30, new Vector2(-750, 280), false),
		new ObstacleData(22, 31, new Vector2(1027, 20), false),
		new ObstacleData(22, 32, new Vector2(987, 80), false),
		new ObstacleData(22, 33, new Vector2(1303, 0), false),
		new ObstacleData(22, 34, new Vector2(1185, 20), false),
		new ObstacleData(22, 35, new Vector2(750, 120), false),
		new ObstacleData(22, 36, new Vector2(671, 80), false),
		new ObstacleData(22, 37, new Vector2(869, -100), false),
		new ObstacleData(22, 38, new Vector2(513, 120), false),
		new ObstacleData(22, 39, new Vector2(434, 120), false),
		new ObstacleData(22, 40, new Vector2(474, 460), false),
		new ObstacleData(22, 41, new Vector2(434, 440), false),
		new ObstacleData(22, 42, new Vector2(671, 240), false),
		new ObstacleData(22, 43, new Vector2(-158, 620), false),
		new ObstacleData(22, 44, new Vector2(-118, 600), false),
		new ObstacleData(22, 45, new Vector2(-79, 500), false),
		new ObstacleData(22, 46, new Vector2(79, 380), false),
		new ObstacleData(22, 47, new Vector2(39, 600), false),
		new ObstacleData(22, 48, new Vector2(39, 680), false),

		new ObstacleData(23, 0, new Vector2(197, -400), false),
		new ObstacleData(23, 1, new Vector2(237, -580), false),
		new ObstacleData(23, 2, new Vector2(-158, -420), false),
		new ObstacleData(23, 3, new Vector2(-592, 0), false),
		new ObstacleData(23, 4, new Vector2(-908, -120), false),
		new ObstacleData(23, 5, new Vector2(-1224, 40), false),
		new ObstacleData(23, 6, new Vector2(316, -140), false),
		new ObstacleData(23, 7, new Vector2(355, -200), false),
		new ObstacleData(23, 8, new Vector2(79, -260), false),
		new ObstacleData(23, 9, new Vector2(513, -320), false),
		new ObstacleData(23, 10, new Vector2(39, 80), false),
		new ObstacleData(23, 11, new Vector2(118, 80), false),
		new ObstacleData(23, 12, new Vector2(355, 0), false),
		new ObstacleData(23, 13, new Vector2(-355, 200), false),
		new ObstacleData(23, 14, new Vector2(-632, 260), false),
		new ObstacleData(23, 15, new Vector2(-118, 240), false),
		new ObstacleData(23, 16, new Vector2(-829, 240), false),
		new ObstacleData(23, 17, new Vector2(987, 200), false),
		new ObstacleData(23, 18, new Vector2(1303, -40), false),
		new ObstacleData(23, 19, new Vector2(1066, -40), false),
		new ObstacleData(23, 20, new Vector2(790, -60), false),
		new ObstacleData(23, 21, new Vector2(948, -220), false),
		new ObstacleData(23, 22, new Vector2(434, 280), false),
		new ObstacleData(23, 23, new Vector2(829, 280), false),
		new ObstacleData(23, 24, new Vector2(237, 220), false),
		new ObstacleData(23, 25, new Vector2(-79, 380), false),
		new ObstacleData(23, 26, new Vector2(0, 700), false),
		new ObstacleData(23, 27, new Vector2(39, 480), false),
		new ObstacleData(23, 28, new Vector2(-316, 500), false),
		new ObstacleData(23, 29, new Vector2(237, 420), false),
		new ObstacleData(23, 30, new Vector2(632, 380), false),
		new ObstacleData(23, 31, new Vector2(632, 340), false),
		new ObstacleData(23, 32, new Vector2(158, -260), false),
		new ObstacleData(23, 33, new Vector2(790, -220), false),
		new ObstacleData(23, 34, new Vector2(-474, 100), false),
		new ObstacleData(23, 35, new Vector2(-355, 320), false),
		new ObstacleData(23, 36, new Vector2(1106, 140), false),
		new ObstacleData(23, 37, new Vector2(276, 320), false),
		new ObstacleData(23, 38, new Vector2(-118, 400), false),
		new ObstacleData(23, 39, new Vector2(316, 500), false),
		new ObstacleData(23, 40, new Vector2(118, 360), false),
		new ObstacleData(23, 41, new Vector2(316, 540), false),
		new ObstacleData(23, 42, new Vector2(-118, 640), false),
		new ObstacleData(23, 43, new Vector2(1145, 120), false),
		new ObstacleData(23, 44, new Vector2(908, 40), false),
		new ObstacleData(23, 45, new Vector2(987, -80), false),
		new ObstacleData(23, 46, new Vector2(1145, -120), false),

		new ObstacleData(24, 0, new Vector2(474, 100), false),
		new ObstacleData(24, 1, new Vector2(474, 420), false),
		new ObstacleData(24, 2, new Vector2(434, 200), false),
		new ObstacleData(24, 3, new Vector2(276, 480), false),
		new ObstacleData(24, 4, new Vector2(158, 420), false),
		new ObstacleData(24, 5, new Vector2(-237, 500), false),
		new ObstacleData(24, 6, new Vector2(0, 660), false),
		new ObstacleData(24, 7, new Vector2(-197, 360), false),
		new ObstacleData(24, 8, new Vector2(-118, 360), false),
		new ObstacleData(24, 9, new Vector2(118, 320), false),
		new ObstacleData(24, 10, new Vector2(434, -480), false),
		new ObstacleData(24, 11, new Vector2(-276, -560), false),
		new ObstacleData(24, 12, new Vector2(-1224, 80), false),
		new ObstacleData(24, 13, new Vector2(-948, 20), false),
		new ObstacleData(24, 14, new Vector2(39, 160), false),
		new ObstacleData(24, 15, new Vector2(79, 100), false),
		new ObstacleData(24, 16, new Vector2(-158, 60), false),
		new ObstacleData(24, 17, new Vector2(-39, -160), false),
		new ObstacleData(24, 18, new Vector2(-276, -200), false),
		new ObstacleData(24, 19, new Vector2(-158, -260), false),
		new ObstacleData(24, 20, new Vector2(-750, 80), false),
		new ObstacleData(24, 21, new Vector2(434, -400), false),
		new ObstacleData(24, 22, new Vector2(316, -300), false),
		new ObstacleData(24, 23, new Vector2(-671, 280), false),
		new ObstacleData(24, 24, new Vector2(671, 160), false),
		new ObstacleData(24, 25, new Vector2(158, -460), false),
		new ObstacleData(24, 26, new Vector2(-434, -480), false),
		new ObstacleData(24, 27, new Vector2(0, -460), false),
		new ObstacleData(24, 28, new Vector2(-1303, 40), false),
		new ObstacleData(24, 29, new Vector2(-1027, -100), false),
		new ObstacleData(24, 30, new Vector2(118, -200), false),
		new ObstacleData(24, 31, new Vector2(197, -320), false),
		new ObstacleData(24, 32, new Vector2(829, -240), false),
		new ObstacleData(24, 33, new Vector2(-118, 160), false),
		new ObstacleData(24, 34, new Vector2(-39, 240), false),
		new ObstacleData(24, 35, new Vector2(-395, 100), false),
		new ObstacleData(24, 36, new Vector2(-592, 200), false),
		new ObstacleData(24, 37, new Vector2(-553, 180), false),
		new ObstacleData(24, 38, new Vector2(869, 60), false),
		new ObstacleData(24, 39, new Vector2(1066, 160), false),
		new ObstacleData(24, 40, new Vector2(908, -80), false),
		new ObstacleData(24, 41, new Vector2(197, 280), false),
		new ObstacleData(24, 42, new Vector2(750, 80), false),
		new ObstacleData(24, 43, new Vector2(869, -180), false),
		new ObstacleData(24, 44, new Vector2(908, 200), false),
		new ObstacleData(24, 45, new Vector2(671, -40), false),
		new ObstacleData(21, 48, new Vector2(1580, 380), false),
		new ObstacleData(21, 49, new Vector2(1619, 360), false),
		new ObstacleData(21, 50, new Vector2(1738, 220), false),
		new ObstacleData(21, 51, new Vector2(1698, 200), false),
		new ObstacleData(21, 52, new Vector2(1303, 200), false),
		new ObstacleData(21, 53, new Vector2(1224, 240), false),
		new ObstacleData(21, 54, new Vector2(987, 480), false),
		new ObstacleData(21, 55, new Vector2(987, 520), false),
		new ObstacleData(21, 56, new Vector2(1185, 540), false),
		new ObstacleData(21, 57, new Vector2(948, 660), false),
		new ObstacleData(21, 58, new Vector2(790, 380), false),
		new ObstacleData(21, 59, new Vector2(1066, 400), false),
		new ObstacleData(21, 60, new Vector2(513, 600), false),
		new ObstacleData(21, 61, new Vector2(592, 800), false),
		new ObstacleData(21, 62, new Vector2(750, 760), false),
		new ObstacleData(21, 63, new Vector2(316, 700), false),
		new ObstacleData(21, 64, new Vector2(158, 700), false),
		new ObstacleData(21, 65, new Vector2(513, 760), false),
		new ObstacleData(22, 49, new Vector2(1619, 160), false),
		new ObstacleData(22, 50, new Vector2(1461, 40), false),
		new ObstacleData(22, 51, new Vector2(1501, 60), false),
		new ObstacleData(22, 52, new Vector2(1185, 260), false),
		new ObstacleData(22, 53, new Vector2(1422, 460), false),
		new ObstacleData(22, 54, new Vector2(1303, 120), false),
		new ObstacleData(22, 55, new Vector2(1659, 220), false),
		new ObstacleData(22, 56, new Vector2(750, 600), false),
		new ObstacleData(22, 57, new Vector2(671, 560), false),
		new ObstacleData(22, 58, new Vector2(592, 520), false),
		new ObstacleData(22, 59, new Vector2(869, 340), false),
		new ObstacleData(22, 60, new Vector2(1066, 640), false),
		new ObstacleData(22, 61, new Vector2(1106, 620), false),
		new ObstacleData(22, 62, new Vector2(1185, 500), false),
		new ObstacleData(22, 63, new Vector2(434, 920), false),
		new ObstacleData(22, 64, new Vector2(513, 920), false),
		new ObstacleData(22, 65, new Vector2(474, 540), false),
		new ObstacleData(22, 66, new Vector2(395, 860), false),
		new ObstacleData(22, 67, new Vector2(316, 820), false),
		new ObstacleData(22, 68, new Vector2(158, 660), false),
		new ObstacleData(22, 69, new Vector2(39, 720), false),
		new ObstacleData(23, 47, new Vector2(1461, 440), false),
		new ObstacleData(23, 48, new Vector2(1264, 380), true),
		new ObstacleData(23, 49, new Vector2(1224, 360), true),
		new ObstacleData(23, 50, new Vector2(1659, 340), true),
		new ObstacleData(23, 51, new Vector2(1540, 240), false),
		new ObstacleData(23, 52, new Vector2(1698, 160), true),
		new ObstacleData(23, 53, new Vector2(1856, 240), false),
		new ObstacleData(23, 54, new Vector2(1777, 280), false),
		new ObstacleData(23, 55, new Vector2(908, 680), false),
		new ObstacleData(23, 56, new Vector2(869, 500), true),
		new ObstacleData(23, 57, new Vector2(908, 320), true),
		new ObstacleData(23, 58, new Vector2(1027, 500), false),
		new ObstacleData(23, 59, new Vector2(632, 460), false),
		new ObstacleData(23, 60, new Vector2(1264, 500), false),
		new ObstacleData(23, 61, new Vector2(1185, 460), false),
		new ObstacleData(23, 62, new Vector2(1027, 660), true),
		new ObstacleData(23, 63, new Vector2(711, 580), false),
		new ObstacleData(23, 64, new Vector2(1066, 360), false),
		new ObstacleData(23, 65, new Vector2(632, 860), false),
		new ObstacleData(23, 66, new Vector2(474, 740), false),
		new ObstacleData(23, 67, new Vector2(158, 780), false),
		new ObstacleData(23, 68, new Vector2(355, 680), false),
		new ObstacleData(23, 69, new Vector2(513, 560), true),
		new ObstacleData(23, 70, new Vector2(474, 900), true),
		new ObstacleData(23, 71, new Vector2(197, 640), true),
		new ObstacleData(23, 72, new Vector2(711, 700), true),
		new ObstacleData(23, 73, new Vector2(869, 740), false),
		new ObstacleData(23, 74, new Vector2(553, 660), false),
		new ObstacleData(23, 75, new Vector2(1422, 420), false),
		new ObstacleData(23, 76, new Vector2(1619, 120), false),
		new ObstacleData(24, 46, new Vector2(1382, 240), false),
		new ObstacleData(24, 47, new Vector2(1145, 240), false),
		new ObstacleData(24, 48, new Vector2(1659, 140), false),
		new ObstacleData(24, 49, new Vector2(1619, 320), false),
		new ObstacleData(24, 50, new Vector2(1185, 340), false),
		new ObstacleData(24, 51, new Vector2(1422, 20), true),
		new ObstacleData(24, 52, new Vector2(1106, 220), false),
		new ObstacleData(24, 53, new Vector2(829, 480), false),
		new ObstacleData(24, 54, new Vector2(750, 560), true),
		new ObstacleData(24, 55, new Vector2(592, 440), true),
		new ObstacleData(24, 56, new Vector2(1106, 580), false),
		new ObstacleData(24, 57, new Vector2(1145, 440), true),
		new ObstacleData(24, 58, new Vector2(790, 620), false),
		new ObstacleData(24, 59, new Vector2(1343, 460), false),
		new ObstacleData(24, 60, new Vector2(671, 680), false),
		new ObstacleData(24, 61, new Vector2(355, 800), true),
		new ObstacleData(24, 62, new Vector2(395, 820), false),
		new ObstacleData(24, 63, new Vector2(316, 860), true),
		new ObstacleData(24, 64, new Vector2(316, 620), false),
		new ObstacleData(24, 65, new Vector2(671, 840), false),
		new ObstacleData(24, 66, new Vector2(474, 700), false),
	};

	//レストランでのメニュー開始時と終了時のダイアログの選択肢IDリスト
	//はいのリスト
	public static readonly string dialogOkIdListKey = "dialog_ok_id_list_Key";
	//いいえのリスト
	public static readonly string dialogNoIdListKey = "dialog_no_id_list_Key";

    /** 
    * @brief  初期値
    */
	void Awake()
	{
		// Runs before the one-time setup so that instance and the cat data loaded in AwakeInstance
		// already exist when InitGlobal, InitData and GetDefaultItems run.
		AwakeInstance();

		// initFlag is static, so it keeps its value across scene loads and new SaveData components
		// in the same process; only the first Awake ever runs the setup, and any later Awake,
		// including one on a duplicate, skips it.
		if (initFlag) {
			// The three setup steps run in this order, global state first, then data, then default
			// items.
			InitGlobal ();
			InitData();
			GetDefaultItems ();
			// Cleared only after all three steps return; if one of them throws, this line is not
			// reached and the next Awake runs the whole setup again.
			initFlag = false;
		}
	}

    /** 
    * @brief  毎フレーム時に呼び出される
    */
    void Update()
    {
        // Each frame advances the timed systems in this fixed order, buildings first and baby care
        // last.
        UpdateBuildingItem();
        UpdateRestaurantOrder();
        UpdateStrokeCoolTimeCat();
        UpdateSaleRestTime();
        UpdateRequestItemData();
        UpdateFortuneTelling();
        // Only the emergency order countdown receives the frame's elapsed time explicitly;
        // Time.deltaTime is in seconds, so at 60 frames per second each call passes about 0.0167.
        MinusEmergencyOrder(Time.deltaTime);
        UpdateBabyCare();
    }

    /** 
    * @brief   アプリが Active になったか、バックグラウンドになったかを取得する
    * @param[in] pause true:バックグラウンドになったとき.  false:Active になったとき
    */
    void OnApplicationPause(bool pause)
    {
        // Unity passes true when the app moves to the background and false when it becomes active
        // again; Save runs only on the true case, and OnApplicationQuit below does nothing, so
        // this is where a full save is triggered.
        if(pause == true)
        {
            // On mobile a backgrounded app can be closed without further callbacks, so saving on
            // pause is what keeps progress across such a close.
            Save();
        }
    }

    /** 
    * @brief 時間で更新されていくものの情報を保持する処理を行います
    */
    public void SaveOtherData()
    {
        //データの整合性をとるためにトランザクション開始
        oRMAccess.dbManager.BeginTransaction ();
    	
    	//データの保存
        SaveBuildingItem();
        // Runs inside the transaction opened above, after the building items have been written.
        SaveRestaurantOrder();

        // Writes the sale rest times of every entry in one call, still within the same
        // transaction.
        SaveSaleRestTimeAll();
		// Last write before Commit; SaveBuildingItem, SaveRestaurantOrder, SaveSaleRestTimeAll and
		// SaveRequestItemData are committed together by the single Commit that follows.
		SaveRequestItemData ();

		//変更を通知
		oRMAccess.dbManager.Commit ();
    }

    /** 
    * @brief ゲームが終了するときよばれる
    */
	void OnApplicationQuit() {
	}

    /** 
    * @brief  Instance の生成
    */
    private void AwakeInstance()
    {
        // The first SaveData to wake becomes instance; any later one removes only its own
        // component with Destroy(this), leaving its GameObject alive, and Unity carries out that
        // removal at the end of the frame rather than immediately.
        if( instance == null ) {
            instance = this;
			// Cats are loaded only by the component that won the instance slot, and before Awake's
			// one-time setup runs.
			LoadCat ();
        } else {
            Destroy( this );
        }
    }

    /** 
    * @brief  指定したレシピを取得する
    * @param id 指定するレシピのid
    * @return レシピ
    */
    public Mst_Recipe GetRecipeFromId( int id )
    { 
        // Linear scan in list order that returns the first recipe whose id matches; e.g. for ids
        // [3, 7, 7] a request for 7 returns the element at index 1. An id not in the list gives
        // null, which callers must check.
        for(int i=0;i<mstRecipeList.Count;i++){
            if( mstRecipeList[i].id == id ) return mstRecipeList[i];
        }
        return null;
    }

    /** 
    * @brief  itemに対応したレシピを取得する
    * @param itemId 指定するレシピの itemId
    * @return レシピ
    */
    public Mst_Recipe GetRecipeFromItemId(int itemId)
    {
        // Same scan keyed on item_id; if several recipes share an item_id, only the first in
        // mstRecipeList order is ever returned, and no match gives null.
        for (int i = 0; i < mstRecipeList.Count; i++)
        {
            if (mstRecipeList[i].item_id == itemId) return mstRecipeList[i];
        }
        return null;
    }

    /** 
    * @brief  指定したカテゴリのレシピをリストで取得する
    * @param category 指定するカテゴリ
    * @return レシピのリスト
    */
    public List<Mst_Recipe> GetRecipeFromCategory(int category)
    {
        // A new list is built on every call, so callers can add to or remove from it without
        // touching mstRecipeList; the recipe objects inside are the same ones the master list
        // holds.
        var list = new List<Mst_Recipe>();

        for (int i = 0; i < mstRecipeList.Count; i++)
        {
            // Matches keep their master-list order; a category with no recipes yields an empty
            // list, never null.
            if (mstRecipeList[i].category == category)
            {
                list.Add(mstRecipeList[i]);
            }
        }

        return list;
    }


    /** 
    * @brief  指定したCookingカテゴリのレシピをリストで取得する
    * @param category 指定するカテゴリ
    * @return レシピのリスト
    */
    public List<Mst_Recipe> GetRecipeFromCookingCategory(int category)
    {
        // Same filtering as GetRecipeFromCategory but on CookingCategory, a separate field, so a
        // recipe's results here and there can differ.
        var list = new List<Mst_Recipe>();

        for (int i = 0; i < mstRecipeList.Count; i++)
        {
            // Order follows mstRecipeList; no match returns an empty list.
            if (mstRecipeList[i].CookingCategory == category)
            {
                list.Add(mstRecipeList[i]);
            }
        }

        return list;
    }


	/**
	* @brief 指定したカテゴリをもつ建物リストを取得する
	* @param category 指定するカテゴリ
	*/
	public List<Mst_Building> GetBuildingList(BuyDiamondWindow.Category category)
	{
		// Two steps: translate the window category, then reuse the BuildingCategory overload; a
		// window category with no mapping becomes max and so ends with an empty list.
		var buildingCategory = ChangeCategoryToBuildingCategory(category);
        return GetBuildingList(buildingCategory);
	}

    /**
	* @brief 指定したカテゴリをもつ建物リストを取得する
	* @param buildingCategory 指定するカテゴリ
	*/
    public List<Mst_Building> GetBuildingList(ORMAccessMst.BuildingCategory buildingCategory)
    {
        // Returns the stored lists themselves, not copies, so a caller that changes the returned
        // list changes what every later caller sees.
        switch (buildingCategory)
        {
            case ORMAccessMst.BuildingCategory.kitchen:
                return kitchenList;
            case ORMAccessMst.BuildingCategory.table:
                return tableList;
            case ORMAccessMst.BuildingCategory.decoration:
                return decorationList;
            case ORMAccessMst.BuildingCategory.obstacle:
                return obstacleList;
        }
        // Reached for max or any other unmatched value; a fresh empty list is returned so callers
        // can iterate without a null check.
        return new List<Mst_Building>();
    }

	/**
	* @brief BuyDiamondWindow.CategoryからBuildingCategoryへ変換
	*/
	public ORMAccessMst.BuildingCategory ChangeCategoryToBuildingCategory(BuyDiamondWindow.Category category)
	{
		// Maps the four window categories one to one onto the building categories of the same
		// name.
		switch(category)
		{
		case BuyDiamondWindow.Category.Kitchen:
			return ORMAccessMst.BuildingCategory.kitchen;
		case BuyDiamondWindow.Category.Table:
			return ORMAccessMst.BuildingCategory.table;
		case BuyDiamondWindow.Category.Decoration:
			return ORMAccessMst.BuildingCategory.decoration;
		case BuyDiamondWindow.Category.Obstacle:
			return ORMAccessMst.BuildingCategory.obstacle;
		}
		// max acts as the no-match result; e.g. an unmapped window category returns max here, and
		// GetBuildingList then falls through its switch and returns an empty list.
		return ORMAccessMst.BuildingCategory.max;
	}
}
