/*
 * Adds experience, caps it, and when the level id changes fills the level-up window with the level
 * text, the limit icons that rose and their spacing, sets a shop notice and grants a diamond
 * bonus. The window opens at once or after openDelay, counted down in Update; LevelUp then opens
 * it, plays a sound and raises chancePoint to at least 5. CheckReview relies on currentLevel
 * recorded by AddExp to decide whether to open the release and review windows.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityLevelUpManager : MonoBehaviour {

	[SerializeField]
	private MessageWindow messageWindow;
	[SerializeField]
	private UILabel text; 

	[SerializeField]
	private GameObject noReleaseObject;

	[SerializeField]
	private GameObject releaseObject;

	[SerializeField]
	private GameObject buildingLimit;

	[SerializeField]
	private GameObject treeLimit;

	[SerializeField]
	private GameObject cropLimit;

	[SerializeField]
	private GameObject extensionLimit;

	[SerializeField]
	private UILabel buildingLimitNum;

	[SerializeField]
	private UILabel treeLimitNum;

	[SerializeField]
	private UILabel extensionLimitNum;

	private float openDelay = 0f;

	private int currentLevel = -1;
	private const float OffsetX = 120f;
	private const int diamondVolume = 5;
	[SerializeField]
	private MessageWindow releaseWindow;
	

	public bool GetWindowActive(){
		if (messageWindow == null) {
			return false;
		}
		return messageWindow.GetWindowActiveInHierarchy ();
	}

	public void AddExp(int exp, float openDelay = 0f)
	{
		// Read before the experience is added so the later lookup shows whether the level changed.
		Mst_User_Level nowLevel = SaveData.instance.GetLevel().currentLevel;

		SaveData.instance.data.trainingExp += exp;

		DailyMissionManager.AddMissionProgress(DailyMissionManager.MissionType.GetExp, exp);

		int expMax = 0;
		// The cap applies only when GetExpMax reports that a maximum exists.
		if(SaveData.instance.GetExpMax(ref expMax))
		{
			if(SaveData.instance.data.trainingExp > expMax)
			{
				SaveData.instance.data.trainingExp = expMax;
			}
		}
		

		Mst_User_Level newLevel = SaveData.instance.GetLevel().currentLevel;

		// A jump over several levels shows only the first and last level in the text.
		if (nowLevel != null && newLevel != null) 
		{
			if(nowLevel.id != newLevel.id)
			{
				CityTutorial.SetData(CityTutorial.Place.LevelUp, false);

				currentLevel = newLevel.id;
				
				// Shows the new total, not the increase, and 0 when it did not rise: kitchen_num
				// going from 2 to 3 shows 3.
				int kitchen = (newLevel.kitchen_num - nowLevel.kitchen_num <= 0) ? 0 : newLevel.kitchen_num;
				int table = (newLevel.table_num - nowLevel.table_num <= 0) ? 0 : newLevel.table_num;
				int extension = (newLevel.extended_lv - nowLevel.extended_lv <= 0) ? 0 : newLevel.extended_lv;;

				buildingLimit.SetActive(kitchen > 0);
				treeLimit.SetActive(table > 0);
				cropLimit.SetActive(false);
				extensionLimit.SetActive(extension > 0);

				buildingLimitNum.text = kitchen.ToString();
				treeLimitNum.text = table.ToString();
				// This label is always "1", whatever extended_lv is.
				extensionLimitNum.text = "1";

				// cropLimit was just hidden, so at most three icons count here.
				int activeCount = 0;
				if(buildingLimit.activeSelf) activeCount ++;
				if(treeLimit.activeSelf) activeCount ++;
				if(cropLimit.activeSelf) activeCount ++;
				if(extensionLimit.activeSelf) activeCount ++;

				text.text = "Lv." + nowLevel.id + " → Lv." + newLevel.id + "";



				if(activeCount > 0)
				{
					text.text += "\n"+ LocalizationCustom.Get("61",LocalizationCustom.LocalizeType.Normal);
					noReleaseObject.SetActive(false);
					releaseObject.SetActive(true);
					//設置数が複数ある場合はポジションを調整する

					Vector3 v = Vector3.zero;

					List<GameObject> list = new List<GameObject>();
					list.Add(buildingLimit);
					list.Add(treeLimit);
					list.Add(cropLimit);
					list.Add(extensionLimit);

					int n = 0;
					for(int i = 0, max = list.Count ; i < max; i++)
					{
						if(list[i] != null && list[i].activeSelf)
						{
							// Centres the active icons around x = 0, OffsetX apart: with three
							// active they sit at -120, 0 and 120.
							v.x = -60f*(activeCount-1) + n*OffsetX;
							n++;
							list[i].transform.localPosition = v;
						}
					}
				}
				else
				{
					noReleaseObject.SetActive(true);
					releaseObject.SetActive(false);
				}

				// A positive delay replaces any pending one and is counted down in Update instead
				// of opening now.
				if(openDelay > 0f)
				{
					this.openDelay = openDelay;
				}
				else
				{
					LevelUp();
				}

				// The shop notice is set when any building unlocks at the new level.
				List<Mst_Building> blist = SaveData.instance.buildingList;
				bool flag = false;
				for(int i = 0, max = blist.Count ; i < max; i++)
				{
					if(blist[i].release_lv == this.currentLevel)
					{
						flag = true;
						break;
					}
				}

				UINotice.SetNotice(UINoticeType.Shop, flag);

				SaveData.instance.data.diamondPoint += diamondVolume;
			}
		}
	}

	void Update () {
		if (this.openDelay > 0f) {
			this.openDelay -= Time.deltaTime;
			// Clamped to 0 so the outer check fails next frame and LevelUp runs once.
			if (this.openDelay <= 0f) {
					this.openDelay = 0f;
				this.LevelUp ();
			}
		}
	}

	void LevelUp()
	{
		messageWindow.openFlag = true;
		MainManager.instance.PlaySound(MainManager.SoundType.CityLevelUp);

		if (SaveData.instance.data.chancePoint < 5) {
			SaveData.instance.data.chancePoint = 5;
		}
	}

	public void CheckReview()
	{
		// The release window opens at level 3 whatever the review settings are.
		if(currentLevel == 3)
		{
			releaseWindow.openFlag = true;
		}

		if (!DiamondShop.ReviewLevel) {return;}

		bool flag = false;
		int start = DiamondShop.ReviewLevelNum;
		// The repeat interval depends on ReviewLevelNo.
		int loop = (DiamondShop.ReviewLevelNo == true) ? DiamondShop.ReviewLevelNoNext : DiamondShop.ReviewLevelNext;

		// Matches the start level and every loop levels after it: with start 5 and loop 10, levels
		// 5, 15 and 25 match.
		if(currentLevel == start)
		{
			flag = true;
		}
		else
		{
			if(currentLevel > start)
			{
				if((currentLevel - start)%loop == 0)
				{
					flag = true;
				}
			}
		}

		if(flag)
		{			
			// The English title is used unless the normal localization is Japanese.
			CageWindowManager.OpenReviewWindow(DiamondShop.ReviewLevelURL, (!LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal)) ? DiamondShop.ReviewLevelTitleEN : DiamondShop.ReviewLevelTitleJP, false);
		}
	}

	public void Close()
	{
		messageWindow.openFlag = false;
		CityTutorial.SetData(CityTutorial.Place.ResultTable, false);
	}
}
