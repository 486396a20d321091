/*
 * Drives the panel shown while a piece of furniture is being moved. The panel slides and fades in
 * while StationaryMove.NowStationaryMove is set and sits at the local origin when the moved object
 * is low on screen. It dims the box and reverse buttons when they are not available and pulses a
 * floor grid. The button handlers send finish, reverse and cancel either to the moved object or to
 * ExhibitionSaleManager, depending on ExhibitionSaleManager.IsMove. ObjectDown is public static
 * and recomputed each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectBuilding : MonoBehaviour
{
	/// <summary>
	/// Viewport height, as a fraction from the bottom, at or below which the moved object counts as
	/// low.
	/// </summary>
	private const float UnderLimit = 0.4f;
	private const float DiffTime = 0.35f;
	private const float GridTime = 3.0f;
	/// <summary>
	/// Half of GridTime: the grid alpha rises for this long, then falls for this long.
	/// </summary>
	private const float GridHalfTime = 1.5f;
	
	public static bool ObjectDown = false;

	/// <summary>
	/// Offset of the fully hidden panel; the panel slides from here to its target as it fades in.
	/// </summary>
	public static Vector3 DiffPos = new Vector3(0.0f, -200.0f, 0.0f);

	[SerializeField]
	private UIPanel panel = null;
	[SerializeField]
	private Camera camera = null;
	[SerializeField]
	private UISprite boxSprite = null;
	[SerializeField]
	private BoxCollider boxSpriteCollider = null;
	[SerializeField]
	private UISprite reverceSprite = null;
	[SerializeField]
	private BoxCollider reverceSpriteCollider = null;
	[SerializeField]
	private GameObject moveParent = null;

	[SerializeField]
	private GameObject gridContent = null;
	[SerializeField]
	private SpriteRenderer[] grids = null;

	private Vector3 defaultPos;
	private float diffTimer = 0.0f;
	private float gridTimer = 0.0f;
	/// <summary>
	/// Captured once in Awake and used to choose which extension floors' grids are shown.
	/// </summary>
	private bool visitMode;

	void Awake()
	{
		visitMode = PostManager.VisitMode;
	}

	void Start()
	{
		if (panel == null) return;

		defaultPos = panel.transform.localPosition;
	}

	void Update()
	{
		if (panel == null) return;

		bool flag = (StationaryMove.NowStationaryMove != null);

		ObjectDown = false;
		Vector2 pos;

		if (flag &&
			camera != null)
		{
			pos = camera.WorldToViewportPoint(StationaryMove.NowStationaryMove.transform.position);
			ObjectDown = (pos.y <= UnderLimit);
		}

		// diffTimer climbs while something is being moved and falls otherwise, clamped to 0
		// through 0.35.
		diffTimer += (!flag ? -Time.deltaTime : Time.deltaTime);
		if (diffTimer < 0.0f) diffTimer = 0.0f;
		else if (diffTimer > DiffTime) diffTimer = DiffTime;

		// Halfway (0.175 seconds) gives a rate of 0.5: alpha 0.5, with the panel 100 units below
		// its target.
		float rate = (diffTimer / DiffTime);
		// The target is defaultPos, or the local origin when ObjectDown is set.
		panel.transform.localPosition = (!ObjectDown ? defaultPos : Vector3.zero) + DiffPos * (1.0f - rate);
		panel.alpha = rate;

		if (boxSprite != null)
		{
			if (flag && 
				StationaryMove.NowStationaryMove.furnitureManager != null &&
				StationaryMove.NowStationaryMove.furnitureManager.useItem != null)
			{
				// The box button is dimmed while a kitchen has something in production (createNo
				// above 0) or a table has an order with time remaining.
				if ((StationaryMove.NowStationaryMove.furnitureManager.buildingCategory == ORMAccessMst.BuildingCategory.kitchen &&
				     StationaryMove.NowStationaryMove.furnitureManager.buildingItem != null &&
				     StationaryMove.NowStationaryMove.furnitureManager.buildingItem.createNo > 0) ||
				    (StationaryMove.NowStationaryMove.furnitureManager.buildingCategory == ORMAccessMst.BuildingCategory.table &&
				     StationaryMove.NowStationaryMove.furnitureManager.restaurantOrder != null &&
				     StationaryMove.NowStationaryMove.furnitureManager.restaurantOrder.totalTime > 0))
				{
					boxSprite.alpha = 0.5f;
				}
				else
				{
					//店からだして、すぐに店舗家具設置するとエラーになる可能性あり
					boxSprite.alpha = (StationaryMove.NowStationaryMove.furnitureManager.useItem.use_flag != -6)
						? 1.0f
							: 0.5f;
				}
			}
			else
			{
				boxSprite.alpha = 0.5f;
			}

			if (boxSpriteCollider != null)
			{
				// Taps are accepted only when the sprite is fully opaque.
				boxSpriteCollider.enabled = (boxSprite.alpha == 1.0f);
			}
		}

		if (reverceSprite != null)
		{
			if (flag &&
				StationaryMove.NowStationaryMove.furnitureManager != null)
			{
				if (StationaryMove.NowStationaryMove.furnitureManager.mstBuilding != null)
				{
					// Reverse is enabled only for buildings whose master data has a non-zero
					// reverce value.
					reverceSprite.alpha = (StationaryMove.NowStationaryMove.furnitureManager.mstBuilding.reverce != 0)
						? 1.0f
							: 0.5f;
				}
				else
				{
					reverceSprite.alpha = 0.5f;
				}
			}
			else
			{
				reverceSprite.alpha = 0.5f;
			}

			if (reverceSpriteCollider != null)
			{
				reverceSpriteCollider.enabled = (reverceSprite.alpha == 1.0f);
			}
		}

		if (moveParent != null &&
			StationaryMove.NowStationaryMove == null)
		{
			moveParent.SetActive(false);
		}

		//グリッドの表示
		if (gridContent != null)
		{
			// The previous state is compared after SetActive to detect the grid appearing this
			// frame, so the pulse restarts from zero.
			bool activeSelf = gridContent.gameObject.activeSelf;

			gridContent.gameObject.SetActive(StationaryMove.NowStationaryMove != null);

			if (gridContent.gameObject.activeSelf)
			{
				if (activeSelf != gridContent.gameObject.activeSelf)
				{
					gridTimer = 0.0f;
				}

				// Triangle wave with a 3-second period: gridTimer 0.75 gives alpha 0.5, 1.5 gives
				// 1, 2.25 gives 0.5, and past 3 it wraps back toward 0.
				gridTimer += Time.deltaTime;

				float alpha = 1.0f;
				
				if (gridTimer > GridTime)
				{
					gridTimer -= GridTime;
				}
				
				if (gridTimer <= GridHalfTime)
				{
					alpha = gridTimer / GridHalfTime;
				}
				else
				{
					alpha = 1.0f - (gridTimer - GridHalfTime) / GridHalfTime;
				}

				if (alpha > 1.0f)
				{
					alpha = 1.0f;
				}
				else if (alpha < 0.0f)
				{
					alpha = 0.0f;
				}

				List<int> extensionFloorList = SaveData.instance.GetExtensionFloorList(visitMode);

				for (int i = 0, iMax = grids.Length; i < iMax; i ++)
				{
					if (grids[i] == null) continue;

					// Grid i is visible only when floor number i + 1 is in the extension floor
					// list; the others stay transparent.
					grids[i].color = new Color(1.0f, 1.0f, 1.0f, (extensionFloorList.IndexOf(i + 1) < 0) ? 0.0f : alpha);
				}
			}
		}
	}

	public void BuildingMoveFinish()
	{
		if (StationaryMove.NowStationaryMove == null) return;

		// While an exhibition sale item is being moved, ExhibitionSaleManager handles the action
		// instead of the moved object.
		if (!ExhibitionSaleManager.IsMove)
		{
			StationaryMove.NowStationaryMove.FinishWork();
		}
		else if (ExhibitionSaleManager.Instance != null)
		{
			ExhibitionSaleManager.Instance.FinishWork();
		}
	}
	
	public void BuildingMoveCancel()
	{
		BuindlingMoveCancelCode();
	}

	public void BuildingBox()
	{
		if (StationaryMove.NowStationaryMove == null) return;

		// Box always goes to the moved object, whatever the value of ExhibitionSaleManager.IsMove.
		StationaryMove.NowStationaryMove.BoxWork();
	}

	public void BuildingReverse()
	{
		if (StationaryMove.NowStationaryMove == null) return;

		if (!ExhibitionSaleManager.IsMove)
		{
			StationaryMove.NowStationaryMove.ReverseWork();
		}
		else if (ExhibitionSaleManager.Instance != null)
		{
			ExhibitionSaleManager.Instance.ReverseWork();
		}
	}

	/// <summary>
	/// Static, so it can be called without a SelectBuilding instance; BuildingMoveCancel delegates
	/// to it.
	/// </summary>
	public static void BuindlingMoveCancelCode()
	{
		if (StationaryMove.NowStationaryMove == null) return;

		if (!ExhibitionSaleManager.IsMove)
		{
			StationaryMove.NowStationaryMove.CancelWork();
		}
		else if (ExhibitionSaleManager.Instance != null)
		{
			ExhibitionSaleManager.Instance.CancelWork();
		}
	}
}
