/*
 * Runs a free food roulette whose prizes come from the food master data. A countdown in the save
 * data decides when a free spin is available. Open fills the board's slots from the static prize
 * list. Spin picks the prize up front, resets the countdown and saves. Update then eases the wheel
 * toward that slot, and FinishSpin grants the food and opens the result window. The prize list is
 * static, so every instance shares it and it persists across scene changes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// フードルーレット（ハムスターレストラン）
/// 時間が経つと1回無料で回せ、止まった所の食材を貰える
/// 景品の設定は起動時(MainManager)に LoadRouletteHamsterRestaurant で取っておく
/// </summary>
public class RouletteManager : MonoBehaviour
{
	/// <summary>
	/// 景品
	/// </summary>
	public class RouletteItem
	{
		/// <summary>
		/// 食材ID(Mst_Item.id)
		/// </summary>
		public int itemId;
		/// <summary>
		/// 個数
		/// </summary>
		public int itemNum;

		public RouletteItem(int itemId, int itemNum)
		{
			this.itemId = itemId;
			this.itemNum = itemNum;
		}
	}

	/// <summary>
	/// 景品の数（ルーレットのマス数）
	/// </summary>
	public const int PieceNum = 8;

	/// <summary>
	/// 次に無料で回せるまでの時間(秒)
	/// </summary>
	public const float RouletteSpan = 3f * 60f * 60f;

	/// <summary>
	/// 回転時間(秒)
	/// </summary>
	private const float SpinTime = 3f;

	/// <summary>
	/// 回転数（止まるまでに回る周数）
	/// </summary>
	private const int SpinRound = 5;

	/// <summary>
	/// 景品リスト
	/// </summary>
	public static List<RouletteItem> RouletteItemList = new List<RouletteItem>();

	/// <summary>
	/// 無料で回せる（動画ボーナスの表示に使う）
	/// </summary>
	public static bool RouletteBonusFlag
	{
		get
		{
			// No prizes or no loaded save means no free spin. Otherwise, a timer at or below zero
			// allows one.
			if (RouletteItemList.Count <= 0 || SaveData.instance == null || SaveData.instance.data == null)
			{
				return false;
			}
			return SaveData.instance.data.rouletteVideoTimer <= 0f;
		}
	}

	/// <summary>
	/// 景品の設定を取っておく（食材から順に、個数は1～3を繰り返す）
	/// </summary>
	public static void LoadRouletteHamsterRestaurant()
	{
		RouletteItemList.Clear();
		if (SaveData.instance == null)
		{
			return;
		}

		List<Mst_Item> foodList = SaveData.instance.GetMstItemList(ORMAccessMst.MstItemCategory.food);
		if (foodList == null || foodList.Count <= 0)
		{
			return;
		}

		for (int i = 0; i < PieceNum; i++)
		{
			// Foods repeat when there are fewer than eight. For example, with 3 foods the slots
			// get foods 0,1,2,0,1,2,0,1 with counts 1,2,3,1,2,3,1,2.
			Mst_Item food = foodList[i % foodList.Count];
			// A null food skips its slot, so the list can hold fewer than PieceNum prizes and
			// later prizes shift to lower indexes.
			if (food == null)
			{
				continue;
			}
			RouletteItemList.Add(new RouletteItem(food.id, i % 3 + 1));
		}
	}

	/// <summary>
	/// ルーレットウィンドウ
	/// </summary>
	[SerializeField]
	private MessageWindow rouletteWindow;

	/// <summary>
	/// 回転する盤
	/// </summary>
	[SerializeField]
	private GameObject wheel;

	/// <summary>
	/// 景品のマス（盤の上に時計回りに並ぶ）
	/// </summary>
	[SerializeField]
	private List<RouletteTarget> targetList = new List<RouletteTarget>();

	/// <summary>
	/// 回すボタン
	/// </summary>
	[SerializeField]
	private GameObject spinButton;

	/// <summary>
	/// 次に回せるまでの時間
	/// </summary>
	[SerializeField]
	private UILabel timeLabel;

	/// <summary>
	/// 獲得ウィンドウ
	/// </summary>
	[SerializeField]
	private MessageWindow getWindow;

	/// <summary>
	/// 獲得した景品の画像
	/// </summary>
	[SerializeField]
	private UISprite getSprite;

	/// <summary>
	/// 獲得した景品の個数
	/// </summary>
	[SerializeField]
	private UILabel getLabel;

	private bool spinFlag;
	private float spinTimer;
	private float startAngle;
	private float finishAngle;
	private int resultIndex;

	void Update()
	{
		if (spinFlag)
		{
			UpdateSpin();
		}

		if (spinButton != null)
		{
			spinButton.SetActive(!spinFlag && RouletteBonusFlag);
		}
		if (timeLabel != null)
		{
			// Shows the remaining countdown, truncated to whole seconds by the cast, while no free
			// spin is ready.
			timeLabel.text = RouletteBonusFlag ? string.Empty : SaveData.TimeConvertToString((int)SaveData.instance.data.rouletteVideoTimer);
		}
	}

	/// <summary>
	/// ルーレットを開く
	/// </summary>
	public void Open()
	{
		if (RouletteItemList.Count <= 0)
		{
			LoadRouletteHamsterRestaurant();
		}

		for (int i = 0, count = targetList.Count; i < count; i++)
		{
			if (targetList[i] == null)
			{
				continue;
			}
			// Slots beyond the prize count are hidden, so the board shows exactly one slot per
			// prize.
			bool exist = i < RouletteItemList.Count;
			targetList[i].gameObject.SetActive(exist);
			if (exist)
			{
				SetItemSprite(targetList[i].itemSprite, RouletteItemList[i]);
				targetList[i].itemNum.text = "x" + RouletteItemList[i].itemNum;
			}
		}

		CityTutorial.OpenPaperTutorialStatic(CityTutorial.PaperTutorialType.Roulette);

		if (rouletteWindow != null)
		{
			rouletteWindow.openFlag = true;
		}
	}

	/// <summary>
	/// 回す（無料で回せる時のみ）
	/// </summary>
	public void Spin()
	{
		if (spinFlag || !RouletteBonusFlag)
		{
			return;
		}

		// 結果は先に決めて、そのマスで止まるように回す
		resultIndex = UnityEngine.Random.Range(0, RouletteItemList.Count);
		// With 8 prizes each slot spans 45 degrees. For result 3 the wheel ends at 5*360 + 3*45 =
		// 1935 degrees: five full turns plus three slots.
		float pieceAngle = 360f / RouletteItemList.Count;
		// Continues from the wheel's current angle so the wheel does not snap back to zero when
		// the spin starts.
		startAngle = (wheel != null) ? wheel.transform.localEulerAngles.z % 360f : 0f;
		finishAngle = 360f * SpinRound + pieceAngle * resultIndex;
		spinTimer = 0f;
		spinFlag = true;

		// 次に無料で回せるまでの時間
		SaveData.instance.data.rouletteVideoTimer = RouletteSpan;
		SaveData.instance.Save();
	}

	/// <summary>
	/// 回転中
	/// </summary>
	private void UpdateSpin()
	{
		spinTimer += Time.deltaTime;
		// rate runs from 0 to 1 over SpinTime, and 1-(1-rate)^2 slows the wheel toward the end.
		// For example, at rate 0.5 the wheel has covered 75% of the turn.
		float rate = Mathf.Clamp01(spinTimer / SpinTime);
		// 最後はゆっくり止まる
		float ease = 1f - (1f - rate) * (1f - rate);
		if (wheel != null)
		{
			wheel.transform.localEulerAngles = Vector3.forward * Mathf.Lerp(startAngle, finishAngle, ease);
		}

		if (rate >= 1f)
		{
			// The flag is cleared before FinishSpin, so next frame Update shows or hides the
			// button from the timer alone.
			spinFlag = false;
			FinishSpin();
		}
	}

	/// <summary>
	/// 止まった所の景品を貰う
	/// </summary>
	private void FinishSpin()
	{
		// An index outside the current prize list grants nothing and opens no window.
		if (resultIndex < 0 || resultIndex >= RouletteItemList.Count)
		{
			return;
		}
		RouletteItem item = RouletteItemList[resultIndex];

		SaveData.instance.AddItemCity(ORMAccessMst.MstItemCategory.food, item.itemId, item.itemNum);
		CityMissionManager.AddMissionProgress(CityMissionManager.MissionType.PlayRoulette);

		if (getWindow != null)
		{
			SetItemSprite(getSprite, item);
			if (getLabel != null)
			{
				getLabel.text = "x" + item.itemNum;
			}
			getWindow.openFlag = true;
		}
	}

	/// <summary>
	/// 景品の画像
	/// </summary>
	private void SetItemSprite(UISprite sprite, RouletteItem item)
	{
		if (sprite == null)
		{
			return;
		}
		// Sprite names are "item_" plus the item id, for example item_12.
		sprite.spriteName = "item_" + item.itemId;
	}
}
