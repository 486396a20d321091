/*
 * Shows a reward row of a cup icon and up to two prize icons with counts, all driven by the public
 * id, category and count fields. Start caches the local positions set in the scene. Update then
 * reapplies sprite names, visibility, counts and layout every frame, and slides the prizes left
 * when no cup is shown.
 */
using UnityEngine;

public class PrizeInfo : MonoBehaviour
{
	[SerializeField] GuildManager guildManager;
	[SerializeField] UISprite cupSprite;
	[SerializeField] UILabel cupPlusLabel;
	[SerializeField] UISprite prize1Sprite;
	[SerializeField] UISprite prize2Sprite;
	[SerializeField] UILabel prize1NumLabel;
	[SerializeField] UILabel prize2NumLabel;

	public int cupId = -1;
	public BuyDiamondWindow.Category prize1Category = BuyDiamondWindow.Category.None;
	public int prize1ItemId = -1;
	public int prize1Num;
	public BuyDiamondWindow.Category prize2Category = BuyDiamondWindow.Category.None;
	public int prize2ItemId = -1;
	public int prize2Num;

	/// <summary>
	/// These are the positions as placed in the scene, captured once in Start. Update lays the
	/// sprites out relative to them.
	/// </summary>
	Vector3 cupPos, prize1Pos, prize2Pos;

	void Start()
	{
		if (cupSprite != null)
		{
			cupPos = cupSprite.transform.localPosition;
		}
		if (prize1Sprite != null)
		{
			prize1Pos = prize1Sprite.transform.localPosition;
		}
		if (prize2Sprite != null)
		{
			prize2Pos = prize2Sprite.transform.localPosition;
		}
	}

	void Update()
	{
		if (cupSprite != null)
		{
			cupSprite.spriteName = GetCupSprite();
			// A cupId outside 1 to 5 gives an empty name, which hides the cup.
			cupSprite.gameObject.SetActive(!string.IsNullOrEmpty(cupSprite.spriteName));
		}

		if (prize1Sprite != null)
		{
			if (prize1Category != BuyDiamondWindow.Category.None)
			{
				BuyDiamondWindow.SetSpriteName(prize1Sprite, prize1Category, prize1ItemId, false);
				prize1Sprite.gameObject.SetActive(!string.IsNullOrEmpty(prize1Sprite.spriteName));
			}
			else
			{
				prize1Sprite.gameObject.SetActive(false);
			}
		}

		if (prize1NumLabel != null)
		{
			// A count of zero or less leaves the label blank.
			prize1NumLabel.text = prize1Num <= 0 ? string.Empty : prize1Num.ToString();
		}

		if (prize2Sprite != null)
		{
			if (prize2Category != BuyDiamondWindow.Category.None)
			{
				BuyDiamondWindow.SetSpriteName(prize2Sprite, prize2Category, prize2ItemId, false);
				// Prize 2 shows only while prize 1 is active, so it never appears alone. Prize 1
				// is updated first, so this check sees its state for the same frame.
				prize2Sprite.gameObject.SetActive(!string.IsNullOrEmpty(prize2Sprite.spriteName) &&
					prize1Sprite != null && prize1Sprite.gameObject.activeInHierarchy);
			}
			else
			{
				prize2Sprite.gameObject.SetActive(false);
			}
		}

		if (prize2NumLabel != null)
		{
			prize2NumLabel.text = prize2Num <= 0 ? string.Empty : prize2Num.ToString();
		}

		if (cupSprite == null || string.IsNullOrEmpty(cupSprite.spriteName))
		{
			if (prize1Sprite != null)
			{
				prize1Sprite.transform.localPosition = cupPos;
			}
			if (prize2Sprite != null)
			{
				// Prize 2 moves by the same offset as prize 1. For example, with the cup at x 0,
				// prize 1 at 100 and prize 2 at 200, prize 1 goes to 0 and prize 2 to 100.
				prize2Sprite.transform.localPosition = prize2Pos + (cupPos - prize1Pos);
			}
		}
		else
		{
			if (cupSprite != null)
			{
				cupSprite.transform.localPosition = cupPos;
			}
			if (prize1Sprite != null)
			{
				prize1Sprite.transform.localPosition = prize1Pos;
			}
			if (prize2Sprite != null)
			{
				prize2Sprite.transform.localPosition = prize2Pos;
			}
		}

		if (cupPlusLabel != null)
		{
			// The plus sign shows only when at least one prize icon ended up visible.
			cupPlusLabel.gameObject.SetActive((prize1Sprite != null && prize1Sprite.gameObject.activeInHierarchy) ||
				(prize2Sprite != null && prize2Sprite.gameObject.activeInHierarchy));
		}
	}

	string GetCupSprite()
	{
		switch (cupId)
		{
			case 1: return "trophy_wood";
			case 2: return "trophy_iron";
			case 3: return "trophy_copper";
			case 4: return "trophy_silver";
			case 5: return "trophy_gold";
			default: return string.Empty;
		}
	}
}
