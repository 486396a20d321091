/*
 * Runs one request slot on the post screen. Slots unlock as the saved support count reaches the
 * thresholds in LockNumList. Init works out the lock state, shows either a lock or the count still
 * needed, and loads the slot's saved data and reward icon. Each frame Update rereads the slot
 * data; while the timer of an unlocked slot is running, it shows the remaining time and disables
 * the collider. SelectCheck highlights the slot only when it is the one passed in.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 要望スロット
/// </summary>
public class RequestItem : MonoBehaviour 
{
	private PostManager postManager;
	[SerializeField]
	private BoxCollider boxCllider;
	[SerializeField]
	private GameObject selectObject;
	[SerializeField]
	private GameObject lockObject;
	[SerializeField]
	private GameObject conditionObject;
	[SerializeField]
	private GameObject requestObject;
	[SerializeField]
	private UILabel conditionNumLabel;
	[SerializeField]
	private UISprite requestIcon;
	[SerializeField]
	private UILabel restTimeLabel;
	public int index;
	private bool selectFlag = false;
	private bool lockFlag = false;
	private Data data;
	private Mst_Item item;

	/// <summary>
	/// スロットごとの要望データ
	/// </summary>
	[System.Serializable]
	public struct Data
	{
		public int mstId;
		public int index;
		public float time;
		public bool change;

		public Data(int mstId,int index,float time)
		{
			this.mstId = mstId;
			this.index = index;
			this.time = time;
			this.change = false;
		}

		public Data Change(float minusTime)
		{
			time -= minusTime;
			if (time < 0f) time = 0f;
			change = true;
			return this;
		}
	}

	/// <summary>
	/// Support count needed to unlock each slot, by index. Init reads this list by index, so index
	/// must be 0 to 3.
	/// </summary>
	private static readonly List<int> LockNumList = new List<int>()
	{
		0,				//スロット1は常にあいているにゃ
		0,				//スロット2は常にあいているにゃ
		100,
		400,
	};
	/// <summary>
	/// Returns the highest index whose threshold is met. For example, 150 supports give 2, since
	/// 100 ≤ 150 &lt; 400. Slots 0 and 1 are both free, so the result is one less than the number
	/// of open slots.
	/// </summary>
	public static int GetSlotCount()
	{
		for (int i = LockNumList.Count - 1; i >= 0; i--)
		{
			if (LockNumList[i] <= SaveData.instance.data.supportNum)
			{
				return i;
			}
		}
		
		return 0;
	}

	/// <summary>
	/// 最初の初期化
	/// </summary>
	/// <param name="postManager">アイテム手紙画面</param>
	/// <param name="index">配列Index</param>
	/// <param name="prevLockFlag">前のスロットもロック中かどうか</param>
	public bool Init(PostManager postManager,int index,bool prevLockFlag)
	{
		this.postManager = postManager;
		this.index = index;
		
		lockFlag = (SaveData.instance.data.supportNum < LockNumList[index]);
		
		// The lock icon shows when this slot and the previous one are both locked. The condition
		// text shows only on the first locked slot. With 50 supports, slot index 2 shows 50 still
		// needed and index 3 shows the lock. The caller must pass the previous slot's return
		// value.
		if (lockObject != null)
		{
			lockObject.SetActive((prevLockFlag && lockFlag));
		}
		
		if (conditionObject != null)
		{
			conditionObject.SetActive((prevLockFlag == false && lockFlag));
		}
		
		if (conditionNumLabel != null)
		{
			// Remaining count followed by the text for key 772. For example, 400 - 250 shows 150.
			conditionNumLabel.text = (LockNumList[index] - SaveData.instance.data.supportNum) + LocalizationCustom.Get("772", LocalizationCustom.LocalizeType.Normal);
		}
		
		data = SaveData.instance.GetRequestItemData(index);
		SetItem(data.mstId);

		return lockFlag;
	}

	/// <summary>
	/// スロットの報酬アイテムの設定を設定する
	/// </summary>
	/// <param name="mstId">Mst identifier.</param>
	public void SetItem(int mstId)
	{
		item = SaveData.instance.GetMstItem(mstId);
		bool active = (item != null);
		if (active)
		{
			requestIcon.spriteName = "item_" + item.id;
		}
		requestIcon.gameObject.SetActive(active);
	}

	public int GetMstId()
	{
		return data.mstId;
	}

	public int GetSlotId()
	{
		// Slot ids are one-based, so data index 0 is slot 1.
		return data.index + 1;
	}

	public bool GetSpriteActive()
	{
		return requestIcon.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
		data = SaveData.instance.GetRequestItemData(index);
		float time = data.time;
		bool requestActive = (time > 0f && lockFlag == false);
		// Formats seconds as hours:minutes:seconds, with hours wrapping at 60. For example, 3725
		// seconds shows 01:02:05.
		if(requestActive)
			restTimeLabel.text = ((int)(time / 60.0f / 60.0f) % 60).ToString("00") + ":" + ((int)(time / 60.0f) % 60).ToString("00") + ":" + ((int)time % 60).ToString("00");

		// Only slots without a running request keep their collider enabled.
		boxCllider.enabled	= (requestActive == false);
		requestObject.SetActive(requestActive);
	}

	public void Select()
	{
		// Taps on locked slots are ignored.
		if (lockFlag) return;
		postManager.Select(this);
	}

	/// <summary>
	/// 選択された状態かチェック
	/// </summary>
	public void SelectCheck(RequestItem currentRequestItem)
	{
		selectFlag = (currentRequestItem == this);
		selectObject.SetActive(selectFlag);
	}
}
