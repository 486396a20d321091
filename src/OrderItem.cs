/*
 * Runs one order slot on the order screen: a cat figure, several wish icons and a receive button.
 * Init fills the slot from a list of order rows. It takes the cat number and group id from the
 * first row and one icon from each row, then refreshes the button, the completion notice and the
 * care notice. ClickOrder marks the order as received on the first tap and hands the list to
 * orderManager. UpdateAnimation stamps completion, walks the cat out and back with
 * orderManager.Init called in between, and finishes with EndReceiveAnimation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 注文モジュール
/// </summary>
public class OrderItem : MonoBehaviour 
{
	[HideInInspector]
	public OrderManager orderManager;
	/// <summary>
	/// Item id of the first order row. The notice methods use it to reload the order group from the
	/// save data.
	/// </summary>
	public int groupId { get; private set; }
	public CatManager catManager;
	public UILabel hopeText;
	public UISprite buttonSprite;
	public UILabel buttonLabel;
	public Animator completionMark;
	public UISprite noticeSprite;
	public UISprite careSprite;
	public bool flip;
	public bool exist;

	[SerializeField]
	private UISprite[] hopeIcons;
	[SerializeField]
	private UITweener tweener;
	public List<Tbl_User_Item> orderList;
	private float timer;
	private Vector3 defaultPos;
	/// <summary>
	/// Horizontal distance in local units that the slot walks, taking MoveTime seconds each way.
	/// </summary>
	private const float MovePosX = 500f;
	private const float MoveTime = 2f;

	public void Init(List<Tbl_User_Item> orderDataList)
	{
		// A null or empty list marks the slot empty and returns before any display changes.
		exist = (orderDataList != null && orderDataList.Count > 0) ? true : false;
		if (exist == false) return;

		orderList = orderDataList;
		catManager.catNo = orderList[0].state02;
		catManager.identityNo = -1;
		catManager.ChangeAtlas(catManager.catNo, catManager.identityNo);
		catManager.ChangeMotion(CatManager.MotionType.OrderSleep);
		groupId = orderList[0].item_id;

		if (flip) catManager.SetDirection(UIBasicSprite.Flip.Horizontally);

		hopeText.text = LocalizationCustom.Get("o1", LocalizationCustom.LocalizeType.Normal);

		int i, iMax;
		// hopeIcons is indexed by row, so the array needs at least as many icons as there are
		// order rows.
		for (i = 0,iMax = orderDataList.Count; i < iMax; i++)
		{
			// Order types not listed here keep the icon's previous sprite.
			switch ((OrderManager.OrderType)orderList[i].state03)
			{
			case OrderManager.OrderType.Care:	hopeIcons[i].spriteName = "bt_detail_tab_1_" + orderList[i].state04;	break;
			case OrderManager.OrderType.Funiture:	hopeIcons[i].spriteName = "order_shop";		break;
			case OrderManager.OrderType.Puzzle:	hopeIcons[i].spriteName = "order_puzzle";	break;
			case OrderManager.OrderType.Plant:	hopeIcons[i].spriteName = "bt_detail_tab_2_2";	break;
			case OrderManager.OrderType.Cooking:	hopeIcons[i].spriteName = "bt_detail_tab_2_1";	break;
			}

			// One icon sits at the centre and two sit at x = -40 and 40. Three or more are spaced
			// evenly on a 40-unit circle starting from the bottom. For three icons the angles are
			// 180, 300 and 420 degrees, which gives about (0,-40), (-34.6,20) and (34.6,20).
			if (iMax == 1)
			{
				hopeIcons[i].transform.SetLocalPosition(Vector3.zero);
			}
			else if (iMax == 2)
			{
				hopeIcons[i].transform.SetLocalPosition(i * 2 * 40 - 40,0);
			}
			else
			{
				float angle = 180f + 360f / iMax * i;
				hopeIcons[i].transform.SetLocalPosition(Mathf.Sin(angle * Mathf.Deg2Rad) * 40,Mathf.Cos(angle * Mathf.Deg2Rad) * 40,0f);
			}
			hopeIcons[i].gameObject.SetActive(true);
		}

		int iMin = orderDataList.Count;
		// Hides the icons past the row count so a reused slot shows no leftovers.
		for (i = iMin,iMax = hopeIcons.Length; i < iMax; i++)
		{
			hopeIcons[i].gameObject.SetActive(false);
		}

		tweener.ResetToBeginning();
		tweener.PlayForward();

		UpdateButton();
		SetNoticeSprite();
		SetCareNotice();
	}

	/// <summary>
	/// 一度でも完成状態にしたら色と通知を戻す
	/// </summary>
	public void SetNoticeSprite()
	{
		if (noticeSprite != null)
		{
			// Reads the group's rows again from the save data instead of using the cached
			// orderList.
			List<Tbl_User_Item> orderList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Order,groupId);
			noticeSprite.gameObject.SetActive(AnimalOrderItem.CheckCompleteButNotSee(orderList));
		}
	}

	/// <summary>
	/// 世話する
	/// </summary>
	private void SetCareNotice()
	{
		if (careSprite != null)
		{
			List<Tbl_User_Item> orderList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Order,groupId);
			// Looks up the cat rows by the first order row's state02, the same value Init uses as
			// the cat number. orderList[0] is read, so the group needs at least one row.
			List<Tbl_User_Item> catList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat,orderList[0].state02);
			// The care icon shows only when the cat needs care and the completion notice is absent
			// or hidden. Init therefore calls SetNoticeSprite first so this check sees the current
			// notice.
			careSprite.gameObject.SetActive(
				catList != null && 
				catList.Count > 0 && 
				SaveData.instance.CheckRunCare(catList[0].item_id) &&
				(noticeSprite == null || noticeSprite.gameObject.activeSelf == false));
		}
	}

	public void UpdateButton(bool exist)
	{
		this.exist = exist;
		UpdateButton();
	}

	/// <summary>
	/// ボタンの状態を更新する
	/// </summary>
	private void UpdateButton()
	{
		buttonSprite.spriteName = (exist == false) ? "bt_1" : "bt_2";
		buttonLabel.text = (exist == false) ? LocalizationCustom.Get("735", LocalizationCustom.LocalizeType.Normal) : LocalizationCustom.Get("692", LocalizationCustom.LocalizeType.Normal);
	}

	public void ClickOrder()
	{
		// A null orderList means Init never received data, so taps are ignored.
		if (orderList != null)
		{
			// The first tap sets exist so the button switches to its received look and plays the
			// receive sound. Later taps only play the button sound.
			if (exist == false)
			{
				exist = true;
				UpdateButton();
				MainManager.instance.PlaySound(MainManager.SoundType.OrderRecieve);
			}
			else
			{
				MainManager.instance.PlaySound(MainManager.SoundType.OrderButton);
			}
			orderManager.OpenAnimalOrder(orderList, this);
		}
	}

	/// <summary>
	/// 受注時にタップした場合に注文管理を更新する
	/// </summary>
	public void StartAnimation()
	{
		orderManager.Init(this);
		orderManager.EndReceiveAnimation();
	}

	private IEnumerator UpdateAnimation()
	{
		MainManager.instance.PlaySound(MainManager.SoundType.OrderStamp1);
		completionMark.gameObject.SetActive(true);
		buttonSprite.gameObject.SetActive(false);

		catManager.iconFlag = true;
		catManager.ChangeMotion(CatManager.MotionType.Stroke);

		yield return new WaitForSeconds(1f);

		catManager.ChangeMotion(CatManager.MotionType.Walk);
		catManager.SetDirection(flip == false ? 1f : -1f);

		// Moves the slot MovePosX outward over MoveTime seconds. rate is clamped to 1 so the last
		// frame lands exactly on the end point before the loop breaks. For example, after 1 second
		// rate is 0.5 and the slot is 250 units out.
		for (;;)
		{
			float rate = timer / MoveTime;
			if (rate > 1f) rate = 1f;

			transform.localPosition = 
				Vector3.Lerp(defaultPos,defaultPos + Vector3.right * MovePosX * (flip == false ? 1f : -1f),rate);

			timer += Time.deltaTime;

			if (rate >= 1f) break;

			yield return null;
		}

		completionMark.gameObject.SetActive(false);
		buttonSprite.gameObject.SetActive(true);
		// Resetting timer and taking the current position as the new start makes the return walk
		// begin from the far point.
		timer = 0f;
		defaultPos = transform.localPosition;

		//アニメーション終了
		orderManager.Init(this);

		catManager.ChangeMotion(CatManager.MotionType.Walk);
		// Faces the other way from the outward walk and moves back the same distance.
		catManager.SetDirection(flip == false ? -1f : 1f);

		for (;;)
		{
			float rate = timer / MoveTime;
			if (rate > 1f) rate = 1f;
			
			transform.localPosition = 
				Vector3.Lerp(defaultPos,defaultPos + Vector3.left * MovePosX * (flip == false ? 1f : -1f),rate);
			
			timer += Time.deltaTime;
			
			if (rate >= 1f) break;
			
			yield return null;
		}

		catManager.iconFlag = false;
		catManager.ChangeMotion(CatManager.MotionType.None);
		orderManager.EndReceiveAnimation();
	}
}
