using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージアイコンのまとまり(マップ1枚分)
/// プレハブ "Stage"+番号 から読み込まれ、アイコンにステージ番号を付ける
/// </summary>
public class StageIconPack : MonoBehaviour
{
	// マップ1枚の高さ
	private const float MapHeight = 800f;
	// アイコンの左右の振れ幅
	private const float IconWidth = 140f;

	// 読み込んだアイコンパック(スクロールで後から作る時の元)
	[System.NonSerialized]
	public StageIconPack stageIconPack;
	// 下に戻る時に作られたか
	public bool backFlag;
	// ステージアイコン
	public List<StageIcon> stageIconList = new List<StageIcon>();
	// 最初のアイコンの前までのステージ数
	public int startStageNo;
	// ステージマップ
	[System.NonSerialized]
	public StageMapManager stageMapManager;
	// アイコンの原版(一覧が空の時に並べる)
	public StageIcon stageIconBase;

	private int loopNum;
	private bool initFlag;
	// アイコンを原版から並べたか
	private bool createFlag;

	void Awake()
	{
		CreateIcons();
	}

	/// <summary>
	/// 一覧が空ならアイコンを原版から並べる
	/// </summary>
	private void CreateIcons()
	{
		if (stageIconList.Count > 0 || stageIconBase == null)
		{
			return;
		}
		int num = (WorldManager.worldMode != WorldManager.Mode.Normal) ? StageMapManager.DifficultStageNum : StageMapManager.NormalStageNum;
		for (int i = 0; i < num; i++)
		{
			StageIcon stageIcon = Instantiate(stageIconBase) as StageIcon;
			stageIcon.transform.parent = stageIconBase.transform.parent;
			stageIcon.transform.localScale = stageIconBase.transform.localScale;
			//下から上へ左右に振れながら並べる
			Vector3 pos = stageIconBase.transform.localPosition;
			pos.x = Mathf.Sin(i * 0.9f) * IconWidth;
			pos.y = (i + 0.5f) * MapHeight / num - MapHeight * 0.5f;
			stageIcon.transform.localPosition = pos;
			if (stageIcon.GetComponent<TouchMessage>() == null)
			{
				TouchMessage touchMessage = stageIcon.gameObject.AddComponent<TouchMessage>();
				if (touchMessage.sendObjects == null)
				{
					touchMessage.sendObjects = new List<TouchMessage.SendObject>();
				}
			}
			stageIcon.gameObject.SetActive(false);
			stageIconList.Add(stageIcon);
		}
		stageIconBase.gameObject.SetActive(false);
		createFlag = true;
	}

	/// <summary>
	/// アイコンにステージ番号を付けて表示する
	/// </summary>
	public void Init()
	{
		initFlag = true;
		InitIcons();
	}

	/// <summary>
	/// 何周目のマップかを設定する
	/// </summary>
	public void SetStageIndex(int loopNum)
	{
		this.loopNum = loopNum;
		if (!initFlag && stageIconPack != null && stageIconPack != this)
		{
			//後から作られた時は読み込んだパックのステージ番号を使う
			startStageNo = stageIconPack.startStageNo;
		}
		initFlag = true;
		InitIcons();
	}

	private void InitIcons()
	{
		if (stageMapManager == null)
		{
			stageMapManager = Object.FindObjectOfType<StageMapManager>();
		}
		bool normalFlag = (WorldManager.worldMode == WorldManager.Mode.Normal);
		int loopStageNum = 0;
		if (stageMapManager != null)
		{
			loopStageNum = stageMapManager.mapNum * StageMapManager.NormalStageNum;
		}
		StageMapManager.StageMap stageMap = StageMapManager.CurrentStageMap;

		for (int i = 0; i < stageIconList.Count; i++)
		{
			StageIcon stageIcon = stageIconList[i];
			if (stageIcon == null)
			{
				continue;
			}
			stageIcon.stageIndex = loopNum * loopStageNum + startStageNo + i + 1;
			if (normalFlag && createFlag)
			{
				//並べたアイコンはマップ何枚目かの高さに置く
				Vector3 pos = stageIcon.transform.localPosition;
				pos.y = (i + 0.5f) * MapHeight / stageIconList.Count - MapHeight * 0.5f + startStageNo / StageMapManager.NormalStageNum * MapHeight;
				stageIcon.transform.localPosition = pos;
			}
			stageIcon.name = stageIcon.stageIndex.ToString();
			if (stageMap != null && stageMap.imageMax > 0 && stageMap.frameMax > 0)
			{
				stageIcon.imageIndex = (stageIcon.stageIndex - 1) / stageMap.imageMax % stageMap.frameMax + 1;
			}
			stageIcon.stageSelectManager = StageMapManager.stageSelectManager;
			stageIcon.stageMapManager = stageMapManager;
			stageIcon.Init();

			if (stageMapManager == null || stageMapManager.stageIconManager == null)
			{
				continue;
			}
			if (normalFlag)
			{
				stageMapManager.stageIconManager.SetStageIcon((stageIcon.stageIndex - 1) % StageMapManager.CurrentStageMap.stageMax, stageIcon);
			}
			else
			{
				stageMapManager.stageIconManager.AddStageIcon(stageIcon);
			}
		}
	}
}
