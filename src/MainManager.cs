using System;
using System.Collections;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using TapjoyUnity;
using Cross;
using Cross.Android;
using Cross.Android.Ad;
using ObveZa.MonoBehaviour.WWW;
using UnityEngine;
using JALNEDOR.Purchase;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using JsonManager = ObveZa.MonoBehaviour.WWW.Json.JsonManager;
using JsonOperation = ObveZa.MonoBehaviour.WWW.Json.JsonOperation;

public class MainManager : MonoBehaviour,IPurchaseListener
{
	/// <summary>
	/// デバッグフラグ.
	/// </summary>
	[SerializeField]
	private bool isDebug = false;

	/// <summary>
	/// このクラスのインスタンス.
	/// </summary>
	/// <value>The instance.</value>
	public static MainManager instance { get; private set; }
	/// <summary>
	/// デバッグフラグ.
	/// </summary>
	/// <value><c>true</c> if is debug; otherwise, <c>false</c>.</value>
	public static bool IsDebug{ get; private set; }
	/// <summary>
	/// BGM.
	/// </summary>
	public AudioSource bgm;

	/// <summary>
	/// すべてのBGMリスト.
	/// </summary>
	public List<AudioSource> bgmList = new List<AudioSource> ();

	/// <summary>
	/// すべてのSEリスト.
	/// </summary>
	public List<AudioSource> soundList = new List<AudioSource> ();

	/// <summary>
	/// すべてのBGM音量の保存キー.
	/// </summary>
	private string AllBGMVolumeSaveKey = "AllBGMVolumeSaveKey";

	/// <summary>
	/// すべてのSE音量の保存キー.
	/// </summary>
	string AllSEVolumeSaveKey = "AllSEVolumeSaveKey";

	public CatAtlasList catAtlasList;

	/// <summary>
	/// TapJoy経由メッセージ.
	/// </summary>
	public GameObject tapJoyMessageObject;

	/// <summary>
	/// TapJoy経由メッセージ表示.
	/// </summary>
	public MessageWindow tapJoyMessageWindow;

	/// <summary>
	/// TapJoy経由メッセージタイトル.
	/// </summary>
	public UILabel tapJoyMessageWindowTitle;

	/// <summary>
	/// 新規ユーザーフラグ(初回起動時表示しない)
	/// </summary>
	public static bool FirstUserFlag = false;

	/// <summary>
	/// BGM初期化できたかどうか.
	/// </summary>
	private bool _initBGM;

	/// <summary>
	/// ゲーム終了したかどうかのフラグ.
	/// </summary>
	private bool appEnd = false;

	/// <summary>
	/// チャンスポイントの初期化.
	/// </summary>
	private bool initChancePoint = false;

	/// <summary>
	/// 各所に広告を表示するかの制御用.
	/// </summary>
	[Serializable]
	public class AdList
	{
		public enum AdName { NO_LIFE = 1 }

		public Ad[] adList;

		[Serializable]
		public class Ad
		{
			public int id;
			public int appearanceId;
			public int percentage;
			public int state01;
			public int state02;
			public int state03;
			public int state04;
			public int state05;
			public int state06;
			public string string01;
			public string string02;
		}
	}

	[Serializable]
	public class UserStatus
	{
		public int user_id;
		public string deviceId;
		public string user_name;
		public string user_state01;
		public string user_state02;
		public string user_state03;
		public string user_state04;
		public string user_state05;
		public int user_state09;
		public string resistered_id;
		public int delete_flg;
		public int isFirst;
		public int isSpAd;
		public bool status;
		public bool eof;
	}

	public class UserStatusItems
	{
		public string userAchieve;
		public string userItems;
		public string userEvent;
		public string userDifficult;
		public string userComment;
		public string extensionFloor;
		public bool status;
		public CatState[] userCats;
		public string[] c1Array;
		public int[] c2Array;
		public int[] c3Array;

		public string kitchen;
		public string table;
		public string obstacle;
		public string obstacle2;
		public string decoration;
		public string goods;
		public string post;
		public string shop;
		public string order;
		public string sale;
		public string restaurant;
		public CityItem cityItem;
		public CityCollection cityCollection;
		public bool eof;

		public class CatState
		{
			public string name;
			public int st01;
			public int st02;
			public int st03;
			public int st04;
			public int st05;
			public int st06;
			public int st07;
			public int st08;
			public int no;
			public int useFlag;
		}

		public class CityItem
		{
			public string cityExpand;
			public string cityFood;
			public string cityRecipe;
			public string cityMenu;
			public string cityCookExp;
			public string cityDecorationSeed;
			public string cityMission;
		}

		public class CityCollection
		{
			public string collectionFood;
			public string collectionFoodRank;
			public string collectionRestaurantRank;
			public string collectionLoveRank;
			public string collectionCookingRank;
		}
	}

	public enum CatStatusType
	{
		Name,
		Stroke,
		Eat,
		Max
	}

	public bool catFlag = true;

	private bool save = false;
	private bool overwrite = false;

	public AdList adList;

	[HideInInspector]
	public string backButtonNeutralUrl;

	[Serializable]
	public class IncentiveFlag
	{
		public Attribute[] incentive_list;

		[Serializable]
		public class Attribute
		{
			/// <summary>
			/// インセンティブリストのID.
			/// </summary>
			public int id;
			/// <summary>
			/// アクティブフラグ（0:無効, 1:有効）.
			/// </summary>
			public int activeFlg;
			/// <summary>
			/// 有効期間（開始）apiが有効化する日時.
			/// </summary>
			/// <remarks>常に有効=empty.</remarks>
			public string startDatetime;
			/// <summary>
			/// 有効期間（終了）apiが有効化する日時.
			/// </summary>
			/// <remarks>常に有効=empty.</remarks>
			public string endDatetime;
			/// <summary>
			/// 表示タイプ（1:ステージ開始時, 2:ステージクリア時, 3:タイトル画面）.
			/// </summary>
			public int dispType;
			/// <summary>
			/// 表示頻度制御（制御なし=-1, ユニーク数=0, intervalVolume回に一回表示=2）.
			/// </summary>
			public int intervalType;
			/// <summary>
			/// 表示間隔（intervalTypeが2の時のみ使用）.
			/// </summary>
			public int intervalVolume;
			/// <summary>
			/// データ状態フラグ（状態フラグによって画像も文章も変わる）（1:テーブル参照のみ）.
			/// </summary>
			public int stateCode;
			/// <summary>
			/// タップ可能範囲指定（1:「OK」のみ, 2:「NG」のみ, ...3:両方押せる）.
			/// </summary>
			public int textCode;
			/// <summary>
			/// ユーザーごと1回のみ表示するか否か（1:制御なし, 2:1回のみ）.
			/// </summary>
			public int isOneTimeOnly;
			/// <summary>
			/// 報酬の種類（1:コンティニュー回数, 2:道具アイテム, ...3: チャンス）.
			/// </summary>
			public int incentiveType;
			/// <summary>
			/// 報酬数量（報酬の数）.
			/// </summary>
			public int incentiveVolume;
			/// <summary>
			/// タイトル.
			/// </summary>
			public string title;
			/// <summary>
			/// メッセージ.
			/// </summary>
			public string message;
			/// <summary>
			/// OKテキスト.
			/// </summary>
			public string textOk;
			/// <summary>
			/// NGテキスト.
			/// </summary>
			public string textNg;
			/// <summary>
			/// 扱う画像名.
			/// </summary>
			public string imageName;
			/// <summary>
			/// URL.
			/// </summary>
			public string url;
		}
	}

	[Serializable]
	public class AdReferrerType
	{
		public ReferrerTypeList[] referrerTypeList;

		[Serializable]
		public class ReferrerTypeList
		{
			/// <summary>
			/// 広告を出す広告流入経路.
			/// </summary>
			public int referrerType;
		}
	}

	/// <summary>
	/// 報酬状態フラグ数配列用データ（この配列を増やした場合、サーバーから送信する状態フラグの数を上げる必要がある）
	/// </summary>
	public enum IncentiveParamsType
	{
		TitleRate,
		StageStartRate,
		StageResultRate,
		TitleVerCheck,
		TitleNews,
		TrainingLevelUp,
		Max
	}

	/// <summary>
	/// 報酬のメッセージ表示済みフラグ.
	/// </summary>
	/// <remarks>order_list（アテンションリストのメッセージ表示リスト）</remarks>
	private bool[] incentiveMessageEndFlags = new bool[6];

	/// <summary>
	/// インセンティブフラグ情報.
	/// </summary>
	private IncentiveFlag incentiveFlag;

	/// <summary>
	/// インセンティブ表示タイプ.
	/// </summary>
	private int incentiveDispType;

	/// <summary>
	/// ダイアログ生成用タイマー.
	/// </summary>
	private float dialogOpenTimer;

	/// <summary>
	/// アテンションを開くattributeのindex.
	/// </summary>
	private int attributeIndex;

	/// <summary>
	/// まだ遊べます通知までの時間（ミリ秒）.
	/// </summary>
	private const long PlayNowTime = 259200000L;

	/// <summary>
	/// 戻ってこないともったいない通知までの時間（ミリ秒）.
	/// </summary>
	private const long MorePlayNowTime = 604800000L;

	/// <summary>
	/// 収穫通知を出す最小の残り時間（秒）.
	/// </summary>
	private const float RestTimeMin = 300f;

	/// <summary>
	/// 通知した内容.
	/// </summary>
	private readonly Cross.Android.Notification.Parameter[] Parameters = new []
	{
		// チャンスが貯まる
		new Cross.Android.Notification.Parameter(0, "620","39","620", 0),
		// まだ遊べます！
		new Cross.Android.Notification.Parameter(1, "621","39","621", PlayNowTime),
		// 戻ってこないともったいない
		new Cross.Android.Notification.Parameter(2, "622","39","622", MorePlayNowTime),

		#region HarvestNotification
		new Cross.Android.Notification.Parameter(3, "749","39","749", 0),
		new Cross.Android.Notification.Parameter(3, "750","39","750", 0),
		new Cross.Android.Notification.Parameter(3, "751","39","751", 0),
		new Cross.Android.Notification.Parameter(3, "887","39","887", 0),
		#endregion

		// キッズライブ
		new Cross.Android.Notification.Parameter(4, "948","39","948", 0)
	};

	/// <summary>
	/// 情報ダイアログ.
	/// </summary>
	public MessageWindow informationDialog;

	/// <summary>
	/// 情報ダイアログのタイトル.
	/// </summary>
	public UILabel informationDialogTitle;

	/// <summary>
	/// ポジティブ.
	/// </summary>
	public TouchMessage positiveMessage;

	/// <summary>
	/// ポジティブ（バージョンチェック用）.
	/// </summary>
	public TouchMessage positiveMessageVerCheck;

	/// <summary>
	/// 情報ダイアログの決定ボタンオブジェクト.
	/// </summary>
	public GameObject informationDialogPositiveObject;

	/// <summary>
	/// 情報ダイアログのやめるボタンオブジェクト.
	/// </summary>
	public GameObject informationDialogNegativeObject;

	/// <summary>
	/// 情報ダイアログの決定ボタン側ラベル.
	/// </summary>
	public UILabel informationDialogPositiveLabel;

	/// <summary>
	/// 情報ダイアログのキャンセルボタン側ラベル.
	/// </summary>
	public UILabel informationDialogNegativeLabel;

	/// <summary>
	/// 今後表示しないオブジェクト.
	/// </summary>
	public GameObject informationDialogCloseObject;

	/// <summary>
	/// ポジションのバックアップ.
	/// </summary>
	public Vector3 positivePos;

	/// <summary>
	/// ポジションのバックアップ.
	/// </summary>
	public Vector3 negativePos;

	/// <summary>
	/// チェックオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject informationCheckObject;

	/// <summary>
	/// チェックスプライト.
	/// </summary>
	[SerializeField]
	private UISprite informationCheckSprite;

	/// <summary>
	/// チェックラベル.
	/// </summary>
	[SerializeField]
	private UILabel informationCheckLabel;

	/// <summary>
	/// 背景スプライト.
	/// </summary>
	[SerializeField]
	private UISprite informationBackground;

	/// <summary>
	/// 枠スプライト.
	/// </summary>
	[SerializeField]
	private UISprite informationFrame;

	/// <summary>
	/// 通常時の高さサイズ.
	/// </summary>
	private int informationBackgroundHeight;

	/// <summary>
	/// 通常時の高さサイズ.
	/// </summary>
	private int informationFrameHeight;

	/// <summary>
	/// 次回からはこの告知を表示しない.
	/// </summary>
	private bool newsLater;

	/// <summary>
	/// ログイン時間.
	/// </summary>
	public int startTime { get; private set; }

	/// <summary>
	/// タイトル画面を離れた時点から、プレイ時間制限開始通知（1時間後）を飛ばす.
	/// </summary>
	public static bool sendTimePlayUnlockFlag = false;
	
	/// <summary>
	/// 流入経路広告.
	/// </summary>
	public AdController referrerInterstitial;

	/// <summary>
	/// 流入経路広告の再生フラグ.
	/// </summary>
	public bool adReferrerFlag = false;

	/// <summary>
	/// 流入経路広告の戻るボタンフラグ.
	/// </summary>
	public bool backbuttonAdFlag = false;

	/// <summary>
	/// 表示フィルター.
	/// </summary>
	[SerializeField]
	private GameObject displayFillter;

	/// <summary>
	/// 表示フィルター用タイマー.
	/// </summary>
	private float displayFillterTimer;

	/// <summary>
	/// マップ広告、プレゼント箱広告.
	/// </summary>
	[SerializeField]
	private AdController specialAd;

	/// <summary>
	/// マップ広告、プレゼント箱広告の再生フラグ.
	/// </summary>
	private bool specialAdPlay;

	/// <summary>
	/// 外部エラー報告用情報を更新する.
	/// </summary>
	public bool updateUserOuchiInfo = false;

	[SerializeField]
	private GameObject _video;
	public bool videoActiveTrue  = false;
	public AdmobVideoMediationManager admobVideoMediationManager;

	System.Action adfurikunAction;
	bool adfurikunFlag = false;

	/// <summary>
	/// BGM音量.
	/// </summary>
	public float BGMVolume
	{
		get
		{
			return PlayerPrefs.GetFloat(AllBGMVolumeSaveKey, 1.0f);
		}
		set
		{
			PlayerPrefs.SetFloat(AllBGMVolumeSaveKey, value);
		}
	}

	/// <summary>
	/// すべてのBGMの音量調整.
	/// </summary>
	public void SetBGMVolume(float volume)
	{
		BGMVolume = volume;

		for (int i = 0, ie = bgmList.Count; i < ie; i++) 
		{
			if (bgmList[i] == null) 
			{
				continue;
			}

			bgmList[i].volume = volume;
		}
	}

	/// <summary>
	/// SE音量.
	/// </summary>
	public float SEVolume
	{
		get
		{
			return PlayerPrefs.GetFloat(AllSEVolumeSaveKey, 1.0f);
		}
		set
		{
			PlayerPrefs.SetFloat(AllSEVolumeSaveKey, value);
		}
	}

	/// <summary>
	/// すべてのSEの音量調整.
	/// </summary>
	public void SetSEVolume(float volume)
	{
		SEVolume = volume;

		for (int i = 0, ie = soundList.Count; i < ie; i++) 
		{
			if (soundList[i] == null) 
			{
				continue;
			}

			soundList[i].volume = volume;
		}
	}

	/// <summary>
	/// BGM半音する.
	/// </summary>
	public void SetHalfVolumeBGM()
	{
		AudioSource a = bgm;

		if (a != null && a.isPlaying) 
		{
			a.volume = BGMVolume / 4;
		}
	}

	/// <summary>
	/// BGMを通常の大きさにする.
	/// </summary>
	public void SetNormalVolumeBGM()
	{
		AudioSource a = bgm;

		if (a != null && a.isPlaying) 
		{
			a.volume = BGMVolume;
		}
	}

#region Bgm

	/// <summary>
	/// BGM名.
	/// </summary>
	/// <remarks>音声名に合わせること.</remarks>
	public enum BgmType
	{
		BgmCage,
		BgmGame
	}
#endregion
#region Sound
	
	
	
	/// <summary>
	/// SE名.
	/// </summary>
	/// <remarks>SEと音声名に合わせること.</remarks>
	public enum SoundType
	{
		BlockClash,
		Bomb,
		Damage,
		EnemyExplosion,
		FallFinish,
		HeatSound,
		LineRelease,
		Rainbow,
		Star,
		TouchSound,
		BlockSwap,
		SpecialBlockCreate,
		RainbowBlockCreate,
		SpecialMixLine,
		SpecialMixBomb,
		ClearBlock,
		MouseBorn,
		MouseCrush,
		LockCrush,
		HinderCrush,
		TimeBomb,
		TimeCountDown,
		StageClear,
		GameOver,
		GetNewCat,
		GetDiamond,
		BuyItem,
		EatFood,
		StageOpen,
		StageLockOpen,
		TouchToStart,
		Dialog,
		BookFlip,
		GetExp,
		LevelUp,
		UseHammer,
		Stroke,
		RestTouchBonus,
		Cry,
		FatHouse,
		SetFood,
		Wheel,
		DrinkWater,
		Rest5Touch,
		Seed,
		Flower,
		RebornLockBreak,
		RebornLockReborn,
		Ribbon,
		Mushroom,
		TrainingLevelUp,
		Dust,
		AnimalCatch,
		AnimalRelease,
		ChangeShopCategory,
		Hurdle,
		SwingFront,
		SwingBack,
		Slide,
		CashExchange,
		Gacha,
		WakeUp,
		Box,
		BuildingComplete,
		BuildingHarvest,
		BuyShop,
		CityLevelUp,
		CropHarvest,
		CropPlanting,
		OrderButton,
		OrderRecieve,
		OrderRewardReceive,
		OrderStamp1,
		OrderStamp2,
		StrokeExp,
		TreeHarvest,
		UseDiamond,
		BuildingConstruction,
		BuildingFinish,
		TreeConstruction,
		TreeFinish,
		FoodHarvest,
		LoginBonus,
		ReleaseNewCat,
		Do,
		Re,
		Mi,
		Fa,
		Sol,
		La,
		Si,
		Do_High,
		Piano,
		Drum,
		ExpGauge,
		Serve,
		Receive,
		NotExtension,
		RemoveObstacle,
		LuckyCat,
		JapaneseDrum,
		Gong,
		Conga,
		MonetaryOffering,
		JapaneseBell,
		Max
	}
#endregion

	void Awake()
	{
		InitInstance();
		IsDebug = isDebug;
	}

	// Use this for initialization
	void Start ()
	{
		Init ();
		InitPurchase(null);
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		CheckCrash();			// クラッシュの検出

		InitChancePoint ();

		InitPlayTime ();

		InitUserStatus ();

		InitAdvertisement ();

		InitInformationDailog ();

		OpenInformationDialog (3);

		InitFirstLogin ();

		InitUserLogin ();

		InitNotification ();

		DiamondShop.LoadProductInfo ();

		InitReferrerAd ();

		// 事前にフードルーレットの設定を取って置く
		RouletteManager.LoadRouletteHamsterRestaurant ();
	}

	// Update is called once per frame
	void Update ()
	{
		InitBGM ();

		UpdatePlayTime ();

		UpdateChancePoint ();

		UpdateInformationDialog ();

		UpdateDisplayFillter();

		UpdateSpecialAd();

		UpdateUnityAdsManager();

		UpdateFirstUser();
	}

	void LateUpdate ()
	{
		
	}

	void FixedUpdate ()
	{
		
	}

	void OnDestroy ()
	{

	}

	void OnEnable ()
	{
		
	}

	void OnDisable ()
	{
		
	}

	public void ApplicationPause(bool pause)
	{
		OnApplicationPause (pause);
	}

	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	void OnApplicationPause(bool pause)
	{
		if (pause) 
		{
			// アプリを落としたときにローカルデータとして保存していたルーレット、お店情報などをサーバーへ送る
			SaveUserLogin ();
			SaveUserStatus(SaveUserStatusFinish, SaveUserStatusFailure);

			SetNotification ();			// 通知を仕込んでおく

			if (!WorldManager.DebugUser)
			{
				Cross.GooglePlayGamesInitialize.PostScore();
			}
		}
		else
		{
			startTime = (int)Time.realtimeSinceStartup;
			
			InitPlayTime ();

			InitChancePoint ();

			InitNotification ();			// 通知タイマー

			// TapJoyポイント取得
			Tapjoy.GetCurrencyBalance ();
		}
	}

	/// <summary>
	/// Raises the application focus event.
	/// </summary>
	/// <param name="focus">If set to <c>true</c> focus.</param>
	void OnApplicationFocus(bool focus)
	{

	}

	/// <summary>
	/// Raises the application quit event.
	/// </summary>
	void OnApplicationQuit()
	{
	
	}

	private void InitInstance()
	{
		if (instance != null) 
		{
			gameObject.SetActive (false);
			Destroy (gameObject);
			return;
		}

		instance = this;
		InitLanguage();
	}

	#region Bgm

	private void InitBGM()
	{
		if (bgm == null) 
		{
			SetBGMVolume(BGMVolume);
			SetSEVolume(SEVolume);
			SetBGM (BgmType.BgmCage);
		}
			
		if (_initBGM || bgm.clip == null) 
		{
			return;
		}
			
		_initBGM = true;

		if (!SaveData.instance.data.muteFlag)
			bgm.Play();
	}

	public void SetBGM(BgmType bgmType)
	{
		int index = (int)bgmType;
		
		if (index >= instance.bgmList.Count || index < 0 || instance.bgmList [index] == null) 
		{
			return;	
		}

		if (bgm != instance.bgmList [index]) 
		{
			if (bgm != null)
			{
				bgm.Stop ();
			}
				
			bgm = instance.bgmList [index];

			if (!SaveData.instance.data.muteFlag && bgm != null) 
			{
				bgm.Play ();
			}
		}

		SetNormalVolumeBGM();
	}

	public void PauseBGM(bool pause)
	{
		if (bgm == null || pause == !bgm.isPlaying) 
		{
			return;
		}

		if (pause) 
		{
			bgm.Pause ();
		} 
		else if (!SaveData.instance.data.muteFlag) 
		{
			bgm.Play ();
		}
	}
#endregion


#region Sound.

	public void PlaySound(SoundType soundType)
	{
		int index = (int)soundType;

		if (!CheckSoundExist (index)) 
		{
			return;
		}
			
		// ミュートフラグがオンの時はSEを流さない.
		if (!SaveData.instance.data.muteSEFlag) 
		{
			instance.soundList [index].Play ();
		}
	}

	/// <summary>
	/// 再生ディレイSE.
	/// </summary>
	/// <param name="soundType">Sound type.</param>
	/// <param name="delay">Delay.</param>
	public void PlayDelaydSound(SoundType soundType, float pitch, float delay)
	{
		int index = (int)soundType;

		if (!CheckSoundExist (index)) 
		{
			return;
		}

		// ミュートフラグがオンの時はSEを流さない.
		if (!SaveData.instance.data.muteSEFlag) 
		{
			instance.soundList [index].pitch = pitch;
			instance.soundList [index].PlayDelayed(delay);
		}
	}

	public void PlaySound(SoundType soundType, bool checkIsPlay)
	{
		int index = (int)soundType;

		if (!CheckSoundExist (index)) 
		{
			return;
		}

		if (checkIsPlay && instance.soundList[index].isPlaying)
		{
			return;
		}

		// ミュートフラグがオンの時はSEを流さない.
		if (!SaveData.instance.data.muteSEFlag) 
		{
			instance.soundList [index].Play ();
		}
	}

	/// <summary>
	/// Stops the sound.
	/// </summary>
	/// <param name="soundType">Sound type.</param>
	public void StopSound(SoundType soundType)
	{
		int index = (int)soundType;
		
		if (!CheckSoundExist(index))
		{
			return;
		}

		if (!SaveData.instance.data.muteSEFlag)
		{
			instance.soundList[index].Stop();
		}
	}

	public void StopSoundAll()
	{
		for(int i = 0, ie = (int)SoundType.Max; i < ie; i++) 
		{
			StopSound((SoundType)i);
		}
	}

	/// <summary>
	/// Checks the sound exist.
	/// </summary>
	/// <returns><c>true</c>, if sound exist was checked, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	private bool CheckSoundExist(int index)
	{
		if (index >= instance.soundList.Count || index < 0 || instance.soundList [index] == null) 
		{
			return false;
		}

		return true;
	}

	#endregion

	/// <summary>
	/// アプリケーション終了.
	/// </summary>
	public void ApplicationQuit()
	{
		appEnd = true;

		// アプリを落としたときにローカルデータとして保存していたルーレット、お店情報などをサーバーへ送る
		SaveUserLogin();
		SaveUserStatus();

		SetNotification();			// 通知を仕込んでおく

		Application.Quit ();
	}

	/// <summary>
	/// チャレンジステージポイント初期化.
	/// </summary>
	private void InitChancePoint()
	{
		initChancePoint = true;
		float logonuma = (float)((DateTime.Now.Ticks - SaveData.instance.data.logoutTime) / TimeSpan.TicksPerSecond);

		if (logonuma > 0.0f) 
		{
			SaveData.instance.data.addChanceTimer -= logonuma;
			SaveData.instance.data.stageFreeTimer -= logonuma;
			SaveData.instance.data.strokeFreeTimer -= logonuma;

			SaveData.instance.InitBuildingItem(logonuma, false);
			SaveData.instance.InitRestaurantOrder(logonuma, false);
			SaveData.instance.InitSaleRestTime(logonuma);
			SaveData.instance.InitRequestItemData(logonuma);
			SaveData.instance.InitFortuneTelling(logonuma);

			SaveData.instance.data.lifeVideoTimer -= logonuma;
			if (SaveData.instance.data.lifeVideoTimer < 0) 
			{
				SaveData.instance.data.lifeVideoTimer = 0.0f;
			}

			SaveData.instance.data.rouletteVideoTimer -= logonuma;
			if (SaveData.instance.data.rouletteVideoTimer < 0) 
			{
				SaveData.instance.data.rouletteVideoTimer = 0.0f;
			}

			SaveData.instance.data.challengeStageTimer -= logonuma;
			if (SaveData.instance.data.challengeStageTimer <= 0.0f)
			{
				SetChallengeStage();
			}

			SaveData.instance.MinusEmergencyOrder(logonuma);

			SaveData.instance.InitBabyCare(logonuma);
		}

		while (SaveData.instance.data.addChanceTimer < 0) 
		{
			if (SaveData.instance.data.chancePoint < (ChancePointMax + SaveData.instance.data.addChance)) 
			{
				SaveData.instance.data.chancePoint++;
				SaveData.instance.data.addChanceTimer += ChallengeStageSpan;
			}
			else
			{
				SaveData.instance.data.addChanceTimer = ChallengeStageSpan;
				break;
			}
		}
	}

	/// <summary>
	/// チャンスポイントアップデート.
	/// </summary>
	private void UpdateChancePoint()
	{
		if (SaveData.instance.data.chancePoint < (ChancePointMax + SaveData.instance.data.addChance)) 
		{
			SaveData.instance.data.addChanceTimer -= Time.deltaTime;
			if (SaveData.instance.data.addChanceTimer < 0) 
			{
				SaveData.instance.data.chancePoint++;
				SaveData.instance.data.addChanceTimer = ChallengeStageSpan;
			}
		}
		else
		{
			SaveData.instance.data.addChanceTimer = ChallengeStageSpan;
		}

		if (SaveData.instance.data.stageFreeTimer > 0.0f)
		{
			SaveData.instance.data.stageFreeTimer -= Time.deltaTime;
		}
		if (SaveData.instance.data.stageFreeTimer < 0.0f)
		{
			SaveData.instance.data.stageFreeTimer = 0.0f;
		}

		if (SaveData.instance.data.strokeFreeTimer > 0.0f)
		{
			SaveData.instance.data.strokeFreeTimer -= Time.deltaTime;
		}
		if (SaveData.instance.data.strokeFreeTimer < 0.0f) 
		{
			SaveData.instance.data.strokeFreeTimer = 0.0f;
		}

		if (SaveData.instance.data.lifeVideoTimer > 0.0f) 
		{
			SaveData.instance.data.lifeVideoTimer -= Time.deltaTime;
		}
		if (SaveData.instance.data.lifeVideoTimer < 0.0f) 
		{
			SaveData.instance.data.lifeVideoTimer = 0.0f;
		}

		if (SaveData.instance.data.rouletteVideoTimer > 0.0f) 
		{
			SaveData.instance.data.rouletteVideoTimer -= Time.deltaTime;
		}
		if (SaveData.instance.data.rouletteVideoTimer < 0.0f) 
		{
			SaveData.instance.data.rouletteVideoTimer = 0.0f;
		}

		if (SaveData.instance.data.challengeStageTimer > 0.0f)
		{
			SaveData.instance.data.challengeStageTimer -= Time.deltaTime;
		}
		if (SaveData.instance.data.challengeStageTimer <= 0.0f)
		{
			SetChallengeStage();
		}
	}

	/// <summary>
	/// ゲームプレイ時間を初期化する.
	/// </summary>
	private void InitPlayTime()
	{
		playTimeTotal = SaveData.instance.data.playTime;
	}

	/// <summary>
	/// ゲームプレイ時間を更新する.
	/// </summary>
	private void UpdatePlayTime()
	{
		playTimeTotal += Time.deltaTime;
		
		if (SaveData.instance != null)
		{
			SaveData.instance.minusTime += Time.deltaTime;
			SaveData.instance.diamondMinusTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// 現在までのゲームプレイ時間（秒数）.
	/// </summary>
	/// <value>The play time total.</value>
	public double playTimeTotal{ get; private set; }

	private void InitDustTimer()
	{
		if (SaveData.instance == null || SaveData.instance.data == null) 
		{
			return;
		}

		float logonuma = (float)((DateTime.Now.Ticks - SaveData.instance.data.logoutTime) / TimeSpan.TicksPerSecond);

		if (logonuma > 0.0f) 
		{
			SaveData.instance.data.dustTimer -= logonuma;
		}
	}

	/// <summary>
	/// ダストタイマーアップデート.
	/// </summary>
	private void UpdateDustTimer()
	{
		if (SaveData.instance == null || SaveData.instance.data == null) 
		{
			return;
		}

		SaveData.instance.data.dustTimer -= Time.deltaTime;

		if (SaveData.instance.data.dustTimer <= 0f) 
		{
			SaveData.instance.data.dustTimer = 0f;
		}
	}

	private void InitCollectionGachaTimer()
	{
		if (SaveData.instance == null || SaveData.instance.data == null) 
		{
			return;
		}

		float logonuma = (float)((DateTime.Now.Ticks - SaveData.instance.data.logoutTime) / TimeSpan.TicksPerSecond);

		if (logonuma > 0.0f) 
		{
			SaveData.instance.data.collectionGachaTimer -= logonuma;
		}
	}

	private void UpdateCollectionGachaTimer()
	{
		if (SaveData.instance == null || SaveData.instance.data == null) 
		{
			return;
		}

		SaveData.instance.data.collectionGachaTimer -= Time.deltaTime;

		if (SaveData.instance.data.collectionGachaTimer <= 0f) 
		{
			SaveData.instance.data.collectionGachaTimer = 0f;
		}
	}

	/// <summary>
	/// アクセス情報初期化
	/// </summary>
	public void InitUserStatus()
	{
		if (LoadUserStatusFirst)
			LoadUserStatus();
		else
			SaveUserStatus();
	}

	private const string loadUserStatusJewel12Key = "LoadUserStatusJewel12Key";
	
	/// <summary>
	/// キャラステータスロードしたかどうか
	/// </summary>
	public bool LoadUserStatusFirst
	{
		get
		{
			return PlayerPrefs.GetInt (loadUserStatusJewel12Key, 0) == 0;
		}

		set
		{
			PlayerPrefs.SetInt(loadUserStatusJewel12Key, value ? 0 : 1);
		}
	}

	private void LoadUserStatus()
	{
		Service.LoadUserStatusJewel12 (LoadUserStatusSuccess, LoadUserStatusFailure, null, Global.deviceId);
	}

	private void LoadUserStatusFailure(JsonOperation jo)
	{
		Debug.Log ("ロード失敗");
	}
	
	/// <summary>
	/// 古いハムスターのIDを判断する.
	/// </summary>
	/// <returns><c>true</c>, if old hamster child was checked, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	private bool CheckOldHamsterChild(int id)
	{
		if (id == 111 || id == 112 || id == 113 || id == 114 || id == 125 || id == 126 || id == 127 || id == 129 ||
		    id == 130 || id == 131 || id == 132 || id == 133 || id == 134 || id == 135 || id == 136 || id == 137 ||
		    id == 138)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 古いハムスターのIDを新しいものに変更する.
	/// </summary>
	/// <returns>The old hamster identifier.</returns>
	/// <param name="id">Identifier.</param>
	private int ChangeOldHamsterId(int id)
	{
		switch (id) 
		{
		case 101:
			return 1;
		case 102:
			return 2;
		case 103:
			return 3;
		case 104:
			return 4;
		case 105:
			return 5;
		case 106:
			return 6;
		case 107:
			return 7;
		case 108:
			return 8;
		case 109:
			return 9;
		case 110:
			return 10;
		case 111:
			return 1;
		case 112:
			return 2;
		case 113:
			return 4;
		case 114:
			return 8;
		case 116:
			return 11;
		case 117:
			return 12;
		case 118:
			return 13;
		case 119:
			return 14;
		case 121:
			return 15;
		case 122:
			return 16;
		case 123:
			return 17;
		case 124:
			return 18;
		case 125:
			return 6;
		case 126:
			return 10;
		case 127:
			return 12;
		case 129:
			return 13;
		case 130:
			return 7;
		case 131:
			return 9;
		case 132:
			return 11;
		case 133:
			return 14;
		case 134:
			return 15;
		case 135:
			return 16;
		case 136:
			return 17;
		case 137:
			return 18;
		case 138:
			return 3;
		case 139:
			return 19;
		case 140:
			return 20;
		case 141:
			return 21;
		case 142:
			return 22;
		default:
			return -1;
		}
	}

	/// <summary>
	/// 古いハムスターのサイズを返す.
	/// </summary>
	/// <returns>The old hamster scale.</returns>
	/// <param name="id">Identifier.</param>
	private int OldHamsterScale(int id)
	{
		if (CheckOldHamsterChild(id))
		{
			return 75;
		}
		
		switch (id) 
		{
		case 107: 
		case 108:
		case 109:
		case 110:
			return 115;
		case 103:
			return 130;
		default:
			return 0;
		}
	}

	/// <summary>
	/// 新しいハムスターのサイズを返す.
	/// </summary>
	/// <returns>The hamster scale.</returns>
	/// <param name="id">Identifier.</param>
	public static int NewHamsterScale(int id)
	{
		switch (id) 
		{
		case 7: 
		case 8:
		case 9:
		case 10:
			return 115;
		case 3:
			return 130;
		default:
			return 0;
		}
	}

	/// <summary>
	/// カテゴリを変更する(ハムスターを合わせもののみもともとはテーブルだったから)
	/// </summary>
	/// <returns>The old item category identifier.</returns>
	/// <param name="id">Identifier.</param>
	private int ChangeOldItemCategoryId(int id)
	{
		id /= 100;
		return -1;
	}

	/// <summary>
	/// ハムスターのアイデンティティナンバーを、もしなかった場合ふり分ける.
	/// </summary>
	public void InitHamsterIdentity()
	{
		List<Tbl_User_Item> catList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
		int identityNo = -1;

		for (int i = 0, ie = catList.Count; i < ie; i++) 
		{
			if (catList [i] == null) 
			{
				continue;
			}

			if (CheckParentHamster(catList [i].state04) || catList [i].state03 != 0) 
			{
				continue;
			}

			identityNo = 1;

			for (int j = 0, je = catList.Count; j < je; j++) 
			{
				if (catList [j] == null) 
				{
					continue;
				}
				
				if (catList [i].item_id == catList [j].item_id &&
				    identityNo <= catList [j].state03) 
				{
					identityNo = catList [j].state03 + 1;
				}
			}
			
			SaveData.instance.oRMAccess.UpdateDataState (ORMAccess.CategoryType.Cat, catList [i].item_id, catList [i].state03,
			                                             catList [i].state04, 3, identityNo);
			catList [i].state03 = identityNo;
		}
	}

	private bool CheckParentHamster(int scale)
	{
		if (scale == 0 || scale >= 100)
		{
			return true;
		}

		return false;
	}

	private void LoadUserStatusSuccess(JsonOperation jo)
	{
		UserStatusItems item = jo.GetJson<UserStatusItems> ();

		if (item.status)
		{
			if (!item.eof)
			{
				return;
			}
		
			if (SaveData.instance.oRMAccessMst == null || SaveData.instance.oRMAccessMst.dbManager == null) 
			{
				return;
			}

			save = false;

			if (overwrite) 
			{
				SaveData.instance.oRMAccess.DeleteStage ();

				if (catFlag)
				{
					SaveData.instance.oRMAccess.DeleteUserItem ();
				}

				SaveData.instance.data.stageStars.Clear ();
				SaveData.instance.stageStarsData.eventStage1.Clear ();
				SaveData.instance.stageStarsData.difficult.Clear ();
				SaveData.instance.data.deviceId = string.Empty;
				save = true;
			}

			if (!string.IsNullOrEmpty (item.userAchieve)) 
			{
				int starResult = 1;
				bool starFlag = false;
				int worldMode = 0;

				for (int i = 0, ie = item.userAchieve.Length; i < ie; i++) 
				{
					starResult = int.Parse (item.userAchieve [i].ToString ());

					starFlag = false;

					if (SaveData.instance.data.stageStars.Count < i + 1) 
					{
						SaveData.instance.data.stageStars.Add (starResult);
						starFlag = true;
					}
					else if (SaveData.instance.data.stageStars [i] < starResult) 
					{
						SaveData.instance.data.stageStars [i] = starResult;
						starFlag = true;
					}

					if (starFlag) 
					{
						SaveData.instance.StageSave (worldMode, i + 1, SaveData.instance.data.stageStars [i]);
					}
				}

				save = true;
			}

			if (!string.IsNullOrEmpty (item.userEvent)) 
			{
				int starResult = 1;
				bool starFlag = false;
				int worldMode = 2;

				for (int i = 0, ie = item.userEvent.Length; i < ie; i++) 
				{
					starResult = int.Parse (item.userEvent [i].ToString ());

					starFlag = false;
					
					if (SaveData.instance.stageStarsData.eventStage1.Count < i + 1) 
					{
						SaveData.instance.stageStarsData.eventStage1.Add (starResult);
						starFlag = true;
					}
					else if (SaveData.instance.stageStarsData.eventStage1 [i] < starResult) 
					{
						SaveData.instance.stageStarsData.eventStage1 [i] = starResult;
						starFlag = true;
					}

					if (starFlag) 
					{
						SaveData.instance.StageSave (worldMode, i + 1, SaveData.instance.stageStarsData.eventStage1 [i]);
					}
				}

				save = true;
			}

			if (!string.IsNullOrEmpty (item.userDifficult)) 
			{
				int starResult = 1;
				bool starFlag = false;
				int worldMode = 1;
				
				for (int i = 0, ie = item.userDifficult.Length; i < ie; i++) 
				{
					starResult = int.Parse (item.userDifficult [i].ToString ());
					
					starFlag = false;
					
					if (SaveData.instance.stageStarsData.difficult.Count < i + 1) 
					{
						SaveData.instance.stageStarsData.difficult.Add (starResult);
						starFlag = true;
					}
					else if (SaveData.instance.stageStarsData.difficult [i] < starResult) 
					{
						SaveData.instance.stageStarsData.difficult [i] = starResult;
						starFlag = true;
					}

					if (starFlag) 
					{
						SaveData.instance.StageSave (worldMode, i + 1, SaveData.instance.stageStarsData.difficult [i]);
					}
				}

				save = true;
			}

			if (!string.IsNullOrEmpty (item.userItems)) 
			{
				string[] temp = item.userItems.Split ('_');

				for (int i = 0, ie = temp.Length; i < ie; i++) 
				{
					SaveData.instance.SetUserItems (i, int.Parse (temp [i]));
				}

				save = true;
			}

			if (catFlag) 
			{

				if (item.userCats != null) 
				{
					// ハムスター.

					for (int i = 0, ie = item.userCats.Length; i < ie; i++)
					{
						if (item.userCats [i] == null) 
						{
							continue;
						}

						LoadCatAsServer (item.userCats [i].name,
						                 item.userCats [i].st01,
						                 item.userCats [i].st02,
						                 item.userCats [i].st03,
						                 item.userCats [i].st04,
						                 item.userCats [i].st05,
						                 item.userCats [i].st06,
						                 item.userCats [i].st07,
						                 item.userCats [i].st08,
						                 item.userCats [i].no,
						                 item.userCats [i].useFlag,
						                 false);
					}

					SaveData.instance.LoadUserCat ();

					SaveData.instance.LoadStrokeCoolTimeCat ();
				}
				
				SplitItemAsServer(ORMAccess.CategoryType.Kitchen, item.kitchen);
				SplitItemAsServer(ORMAccess.CategoryType.Table, item.table);
				
				if(!string.IsNullOrEmpty(item.obstacle2))
				{
					List<SaveData.ObstacleData> itemObstacle;
					List<SaveData.ObstacleData> itemObstacleCage;
					SaveData.GetObstacleDataList(item.obstacle2, out itemObstacle, out itemObstacleCage);
					
					for(int i = 0; i < itemObstacle.Count; i++)
					{
						SaveData.instance.UpdateOrInsertDefaultItem (ORMAccess.CategoryType.Obstacle,
						                                             itemObstacle[i].itemNo,
						                                             itemObstacle[i].identityNo,
						                                             itemObstacle[i].pos,
						                                             itemObstacle[i].r,
						                                             ORMAccess.UseFlagType.Get);
					}
					for(int i = 0; i < itemObstacleCage.Count; i++)
					{
						SaveData.instance.UpdateOrInsertDefaultItem (ORMAccess.CategoryType.Obstacle,
						                                             itemObstacleCage[i].itemNo,
						                                             itemObstacleCage[i].identityNo,
						                                             itemObstacleCage[i].pos,
						                                             itemObstacleCage[i].r,
						                                             ORMAccess.UseFlagType.Cage1);
					}
				}
				else if(!string.IsNullOrEmpty(item.obstacle))
				{
					SplitItemAsServer(ORMAccess.CategoryType.Obstacle, item.obstacle);
				}
				else
				{
					for(int i = 0; i < SaveData.ObstacleDataList.Count; i++)
					{
						SaveData.instance.UpdateOrInsertDefaultItem (ORMAccess.CategoryType.Obstacle,
						                                             SaveData.ObstacleDataList[i].itemNo,
						                                             SaveData.ObstacleDataList[i].identityNo,
						                                             SaveData.ObstacleDataList[i].pos,
						                                             SaveData.ObstacleDataList[i].r,
						                                             ORMAccess.UseFlagType.Cage1);
					}
				}
				
				SplitItemAsServer(ORMAccess.CategoryType.Decoration, item.decoration);
				SplitItemAsServerRestaurant(ORMAccess.CategoryType.Restaurant, item.restaurant);
				SplitItemAsServer(ORMAccess.CategoryType.Sale, item.sale);
				
				if(item.cityItem != null)
				{
					SaveData.instance.RestoreItemCityList(ORMAccessMst.MstItemCategory.expand,item.cityItem.cityExpand);
					SaveData.instance.RestoreItemCityList(ORMAccessMst.MstItemCategory.food,item.cityItem.cityFood);
					SaveData.instance.RestoreItemCityList(ORMAccessMst.MstItemCategory.recipe,item.cityItem.cityRecipe);
					SaveData.instance.RestoreItemCityList(ORMAccessMst.MstItemCategory.menu,item.cityItem.cityMenu);
					SaveData.instance.RestoreItemCityList(ORMAccessMst.MstItemCategory.cookExp,item.cityItem.cityCookExp);
					SaveData.instance.RestoreItemCityList(ORMAccessMst.MstItemCategory.decorationSeed,item.cityItem.cityDecorationSeed);
					SaveData.instance.RestoreItemCityList(ORMAccessMst.MstItemCategory.cityMission,item.cityItem.cityMission);
				}
				
				if(item.cityCollection != null)
				{
					SaveData.instance.RestoreCollectionCityList(SaveData.CollectionCategory.food,item.cityCollection.collectionFood);
					SaveData.instance.RestoreCollectionCityList(SaveData.CollectionCategory.foodRank,item.cityCollection.collectionFoodRank);
					SaveData.instance.RestoreCollectionCityList(SaveData.CollectionCategory.restaurantRank,item.cityCollection.collectionRestaurantRank);
					SaveData.instance.RestoreCollectionCityList(SaveData.CollectionCategory.loveRank,item.cityCollection.collectionLoveRank);
					SaveData.instance.RestoreCollectionCityList(SaveData.CollectionCategory.cookingRank,item.cityCollection.collectionCookingRank);
				}
				
				SaveData.instance.LoadBuildingList ();
				SaveData.instance.LoadBuildingItem ();
				SaveData.instance.LoadRestaurantOrder ();

				if (!string.IsNullOrEmpty (item.userComment)) 
				{
					SaveData.instance.data.comment = item.userComment;
				}
				
				if (!string.IsNullOrEmpty (item.extensionFloor))
				{
					SaveData.instance.data.extensionFloor = item.extensionFloor;
				}
			}
		
			if (save)
			{
				SaveData.instance.SetLevelFromStar(true);
				SaveData.instance.Save ();
			}
		}
			
		if(overwrite)
		{
			overwrite = false;
			InitDeleteFlg();
		}else
		{
			InitData();
		}
	}

	

	private void InitData()
	{
		LoadUserStatusFirst = false;
		SaveUserStatus ();
	}
	
	private void InitDeleteFlg()
	{
		Service.UpdateUserStatusDeleteFlg((jo) =>
		{
			InitData ();
		}, null, null, Global.deviceId);
	}

	private void LoadCatAsServer(string name, int strokeNum, int eatNum, int identityNo, int scale, int coupleTime, int skillTime, int skillUnlock, int feelingTime, int catNo, int useFlag, bool oldHamster = false)
	{
		skillUnlock = skillUnlock <= 0 ? 0 : 1;

		if (catNo > 0 && catNo <= CatManager.CatMax) 
		{
			Tbl_User_Item targetItem = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, catNo, identityNo);

			if (targetItem == null) 
			{
				if (strokeNum >= 0)
				{
					SaveData.instance.oRMAccess.InsertDataItem(ORMAccess.CategoryType.Cat, catNo, strokeNum, eatNum, identityNo, scale, coupleTime, skillTime, skillUnlock, feelingTime, 0, 0, (ORMAccess.UseFlagType)useFlag);
				}
			}
			else 
			{
				if (strokeNum > targetItem.state01) 
				{
					SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 1, strokeNum);
				}
				if (eatNum > targetItem.state02)
				{
					SaveData.instance.oRMAccess.AddDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 2, eatNum);
				}
				SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 4, scale);

				if (!oldHamster)
				{
					SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 5, coupleTime);
					SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 6, skillTime);

					SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 8, feelingTime);

					if (skillUnlock > 0) 
					{
						SaveData.instance.oRMAccess.UnlockSkill(ORMAccess.CategoryType.Cat, catNo, identityNo);
					}
				}
			}

			if (!string.IsNullOrEmpty (name)) 
			{
				if (oldHamster)
				{
					if (targetItem == null || string.IsNullOrEmpty(targetItem.name))
					{
						SaveData.instance.oRMAccess.UpdateName(ORMAccess.CategoryType.Cat, catNo, identityNo, name);
					}
				}
				else
				{
					SaveData.instance.oRMAccess.UpdateName(ORMAccess.CategoryType.Cat, catNo, identityNo, name);
				}
			}
			
			save = true;
		}
	}
	
	private void SplitItemAsServer(ORMAccess.CategoryType categoryType, string status)
	{
		if(!string.IsNullOrEmpty(status))
		{
			string[] itemSplitArray = status.Split('&');
			if(itemSplitArray !=null)
			{
				for(int i = 0; i < itemSplitArray.Length; i++)
				{
					if (string.IsNullOrEmpty (itemSplitArray [i]))
					{
						continue;
					}
					
					string[] array = itemSplitArray[i].Split('_');
					Tbl_User_Item item = new Tbl_User_Item((int)categoryType,
					                                       int.Parse(array[0]),		// 1.アイテムNo
					                                       int.Parse(array[2]),		// 2.アイデンティティNo
					                                       int.Parse(array[3]), 	// 3.テーブル位置x
					                                       int.Parse(array[4]), 	// 4.テーブル位置y
					                                       int.Parse(array[1]), 	// 5.テーブル回転
					                                       0,						// 6.残り時間
					                                       0,						// 7.最大時間
					                                       int.Parse(array[6]), 	// 8.制作力
					                                       int.Parse(array[7]), 	// 9.Exp生成力
					                                       int.Parse(array[5]),
					                                       int.Parse(array[8]),
					                                       int.Parse(array[9]),
					                                       string.Empty);
					                                       
					if (item != null)
					{
						LoadItemAsServer(categoryType, item.item_id, item.state03, item.use_flag, 
						                 item.state01, item.state02, item.state08, item.state06, item.state07
						                 , item.state09,item.state10);
					}
				}
			}
		}
	}
	private void SplitItemAsServerRestaurant(ORMAccess.CategoryType categoryType, string status)
	{
		if(!string.IsNullOrEmpty(status))
		{
			string[] itemSplitArray = status.Split('&');
			if(itemSplitArray !=null)
			{
				for(int i = 0; i < itemSplitArray.Length; i++)
				{
					if (string.IsNullOrEmpty (itemSplitArray [i]))
					{
						continue;
					}
					
					string[] array = itemSplitArray[i].Split('_');
                    Tbl_User_Item item = new Tbl_User_Item((int)categoryType,
                                                            int.Parse(array[0]),
					                                       int.Parse(array[1]),
					                                       int.Parse(array[2]),
					                                       int.Parse(array[3]),
					                                       int.Parse(array[4]),
					                                       int.Parse(array[5]),
					                                       int.Parse(array[6]),
					                                       int.Parse(array[7]),
					                                       int.Parse(array[8]),
					                                       int.Parse(array[9]),
                                                           int.Parse(array[10]),
                                                           int.Parse(array[11]),
                                                           array[12]);
					                                       
					if (item != null)
					{
                        LoadRestaurantItemAsServer(categoryType, item.item_id, item.use_flag,
                        item.state01, item.state02, item.state03, item.state04, item.state05, item.state06
                            , item.state07, item.state08, item.state09, item.state10, item.name);
					}
				}
			}
		}
	}

	private void LoadItemAsServer(ORMAccess.CategoryType categoryType, int itemNo, int identityNo, int useFlagType, int x, int y, int r, int maxTime, int restTime, int state09, int state10)
	{
        BuyDiamondWindow.Category category = (BuyDiamondWindow.Category)(41 + (int)categoryType - 1);

		if (itemNo > 0) 
		{
			Tbl_User_Item targetItem = SaveData.instance.oRMAccess.GetDataItemOne(categoryType, itemNo, identityNo);

			if (targetItem == null)
			{
				SaveData.instance.oRMAccess.InsertDataItem(categoryType, itemNo, x, y, identityNo, 0, 0, maxTime, restTime, r,
				                                           state09,state10,(ORMAccess.UseFlagType)useFlagType);
			} 
			else 
			{
                SaveData.instance.oRMAccess.UpdateDataItem(categoryType, itemNo, identityNo, (ORMAccess.UseFlagType)useFlagType, x, y, r, maxTime, restTime, state09,state10);
			}

            save = true;
		}
	}

    private void LoadRestaurantItemAsServer(ORMAccess.CategoryType categoryType, int itemNo, int useFlagType
        , int state01, int state02, int state03, int state04, int state05, int state06, int state07, int state08, int state09, int state10,string name)
    {
        BuyDiamondWindow.Category category = (BuyDiamondWindow.Category)(41 + (int)categoryType - 1);

        if (itemNo > 0)
        {
            Tbl_User_Item targetItem = SaveData.instance.oRMAccess.GetDataItemOne(categoryType, itemNo, state03);

            if (targetItem == null)
            {
                SaveData.instance.oRMAccess.InsertDataItem(categoryType, itemNo, useFlagType,
                state01, state02, state03, state04, state05, state06, state07, state08, state09, state10,name);
            }

            save = true;
        }
    }

    public void GetCatGift(ORMAccess.CategoryType category, int itemNo, int scale)
	{
        int max = BuyDiamondWindow.GetItemNum((BuyDiamondWindow.Category)((int)category + 41 - 1));
        if (category == ORMAccess.CategoryType.Cat)
            max = CatManager.CatMax;
        if (itemNo > 0 && itemNo <= max) 
		{
			List<Tbl_User_Item> dataItemList = SaveData.instance.oRMAccess.GetDataItemList(category, itemNo);

			if (dataItemList == null || dataItemList.Count <= 0)
			{
				SaveData.instance.oRMAccess.InsertDataItem(category, itemNo, 0, 0, 0, scale, 0, 0, 0, 0,0, 0, ORMAccess.UseFlagType.Get);
				SaveData.instance.SendGetCatData(itemNo, 0, 0, category);
			}
			else 
			{
				int identityNo = 0;

				for (int i = 0, ie = dataItemList.Count; i < ie; i++) 
				{
					if (dataItemList [i] == null) 
					{
						continue;
					}
					
					if (identityNo <= dataItemList [i].state03) 
					{
						identityNo = dataItemList [i].state03 + 1;
					}
				}

				SaveData.instance.oRMAccess.InsertDataItem (category, itemNo, 0, 0, identityNo, scale, 0, 0, 0, 0, 0, 0, ORMAccess.UseFlagType.Get);
				SaveData.instance.SendGetCatData(itemNo, identityNo, scale, category);
			}
		}
	}

	public int GetIdentityNo(ORMAccess.CategoryType category, int itemNo)
	{
		int identityNo = 0;
		
		if (itemNo > 0) 
		{	
			List<Tbl_User_Item> dataItemList = SaveData.instance.oRMAccess.GetDataItemList(category, itemNo);
			
			if (dataItemList != null && dataItemList.Count > 0) 
			{
				for (int i = 0, ie = dataItemList.Count; i < ie; i++) 
				{
					if (dataItemList [i] == null) 
					{
						continue;
					}
					
					if (identityNo <= dataItemList [i].state03) 
					{
						identityNo = dataItemList [i].state03 + 1;
					}
				}
			}
		}
		
		return identityNo;
	}

	/// <summary>
	/// 指定した大別で指定した種類の建物を何個持っているか数える.
	/// </summary>
	/// <returns>所持数.</returns>
	/// <param name="category">ハウス,レストラン、エキスパンション.</param>
	/// <param name="type">Building.TypeHouse,Building.TypeRestaurant,Building.TypeExpansin.</param>
	public int GetBuildingTypeIdentityCount(ORMAccess.CategoryType category, int type)
	{
		int identityNo = 0;
		
		if (type > 0) 
		{	
			List<Tbl_User_Item> dataItemList = SaveData.instance.oRMAccess.GetDataItemList(category);
			
			if (dataItemList != null && dataItemList.Count > 0) 
			{
				// カテゴリのマスターデータ取得(建物)
				List<Mst_Building> buildingMasters = SaveData.instance.GetBuildingList((ORMAccessMst.BuildingCategory)((int)category - 2));
				List<Mst_Building> typeRestricted = new List<Mst_Building> ();
				
				// マスタデータを絞る.
				for (int j = 0, je = buildingMasters.Count; j < je; j++) 
				{
					if (buildingMasters [j].category == type) 
					{
						typeRestricted.Add (buildingMasters [j]);
					}
				}
				
				// カウント.
				for (int i = 0, ie = dataItemList.Count; i < ie; i++) 
				{
					if (dataItemList [i] == null) 
					{
						continue;
					}

					for (int j = 0, je = typeRestricted.Count; j < je; j++) 
					{
						if (typeRestricted [j].id == dataItemList [i].item_id)
						{
							identityNo++;
						}
					}
				}
			}
		}
		
		return identityNo;
	}

	public int GetIdentityNoWithUseFlagSell(ORMAccess.CategoryType category, int itemNo)
	{
		int identityNo = 0;
        int max = BuyDiamondWindow.GetItemNum((BuyDiamondWindow.Category)((int)category + 41 - 1));
        if (category == ORMAccess.CategoryType.Cat)
            max = CatManager.CatMax;

        if (itemNo > 0 && itemNo <= max)
		{	
			List<Tbl_User_Item> dataItemList = SaveData.instance.oRMAccess.GetDataItemList(category, itemNo);
			
			if (dataItemList != null && dataItemList.Count > 0) 
			{
				for (int i = 0, ie = dataItemList.Count; i < ie; i++) 
				{
					if (dataItemList [i] == null) 
					{
						continue;
					}
					if (dataItemList[i].use_flag == (int)ORMAccess.UseFlagType.Sell)
					{
						return dataItemList[i].state03;
					}
					
					if (identityNo <= dataItemList [i].state03) 
					{
						identityNo = dataItemList [i].state03 + 1;
					}
				}
			}
		}
		
		return identityNo;
	}

	public void SaveUserStatus()
	{
		SaveUserStatus(SaveUserStatusFinish, SaveUserStatusFailure);	
	}
	
	public void SaveUserStatus(Action<JsonOperation> success, Action<JsonOperation> failure)
	{
		int allStarsNum = WorldManager.getStageStarsNumAll ();
		int eventStarsNum = WorldManager.getStageStarsNum (WorldManager.Mode.Event1);

		if (WorldManager.DebugUser)
		{
			allStarsNum = 0;
		}
		
		if (!LoadUserStatusFirst) 
		{
			Service.UpdateUserStatus(success
			                         , failure
			                         , null
			                         , AppVersion.ToString ()
			                         , Global.deviceId
			                         , Global.country
			                         , SaveData.instance.data.userName
			                         , SaveData.instance.data.stageStars.Count
			                         , SaveData.instance.data.playTime
			                         , eventStarsNum
			                         , allStarsNum
			                         , SaveData.instance.GetCurrentLevelNum()
			                         , SaveData.instance.data.tapJoyPoints
			                         , EventRankingManager.EventId
			                         , SaveData.instance.data.diamondPoint
			                         , SaveData.instance.data.coinNum
			                         , SaveData.instance.JoinNormalStageStars()
			                         , SaveData.instance.JoinEventStageStars()
			                         , SaveData.instance.JoinDifficultStageStars()
			                         , SaveData.instance.JoinUserItems()
			                         , SaveData.instance.data.pushNotificationFlag
			                         , Utility.CountryCodeSim
			                         , SaveData.instance.data.favoriteAnimalId
			                         , -1
			                         , SaveData.instance.oldUser != null ? 1 : 2
			                         , 0
			                         , CatManager.StrokeNum
			                         , CatManager.EatNum
			                         , SaveData.instance.data.extensionFloor);
			
			UpdateCatStatus();
		}
	}

	/// <summary>
	/// アクセス情報初期化　保存完了
	/// </summary>
	public void SaveUserStatusFinish(JsonOperation jo)
	{
		if (appEnd) 
		{
			return;
		}

		UserStatus item = jo.GetJson<UserStatus>();

		if (item != null)
		{
			SaveData.instance.data.badgeNum = item.user_state09;
            if (item.isFirst == 1)
            {
                SaveData.instance.data.newUser = 1;
                if(item.isSpAd > 0)
                {
                    SaveData.instance.data.adUser = item.isSpAd;
                }
                FirstUserFlag = true;
            }
            
            if (!string.IsNullOrEmpty (item.resistered_id)) 
			{
				if (SaveData.instance.data.resisteredId != item.resistered_id) 
				{
					SaveData.instance.data.resisteredId = item.resistered_id;
				}
			}
			
			if (string.IsNullOrEmpty (SaveData.instance.data.deviceId) || SaveData.instance.data.deviceId != item.deviceId) 
			{
				SaveUserData(item);
			}

			if(item.delete_flg == 1)
			{
				SaveUserData(item);
				LoadDataForcing();
			}

			SaveDeviceId(item);
		}
	}

	private void SaveUserData(MainManager.UserStatus userStatus)
	{
		SaveData.instance.data.user_id = userStatus.user_id;
		SaveData.instance.data.deviceId = userStatus.deviceId;
		SaveData.instance.data.resisteredId = userStatus.resistered_id;
		SaveData.instance.data.userName = userStatus.user_name;
		Global.deviceId = SaveData.instance.data.deviceId;
		SaveData.instance.Save ();
	}

	private void SaveDeviceId(MainManager.UserStatus userStatus)
	{
		string deviceId = SaveData.instance.oRMAccessDeviceId.GetDeviceId();

		if (string.IsNullOrEmpty(deviceId))
		{
			SaveData.instance.oRMAccessDeviceId.InsertDeviceId(userStatus.deviceId);
		}
		else if (deviceId != userStatus.deviceId)
		{
			SaveData.instance.oRMAccessDeviceId.UpdateDeviceId(userStatus.deviceId);
		}
	}

	public void LoadDataForcing()
	{
		LoadUserStatusFirst = true;
		overwrite = true;
		LoadUserStatus();

		Scene s = SceneManager.GetActiveScene();
		if(s.name != "Title")
		{
			if (SceneManager.GetActiveScene().name != "Start")
			{
	            AssetBundleLoadManager.LoadSceneToTitle();
	        }
		}
	}

	/// <summary>
	/// アクセス情報初期化 保存失敗
	/// </summary>
	/// <param name="jo">Jo.</param>
	public void SaveUserStatusFailure(JsonOperation jo)
	{

	}

	/// <summary>
	/// Saves the status finish.
	/// </summary>
	/// <param name="jo">Jo.</param>
	private void SaveCatStatusFinish(JsonOperation jo)
	{

	}

	/// <summary>
	/// Saves the status failure.
	/// </summary>
	/// <param name="jo">Jo.</param>
	private void SaveCatStatusFailure(JsonOperation jo)
	{

	}

	/// <summary>
	/// ハムスターのステータスを更新
	/// </summary>
	private void UpdateCatStatus()
	{
		if (!catFlag) 
		{
			return;
		}

		List<string> postParams = new List<string> ();
		postParams.Add ("device_id");
		postParams.Add (Global.deviceId);
		List<Tbl_User_Item> catList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);

		string itemInfoNew = string.Empty;
		if (catList != null && catList.Count > 0) 
		{
			int statusLength = 11;
			string[] statusNew = new string[statusLength];
			string buffNew = string.Empty;

			for (int i = 0, ie = catList.Count; i < ie; i++) 
			{
				if (catList [i] == null) 
				{
					continue;
				}

				if (i != 0) 
				{
					buffNew += "&";
				}

                itemInfoNew = catList[i].name;

                statusNew[0] = UIInputCheckIllegal.CheckIllegalReflect(ref itemInfoNew);
				statusNew[1] = catList [i].state01.ToString();
				statusNew[2] = catList [i].state02.ToString();
				statusNew[3] = catList [i].state03.ToString();
				statusNew[4] = catList [i].state04.ToString();
				statusNew[5] = catList [i].state05.ToString();
				statusNew[6] = catList [i].state06.ToString();
				statusNew[7] = catList [i].state07.ToString();
				statusNew[8] = catList [i].item_id.ToString();
                statusNew[9] = catList[i].use_flag.ToString();
                statusNew[10] = catList[i].state08.ToString();

                for (int j = 0; j < statusLength; j++) 
				{
					if (j == 0) 
					{
						buffNew += statusNew [j];
					}
					else 
					{
						buffNew = buffNew + "_" + statusNew [j];
					}
				}
			}

			postParams.Add ("cat_state");
			postParams.Add (buffNew);
		}

		UpdateFurnitureStatus (true, true, ref postParams);

		SaveData.instance.SaveServerItemCityList (ref postParams);
		SaveData.instance.SaveServerCollectionCityList (ref postParams);
		if (postParams != null && postParams.Count > 2) 
		{
            postParams.Add("user_achieve");
            postParams.Add(SaveData.instance.JoinNormalStageStars());
			  JsonOperation jo = JsonManager.Create (URL.UpdateJoinStatus,
			                                       SaveCatStatusFinish,
			                                       SaveCatStatusFailure,
			                                       null,
			                                       postParams.ToArray());
			
			jo.Start ();
		}
	}
	
    private void UpdateFurnitureStatus(bool pack, bool allPack, ref List<string> @params)
	{
		UpdateItemStatus(ORMAccess.CategoryType.Kitchen, ref @params, "kitchen");
		UpdateItemStatus(ORMAccess.CategoryType.Table, ref @params, "table");
		UpdateItemStatus(ORMAccess.CategoryType.Decoration, ref @params, "decoration");
		UpdateObstacleStatus(ref @params, "obstacle_2");
		UpdateItemStatus(ORMAccess.CategoryType.Shop, ref @params,"shop");
		UpdateItemStatus(ORMAccess.CategoryType.Order, ref @params, "order");
		UpdateItemStatus(ORMAccess.CategoryType.Sale, ref @params, "sale");
		UpdateRestaurantItemStatus(ORMAccess.CategoryType.Restaurant, ref @params, "restaurant");

        if (pack && !allPack)
		{
			JsonOperation jo = JsonManager.Create (URL.UpdateFurnitureStatus,
			                                       SaveCatStatusFinish,
			                                       SaveCatStatusFailure,
			                                       null,
			                                       @params.ToArray());
			
			jo.Start ();
		}
	}
	
	private void UpdateItemStatus(ORMAccess.CategoryType categoryType, ref List<string> paramsRef, string postName)
	{
		List<Tbl_User_Item> itemList = SaveData.instance.oRMAccess.GetDataItemList(categoryType);
		
		if (itemList != null && itemList.Count > 0) 
		{
			string buffNew = string.Empty;

			for (int i = 0, ie = itemList.Count; i < ie; i++) 
			{
				if (itemList [i] == null) 
				{
					continue;
				}
				
				if (i != 0) 
				{
					buffNew += "&";
				}
				
				buffNew = buffNew + itemList [i].item_id;
				buffNew = buffNew + "_" + itemList [i].state03;
				buffNew = buffNew + "_" + itemList[i].use_flag;
				buffNew = buffNew + "_" + itemList [i].state01;
				buffNew = buffNew + "_" + itemList [i].state02;
				buffNew = buffNew + "_" + itemList [i].state08;
				buffNew = buffNew + "_" + itemList[i].state06;
				buffNew = buffNew + "_" + itemList[i].state07;
                buffNew = buffNew + "_" + itemList[i].state09;
                buffNew = buffNew + "_" + itemList[i].state10;
            }
			
			buffNew = buffNew.TrimEnd ('_');

            if (!string.IsNullOrEmpty(buffNew))
            {
                paramsRef.Add(postName);
                paramsRef.Add(buffNew);
            }
		}
	}

    private void UpdateRestaurantItemStatus(ORMAccess.CategoryType categoryType, ref List<string> paramsRef, string postName)
    {
        List<Tbl_User_Item> itemList = SaveData.instance.oRMAccess.GetDataItemList(categoryType);

        if (itemList != null && itemList.Count > 0)
        {
            string buffNew = string.Empty;

            for (int i = 0, ie = itemList.Count; i < ie; i++)
            {
                if (itemList[i] == null)
                {
                    continue;
                }

                if (i != 0)
                {
                    buffNew += "&";
                }

                buffNew = buffNew + itemList[i].item_id;
                buffNew = buffNew + "_" + itemList[i].use_flag;
                buffNew = buffNew + "_" + itemList[i].state01;
                buffNew = buffNew + "_" + itemList[i].state02;
                buffNew = buffNew + "_" + itemList[i].state03;
                buffNew = buffNew + "_" + itemList[i].state04;
                buffNew = buffNew + "_" + itemList[i].state05;
                buffNew = buffNew + "_" + itemList[i].state06;
                buffNew = buffNew + "_" + itemList[i].state07;
                buffNew = buffNew + "_" + itemList[i].state08;
                buffNew = buffNew + "_" + itemList[i].state09;
                buffNew = buffNew + "_" + itemList[i].state10;
                buffNew = buffNew + "_" + itemList[i].name;
            }

            buffNew = buffNew.TrimEnd('_');

            if (!string.IsNullOrEmpty(buffNew))
            {
                paramsRef.Add(postName);
                paramsRef.Add(buffNew);
            }
            
        }
    }

    private void UpdateObstacleStatus(ref List<string> paramsRef, string postName)
	{
		List<Tbl_User_Item> itemList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Obstacle);
		
		if (itemList != null && itemList.Count > 0) 
		{
			itemList.Sort ((a, b) => {
				if (a.item_id < b.item_id)
				{
					return -1;
				}
				else if (a.item_id > b.item_id)
				{
					return 1;
				}
				else
				{
					if (a.state03 < b.state03)
					{
						return -1;
					}
					else if (a.state03 > b.state03)
					{
						return 1;
					}
				}
				
				return 0;
			});
			
			string param = string.Empty;
			int itemID = 0;
			bool otherFlag = false;
			
			for (int i = 0, ie = itemList.Count; i < ie; i++) 
			{
				if (itemList [i] == null || itemList [i].use_flag != (int)ORMAccess.UseFlagType.Get) 
				{
					continue;
				}
				
				if (itemID != itemList [i].item_id) 
				{
					if (!string.IsNullOrEmpty(param)) 
					{
						param += ",";
					}

					param += itemList [i].item_id.ToString () + "&";
					itemID = itemList [i].item_id;
					otherFlag = false;
				}
				
				if (otherFlag) 
				{
					param += "_";
				}
				
				param += itemList [i].state03.ToString();
				otherFlag = true;
			}
			
			param = param.TrimEnd ('_');

            if (!string.IsNullOrEmpty(param))
            {
                paramsRef.Add(postName);
                paramsRef.Add(param);
            }
        }
	}

	private void UpdateItemStatusJoin(ORMAccess.CategoryType categoryType, string url, bool posUpdate, ref List<string> paramsRef)
	{
		List<Tbl_User_Item> itemList = SaveData.instance.oRMAccess.GetDataItemList(categoryType);

		if (itemList != null && itemList.Count > 0) 
		{
            BuyDiamondWindow.Category category = (BuyDiamondWindow.Category)(41 + (int)categoryType - 1);
			string param = BuyDiamondWindow.GetItemPost(category);

            string sendItems = string.Empty;

			List<string> @params = new List<string>();
            @params.Add("device_id");
            @params.Add(Global.deviceId);
            @params.Add(param);

            for (int i = 0, ie = itemList.Count; i < ie; i++) 
			{
				if (itemList [i] == null) 
				{
					continue;
				}

				if (itemList [i].state03 == 0) 
				{
					sendItems += itemList [i].item_id + "_" + (itemList [i].use_flag + 1) + "_" + itemList [i].state01.ToString () + "_" + itemList [i].state02.ToString () + "_" + itemList [i].state05.ToString () + "&";
				}
			}

			if (!string.IsNullOrEmpty (sendItems)) 
			{
				sendItems = sendItems.TrimEnd ('&');
			}

			@params.Add (sendItems);

            if (paramsRef == null)
            {
                JsonOperation jo = JsonManager.Create(url,
                                                       SaveCatStatusFinish,
                                                       SaveCatStatusFailure,
                                                       null,
                                                       @params.ToArray());

                jo.Start();
            }
            else
            {
                paramsRef.Add(param);
                paramsRef.Add(sendItems);
            }
		}
	}

	/// <summary>
	/// 広告表示フラグを読み込む.
	/// </summary>
	private void InitAdvertisement()
	{
		JsonOperation jo = JsonManager.Create(URL.LoadAdStatus,
			LoadAdvertisementFlagSuccess,
			LoadAdvertisementFlagFailure,
			null,
			"device_id", Global.deviceId,
			"country_code", Global.country);

		jo.Start();
	}

	private void LoadAdvertisementFlagSuccess(JsonOperation jo)
	{
		adList = jo.GetJson<AdList>();
	}

	/// <summary>
	/// 指定IDの広告表示フラグを取得する.
	/// </summary>
	public AdList.Ad GetAdFlag(int id)
	{
		if (adList != null)
		{
			for (int i = 0; i < adList.adList.Length; i++)
			{
				if (adList.adList[i].id == id)
				{
					return adList.adList[i];
				}
			}
		}

		return null;
	}

	private void LoadAdvertisementFlagFailure(JsonOperation jo)
	{
	}

	private void AndroidBackButtonNeutral()
	{
		Application.OpenURL(backButtonNeutralUrl);
	}

	private void InitFirstLogin()
	{
		NoLifeWindow.NoLifeFlag = false;
	}

	/// <summary>
	/// ログイン回数と開始時間を記録する.
	/// </summary>
	private void InitUserLogin()
	{
		SaveData.instance.data.loginTotal++;
		startTime = (int)Time.realtimeSinceStartup;
	}

	/// <summary>
	/// プレイ時間を保存し、ログイン情報をサーバーへ送る.
	/// </summary>
	private void SaveUserLogin()
	{
		SaveData.instance.data.playTime += (int)Time.realtimeSinceStartup - startTime;

		if (initChancePoint)
		{
			SaveData.instance.data.logoutTime = DateTime.Now.Ticks;
		}

		SaveData.instance.SaveOtherData();
		SaveData.instance.Save();

		JsonOperation jo = JsonManager.Create(URL.InsertUserLogin,
			SaveUserLoginSuccess,
			SaveUserLoginFailure,
			null,
			"device_id", Global.deviceId,
			"total_playtime", ((int)Time.realtimeSinceStartup - startTime).ToString(),
			"user_value01", SaveData.instance.loginStrokeNum.ToString(),
			"user_value02", SaveData.instance.loginEatNum.ToString(),
			"app_ver", "3");

		jo.Start();

		SaveData.instance.loginStrokeNum = 0;
		SaveData.instance.loginEatNum = 0;
	}

	private void SaveUserLoginSuccess(JsonOperation jo)
	{
	}

	private void SaveUserLoginFailure(JsonOperation jo)
	{
	}

	/// <summary>
	/// 情報ダイアログ関連.
	/// </summary>
	public static int NewsLaterDay
	{
		get
		{
			return PlayerPrefs.GetInt(NewsLaterDayKey, 0);
		}
		set
		{
			PlayerPrefs.SetInt(NewsLaterDayKey, value);
		}
	}
	private const string NewsLaterDayKey = "NewsLaterDayKey";
	private const int NewsLaterDayDefault = 3;

	/// <summary>
	/// 告知ダイアログを初期化する.
	/// </summary>
	private void InitInformationDailog()
	{
		// 元の位置を記録しておく
		positivePos = informationDialogPositiveObject.transform.localPosition;
		negativePos = informationDialogNegativeObject.transform.localPosition;

		if (informationBackground != null)
		{
			informationBackgroundHeight = informationBackground.height;
		}

		if (informationFrame != null)
		{
			informationFrameHeight = informationFrame.height;
		}
	}

	public void OpenInformationDialog(int dispType)
	{
		Debug.Log ("OpenInformationDialog");

		if (incentiveMessageEndFlags[dispType])
		{
			return;
		}

		incentiveMessageEndFlags[dispType] = true;
		incentiveDispType = dispType;
		
		JsonOperation jo = JsonManager.Create(URL.LoadIncentiveFlgResource,
			LoadIncentiveFlagSuccess,
			LoadIncentiveFlagFailure,
			null,
			"device_id", Global.deviceId,
			"country_code", Global.country.ToLower(),
			"disp_type", incentiveDispType.ToString());
		
		jo.Start();
	}

	/// <summary>
	/// 告知ダイアログを更新する.
	/// </summary>
	private void UpdateInformationDialog()
	{
		if (dialogOpenTimer > 0.0f) 
		{
			dialogOpenTimer -= Time.deltaTime;
			
			if (dialogOpenTimer <= 0.0f) 
			{
				informationDialog.Open();
			}
		}
	}

	private void LoadIncentiveFlagSuccess(JsonOperation jo)
	{
		Debug.Log ("LoadIncentiveFlagSuccess");

		incentiveFlag = jo.GetJson<IncentiveFlag>();

		// 通知無い場合、各所のチェック実行
		if (incentiveFlag == null || incentiveFlag.incentive_list == null || incentiveFlag.incentive_list.Length <= 0)
		{
			CheckLatestVersion(incentiveDispType == 3, incentiveDispType == 4);
			
			return;
		}

		IncentiveFlag.Attribute a = null;
		IncentiveFlag.Attribute target = null;
		attributeIndex = -1;
		
		// NG条件(条件が複数重なったら引っかかった時点でNG).
		for (int i = 0; i < incentiveFlag.incentive_list.Length; i++) 
		{
			a = null;
			a = incentiveFlag.incentive_list [i];
			
			if (a.activeFlg == 1) 
			{
				bool verCheck = a.dispType == 3;
				bool newsCheck = a.dispType == 4;
				if (informationCheckObject != null) 
				{
					informationCheckObject.SetActive(newsCheck);
					
					if (informationDialogCloseObject != null) 
					{
						informationDialogCloseObject.SetActive(newsCheck);
					}
					
					if (newsCheck) 
					{
						if (informationCheckSprite != null) 
						{
							informationCheckSprite.alpha = 0.0f;
						}
						
						if (informationCheckLabel != null) 
						{
							informationCheckLabel.text = LocalizationCustom.Get("642", LocalizationCustom.LocalizeType.Normal) + NewsLaterDayDefault; 
						}
						
						if (informationBackground != null)
						{
							informationBackground.SetDimensions(informationBackground.width, 275);
						}

						if (informationFrame != null)
						{
							informationFrame.SetDimensions(informationFrame.width, 128);
						}
						
						if (NewsLaterDay > 0)
						{
							if (CheckLatestVersion(verCheck, newsCheck)) 
							{
								continue;
							}

							return;
						}
					}
					else
					{
						if (informationBackground != null)
						{
							informationBackground.SetDimensions(informationBackground.width, informationBackgroundHeight);
						}
						
						if (informationFrame != null)
						{
							informationFrame.SetDimensions(informationFrame.width, informationFrameHeight);
						}
					}
				}
				
				if (a.intervalVolume > 0 && SaveData.instance.data.loginTotal % a.intervalVolume != 0) 
				{
					if (CheckLatestVersion(verCheck, newsCheck)) 
					{
						continue;
					}

					return;
				}
				else
				{
					// ユーザーごとに1度だけ表示する場合.
					if (a.isOneTimeOnly == (int)CheckBool.OFF) 
					{
						if (SaveData.instance.GetDialogOkIdList(a.id)) 
						{
							if (CheckLatestVersion(verCheck, newsCheck)) 
							{
								continue;
							}

							return;
						}
						else if (SaveData.instance.GetDialogNoIdList(a.id)) 
						{
							if (CheckLatestVersion(verCheck, newsCheck)) 
							{
								continue;
							}

							return;
						}
					}

					// 各所入場時、報酬の表示が1回のみ	＆＆	通知なしと表記されるまで間隔で通知する.
					if (!verCheck && !newsCheck)
					{
						int index = SaveData.instance.data.incentiveParam;
						int valueIndex = a.id - 1;
						int value = 1;
						
						if (a.isOneTimeOnly == (int)CheckBool.OFF && valueIndex >= 0) 
						{
							for (int n = 0; n < valueIndex; n++) 
							{
								value *= 10;
							}
							
							if (index >= value)
							{
								index /= value;
								if (index % 10 == 1)
								{
									if (CheckLatestVersion(verCheck, newsCheck)) 
									{
										continue;
									}

									return;
								}
							}
						}
					}

					// バージョンチェック用.
					if (verCheck) 
					{
						if (AppVersion >= a.intervalType) 
						{
							if (CheckLatestVersion(verCheck, newsCheck)) 
							{
								continue;
							}

							return;
						}

						positiveMessage.onClickFlag = false;
						positiveMessageVerCheck.onClickFlag = true;
					}
					// お知らせ用.
					else if (newsCheck) 
					{
						if (AppVersion >= a.intervalType) 
						{
							if (CheckLatestVersion(verCheck, newsCheck)) 
							{
								continue;
							}

							return;
						}

						positiveMessage.onClickFlag = true;
						positiveMessageVerCheck.onClickFlag = false;
					}
					// それ以外.
					else
					{
						if (a.intervalType >= SaveData.instance.data.stageStars.Count) 
						{
							if (CheckLatestVersion(verCheck, newsCheck)) 
							{
								continue;
							}

							return;
						}

						positiveMessage.onClickFlag = true;
						positiveMessageVerCheck.onClickFlag = false;
					}

					target = a;
					attributeIndex = i;
					
					break;
				}
			}
		}
		
		if (target == null || attributeIndex < 0) 
		{
			return;
		}
		
		informationDialogTitle.text = target.title;
		informationDialog.text = target.message;
		
		informationDialogPositiveObject.transform.localPosition = positivePos;
		informationDialogNegativeObject.transform.localPosition = negativePos;
		
		if (string.IsNullOrEmpty(target.textOk) || target.textCode == 2) 
		{
			// OKボタンがありません！
			informationDialogPositiveObject.SetActive(false);
			
			Vector3 vec = informationDialogNegativeObject.transform.localPosition;
			vec.x = 0.0f;
			informationDialogNegativeObject.transform.localPosition = vec; // ポジション変更
		}
		else 
		{
			// OKボタンです！
			informationDialogPositiveObject.SetActive(true);
			informationDialogPositiveLabel.text = target.textOk; // OKボタン関連.
		}

		if (string.IsNullOrEmpty(target.textNg) || target.textCode == 1) 
		{
			// NGボタンがありません！
			informationDialogNegativeObject.SetActive(false);
			
			Vector3 vec = informationDialogPositiveObject.transform.localPosition;
			vec.x = 0.0f;
			informationDialogPositiveObject.transform.localPosition = vec; // ポジション変更
		}
		else 
		{
			// NGボタンです！
			informationDialogNegativeObject.SetActive(true);
			informationDialogNegativeLabel.text = target.textNg; // NGボタン関連.
		}
		
		if (informationDialogCloseObject.activeSelf)
		{
			informationDialogPositiveObject.SetActive(false);
			informationDialogNegativeObject.SetActive(false);
		}
		
		if ((!string.IsNullOrEmpty(target.textOk) && target.textCode != 2) || 
		    (!string.IsNullOrEmpty(target.textNg) && target.textCode != 1)) 
		{
			informationDialog.Open();
		}
	}

	private void LoadIncentiveFlagFailure(JsonOperation jo)
	{
		Debug.Log ("LoadIncentiveFlagFailure");
		jo.DebugLog();
	}

	/// <summary>
	/// 最新バージョンがあるかどうか.
	/// </summary>
	/// <returns><c>true</c>, if latest version was checked, <c>false</c> otherwise.</returns>
	/// <param name="verCheck">If set to <c>true</c> ver check.</param>
	/// <param name="newsCheck">If set to <c>true</c> news check.</param>
	private bool CheckLatestVersion(bool verCheck, bool newsCheck)
	{
		if (verCheck) 
		{
			OpenInformationDialog (IncentiveParamsType.TitleNews.GetHashCode());
			
			return false;
		}
		
		if (newsCheck) 
		{
			OpenInformationDialog (IncentiveParamsType.TitleRate.GetHashCode());
			
			return false;
		}

		return true;
	}

	/// <summary>
	/// 次回からはこの告知を表示しない.
	/// </summary>
	private void CheckNewsLater()
	{
		newsLater = !newsLater;
		
		if (informationCheckSprite != null) 
		{
			informationCheckSprite.alpha = !newsLater ? 0.0f : 1.0f;
		}
	}
	
	private void SetNewsLater(int dispType)
	{
		if (dispType == IncentiveParamsType.TitleNews.GetHashCode() && newsLater) 
		{
			NewsLaterDay = IncentiveParamsType.TitleNews.GetHashCode();
		}
	}

	/// <summary>
	/// ポジティブボタン押した処理.
	/// </summary>
	private void InformationDialogPositive()
	{
		IncentiveFlag.Attribute attribute = incentiveFlag.incentive_list [attributeIndex];
		
		if (attribute.isOneTimeOnly == (int)CheckBool.OFF)
		{
			SaveData.instance.SaveDialogOkIdList(attribute.id, true);
		}
		
		// 各所入場時、報酬の表示が1回のみ	＆＆	通知なしと表記されるまで間隔で通知する.
		int index = SaveData.instance.data.incentiveParam;
		int valueIndex = attribute.id - 1;
		int value = 1;
		
		if (valueIndex >= 0) 
		{
			for (int i = 0; i < valueIndex; i++) 
			{
				value *= 10;
			}
			
			if (index >= value)
			{
				index /= value;
				
				// 0になったら初期化.
				if (index % 10 == 0) 
				{
					SaveData.instance.data.incentiveParam += value;
				}
			}
			else
			{
				SaveData.instance.data.incentiveParam += value;
			}
		}

		switch(attribute.incentiveType)
		{
		case 1:
			SaveData.instance.data.continuePoint += attribute.incentiveVolume;
			break;
		case 2:
			SaveData.instance.data.hammerPoint += attribute.incentiveVolume;
			break;
		case 3:
			SaveData.instance.data.chancePoint += attribute.incentiveVolume;
			break;
        case 21:
            SaveData.instance.data.diamondPoint += attribute.incentiveVolume;
            break;
        }

		#if !UNITY_EDITOR

		Application.OpenURL(attribute.url); // 指定URLへ飛ばす
		
		#endif
		
		SetNewsLater(attribute.dispType); // 次回からはこの告知を表示しない.
	}
	
	/// <summary>
	/// ニュートラルボタン押した処理.
	/// </summary>
	private void InformationDialogNeutral()
	{
		
	}
	
	/// <summary>
	/// ネガティブボタン押した処理.
	/// </summary>
	private void InformationDialogNegative()
	{
		IncentiveFlag.Attribute attribute = incentiveFlag.incentive_list [attributeIndex];
		
		if (attribute.isOneTimeOnly == (int)CheckBool.OFF)
		{
			SaveData.instance.SaveDialogNoIdList(attribute.id);
		}
		
		SetNewsLater(attribute.dispType); // 次回からはこの告知を表示しない.
	}

	/// <summary>
	/// アプリを綴じらんない場合に発生するタイマー処理
	/// </summary>
	private void SetNotification()
	{
		// 以前の通知を削除て付け直す
		InitNotification();

		if(Parameters == null && Parameters.Length <= 0)
		{
			return;
		}
		
		// チャレンジステージが回復した時．
		
		Cross.Android.Notification.Parameter param = Parameters[0];
		if (param != null && !SaveData.instance.data.notificationFlag &&
		    SaveData.instance.data.chancePoint < (ChancePointMax + SaveData.instance.data.addChance))
		{
			// カウント計算.
			float timer = (ChancePointMax + SaveData.instance.data.addChance) - SaveData.instance.data.chancePoint - 1;
			
			timer *= ChallengeStageSpan;
			timer += SaveData.instance.data.addChanceTimer;
			
			long calculateTimer = (long)(timer * 1000.0f);
			
			Cross.Android.Notification.SetNotificationSchedule(param.id,
				LocalizationCustom.Get(param.ticker, LocalizationCustom.LocalizeType.Normal),
				LocalizationCustom.Get(param.title, LocalizationCustom.LocalizeType.Normal),
				LocalizationCustom.Get(param.text, LocalizationCustom.LocalizeType.Normal),
				calculateTimer);
		}

		if (Parameters.Length <= 1)
		{
			return;
		}
			
		// メッセージ①
		param = Parameters[1];
		if (param != null && SaveData.instance.data.pushNotificationFlag)
		{
			Cross.Android.Notification.SetNotificationSchedule(param.id,
				LocalizationCustom.Get(param.ticker, LocalizationCustom.LocalizeType.Normal),
				LocalizationCustom.Get(param.title, LocalizationCustom.LocalizeType.Normal),
				LocalizationCustom.Get(param.text, LocalizationCustom.LocalizeType.Normal),
				param.when, param.time);
		}

		if (Parameters.Length <= 2)
		{
			return;
		}

		// メッセージ②
		param = Parameters[2];
		if (param != null && SaveData.instance.data.pushNotificationFlag)
		{
			Cross.Android.Notification.SetNotificationSchedule(param.id,
				LocalizationCustom.Get(param.ticker, LocalizationCustom.LocalizeType.Normal),
				LocalizationCustom.Get(param.title, LocalizationCustom.LocalizeType.Normal),
				LocalizationCustom.Get(param.text, LocalizationCustom.LocalizeType.Normal),
				param.when, param.time);
		}

		// キッチンの調理完了
		SetHarvestNotification(3, SaveData.HarvestNotificationType.Kitchen, SaveData.instance.GetCareBuildingItemRestTime (false));

		// 食事の終了
		SetHarvestNotification(4, SaveData.HarvestNotificationType.FinishEat, SaveData.instance.GetRestaurantOrderRestTime ());
		
		// 新しいお客さん
		SetHarvestNotification(5, SaveData.HarvestNotificationType.NewGuest, SaveData.instance.GetTableRestCoolTime ());
		
		// ルーレット
		SetHarvestNotification(6, SaveData.HarvestNotificationType.Roulette, SaveData.instance.data.rouletteVideoTimer);

		// ベビーが生まれた.
		if (Parameters.Length <= 7)
		{
			return;
		}
		param = Parameters[7];
		if (param != null && SaveData.instance.data.pushNotificationFlag && SaveData.instance.data.babySeedNum > 0 && SaveData.instance.data.babyNotificationFlag) 
		{
			// ベビーが生まれるまでの計算.
			float timer = SaveData.instance.data.babyCoolTime;
			BabyroomManager.LoadCurrentBabyCare ();
			
			if (BabyroomManager.CurrentBabyCare != null) 
			{
				int override_cool_time_second = BabyroomManager.CurrentBabyCare.coolTimeSecond;
				
				for (int i = 1, ie = SaveData.instance.data.babySeedNum; i < ie; i++) 
				{
					timer += override_cool_time_second;
				}
			}
			
			long calculateTimer = (long)(timer * 1000.0f);
			
			Cross.Android.Notification.SetNotificationSchedule(param.id,
				LocalizationCustom.Get(param.ticker, LocalizationCustom.LocalizeType.Normal),
				LocalizationCustom.Get(param.title, LocalizationCustom.LocalizeType.Normal),
				LocalizationCustom.Get(param.text, LocalizationCustom.LocalizeType.Normal),
				calculateTimer);
		}
	}

	/// <summary>
	/// 時間調理での通知.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="harvestNotificationType">Harvest notification type.</param>
	/// <param name="restTime">Rest time.</param>
	private void SetHarvestNotification(int index, SaveData.HarvestNotificationType harvestNotificationType, float restTime)
	{
		if (Parameters.Length <= index)
		{
			return;
		}

		Cross.Android.Notification.Parameter param = Parameters[index];
		if (param != null && SaveData.instance.GetHarvestNotification(harvestNotificationType) && restTime >= RestTimeMin && restTime > 0)
		{
			long calculateTimer = (long)(restTime * 1000.0f);
			
			Cross.Android.Notification.SetNotificationSchedule(param.id,
				LocalizationCustom.Get(param.ticker, LocalizationCustom.LocalizeType.Normal),
				LocalizationCustom.Get(param.title, LocalizationCustom.LocalizeType.Normal),
				LocalizationCustom.Get(param.text, LocalizationCustom.LocalizeType.Normal),
				calculateTimer);
		}
	}

	/// <summary>
	/// まだ遊べます通知のための初期化．
	/// </summary>
	private void InitNotification()
	{
		// 全ての通知をキャンセル．
		Cross.Android.Notification.CancelNotificationAll ();
		
		for (int i = 0, ie = Parameters.Length; i < ie; i++) 
		{
			if (Parameters [i] == null) 
			{
				continue;
			}

			Cross.Android.Notification.CancelNotificationSchedule (Parameters [i].id);
		}
	}


	private void OpenTwitter()
	{

	}
	
	/// <summary>
	/// 保存キー.
	/// </summary>
	public const string settingLanguageKey = "Setting_Language_Key"; // 表記テキスト
	public const string settingButtonLanguageKey = "Setting_Language_Button_Key"; //		　ボタンテキスト
	public const string DefaultLanguage = "English";
	
	#region　Languate Setting.
	
	/// <summary>
	/// 初期化したかどうかのフラグ保存キー.
	/// </summary>
	public const string settingInitLanguageFlagKey = "Setting_Language_Init_Flag_Key"; 
	public bool SettingInitLanguageFlag
	{
		get
		{
			return PlayerPrefs.HasKey(settingInitLanguageFlagKey);
		}
		set
		{
			if (value) 
			{
				PlayerPrefs.SetInt(settingInitLanguageFlagKey, 1);
			}
			else 
			{
				PlayerPrefs.DeleteKey(settingInitLanguageFlagKey);
			}
		}
	}
	
	/// <summary>
	/// 言語設定.
	/// </summary>
	private void InitLanguage()
	{
		if (SettingInitLanguageFlag)
		{
			return;
		}

		SettingInitLanguageFlag = true;
		SetLanguage(LocalizationCustom.LocalizeType.Normal, settingLanguageKey);
		SetLanguage(LocalizationCustom.LocalizeType.Button, settingButtonLanguageKey);
	}
	
	private void SetLanguage(LocalizationCustom.LocalizeType type, string key)
	{
		if (string.IsNullOrEmpty (Global.country)) 
		{
			return;
		}

		if (!PlayerPrefs.HasKey(key))  
		{
			if (Global.country.ToLower() == "jp")
			{
				LocalizationCustom.SetLanguage("Japanese", type);
			}
			else if (Global.country.ToLower() == "us")
			{
				LocalizationCustom.SetLanguage(DefaultLanguage, type);
			}
			else if (Global.country.ToLower() == "cn")
			{
				LocalizationCustom.SetLanguage("Chinese", type);
			}
			else if (Global.country.ToLower() == "tw")
			{
				LocalizationCustom.SetLanguage("Taiwan", type);
			}
			else 
			{
				LocalizationCustom.SetLanguage(DefaultLanguage, type);
			}
		}
		else 
		{
			if (Global.country.ToLower() == "jp" || Global.country.ToLower() == "us") 
			{
				int languageType = PlayerPrefs.GetInt(key); // デフォルト日本語.
				
				if (languageType == 0)
				{
					LocalizationCustom.SetLanguage("Japanese", type);
				}
				else if (languageType == 1)
				{
					LocalizationCustom.SetLanguage(DefaultLanguage, type);
				}
				else
				{
					LocalizationCustom.SetLanguage(DefaultLanguage, type);
				}
			}
			else if (Global.country.ToLower() == "cn")
			{
				LocalizationCustom.SetLanguage("Chinese", type);
			}
			else if (Global.country.ToLower() == "tw")
			{
				LocalizationCustom.SetLanguage("Taiwan", type);
			}
			else 
			{
				LocalizationCustom.SetLanguage(DefaultLanguage, type);
			}
		}
	}
	#endregion
	
	/// <summary>
	/// ツイートボタンのラベル取得.
	/// </summary>
	/// <returns>The tweet button label.</returns>
	public string GetTweetButtonLabel()
	{
		return LocalizationCustom.Get("460", LocalizationCustom.LocalizeType.Button);
	}

	/// <summary>
	/// ステージプレイロック初期化.
	/// </summary>
	private void InitStagePlayLockTimer()
	{
		
	}
	
	/// <summary>
	/// ステージプレイロック更新.
	/// </summary>
	private void UpdateStagePlayLockTimer()
	{
		
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	public void Finish()
	{
		ApplicationQuit();
	}
		
	/// <summary>
	/// Tapjoy経由イベントメッセージ表示.
	/// </summary>
	public void OpenTapJoyMessage(int tapPoints)
	{
		tapJoyMessageObject.SetActive(true);
		tapJoyMessageWindowTitle.text = LocalizationCustom.Get("407", LocalizationCustom.LocalizeType.Normal) + LocalizationCustom.Get("49", LocalizationCustom.LocalizeType.Normal) + LocalizationCustom.Get("408", LocalizationCustom.LocalizeType.Normal);
		tapJoyMessageWindow.text = "x" + tapPoints;
		tapJoyMessageWindow.openFlag = true;
	}

	/// <summary>
	/// Tapjoy経由イベントメッセージを閉じる.
	/// </summary>
	public void FinishTapJoyMessage()
	{
		tapJoyMessageObject.SetActive(false);
	}

	private void InitReferrerAd()
	{
		int referrerType =  InstallReferrer.LoadType();
		if(referrerType != -1)
		{
			LoadAdReffereType(referrerType);
		}else
		{
			InstallReferrer.SaveEvent -= LoadAdReffereType;
			InstallReferrer.SaveEvent += LoadAdReffereType;
		}
	}
	
	private void LoadAdReffereType(int referrerType)
	{
		JsonOperation jo = JsonManager.Create(URL.LoadAdReferrerType, 
			                   LoadAdReffereTypeSuccess, LoadAdReffereTypeFailure,null,
			                   "device_id",Global.deviceId);
		jo.Start();
	}
	
	private void LoadAdReffereTypeSuccess(JsonOperation jo)
	{
		AdReferrerType item = jo.GetJson<AdReferrerType>();
		InstallReferrer.SaveEvent -= LoadAdReffereType;
		InstallReferrer.ResetType();
		if(item == null || item.referrerTypeList == null || item.referrerTypeList.Length <= 0 )
		{
			return;
		}
		
		for(int i = 0, ie = item.referrerTypeList.Length;i < ie; i++)
		{
			if(InstallReferrer.ReferrerType == item.referrerTypeList[i].referrerType)
			{
				adReferrerFlag = true;
				referrerInterstitial.gameObject.SetActive(true);
			
				referrerInterstitial.Play(result => 
				{
					if(result)
					{
						backbuttonAdFlag = true;
					}

					ReferrerInterstitialResult(result);
				});

				break;
			}
		}
	}

	public void ReferrerInterstitialResult(bool result)
	{
		if(!result)
		{
			adReferrerFlag = false;
			backbuttonAdFlag = false;
		}
	}

	private void LoadAdReffereTypeFailure(JsonOperation jo)
	{
	}

	public bool DisplayFillter
	{
		set
		{
			if (displayFillter == null) 
			{
				return;
			}
			
			displayFillter.SetActive (value);
			
			if (value) 
			{
				displayFillterTimer = DisplayFillterTime;
			}
			else
			{
				displayFillterTimer = 0f;
			}
		}
	}
	private const float DisplayFillterTime = 3f;

	private void UpdateDisplayFillter()
	{
		if (displayFillterTimer > 0f) 
		{
			displayFillterTimer -= Time.deltaTime;
			if (displayFillterTimer <= 0f) 
			{
				
				DisplayFillter = false;
			}
		}
	}

	/// <summary>
	/// スペシャル広告初期化.
	/// </summary>
	private void InitSpecialAd()
	{
		if (specialAd != null) 
		{
			specialAd.Load();
		}
	}

	/// <summary>
	/// スペシャル広告再生.
	/// </summary>
	public void PlaySpecialAd(Cross.AdSetting adSetting)
	{
		if (SaveData.instance.data.stageStars.Count < DiamondShop.AdDispStage - 1) 
		{
			return;
		}

		specialAdPlay = true;
		specialAd.adSetting = adSetting;	//通常広告
		if(SaveData.instance.data.isPurchase != 0)
		{
			//過去に課金してたら
			switch(adSetting){
			case AdSetting.ScreenSwitchingInterstitical:
				specialAd.adSetting = AdSetting.PurchaseScreenSwitchingInterstitical;
				break;
			case AdSetting.PlaygroundSwitchingInterstitical:
				specialAd.adSetting = AdSetting.PurchasePlaygroundSwitchingInterstitical;
				break;
			}
		}else if(DiamondShop.AdUserCheck)
		{
			//課金ユーザー訴求リワード
			specialAd.adSetting = AdSetting.RewardInterstitial;
		}
	}

	public void PlaySpecialAd(int index)
	{
		PlaySpecialAd((AdSetting)((int)AdSetting.PurchaseScreenSwitchingInterstitical + index));
	}

	/// <summary>
	/// スペシャル広告更新.
	/// </summary>
	private void UpdateSpecialAd()
	{
		if (!AdManager.IsLoaded || specialAd == null || !specialAdPlay) 
		{
			return;
		}

		specialAdPlay = false;
		specialAd.Show(result =>
		{
			InitSpecialAd();
		});
	}

	/// <summary>
	/// 外部エラー報告用の情報を更新する.
	/// </summary>
	public void UpdateUserOuchiInfo()
	{
	}
	
	/// <summary>
	/// 使われている家具情報をセットする.
	/// </summary>
	private string SetUseFurnitureData(ORMAccess.CategoryType category, bool posSave, int itemNum)
	{		
		string msg = string.Empty;
		
		List<Tbl_User_Item> dataList = SaveData.instance.oRMAccess.GetDataItemList(category, ORMAccess.UseFlagType.Cage1);
		for (int i = 0, ie = dataList.Count; i < ie; i++)
		{
			if (dataList[i] == null)
			{
				continue;
			}
			
			msg += dataList[i].item_id;
			
			if (posSave)
			{
				if (dataList[i].state05 == 0)
				{
					msg += "_-9999";
					msg += "_-9999";
				}
				else
				{
					msg += "_" + dataList[i].state01;
					msg += "_" + dataList[i].state02;
				}
			}
			
			msg = msg + "_";
			
			itemNum--;
			
			if (itemNum <= 0)
			{
				break;
			}
		}
		
		for (int i = 0; i < itemNum; i++)
		{
			msg += "-1";
			
			if (posSave)
			{
				msg += "_-9999_-9999";
			}
			
			msg = msg + "_";
		}
		
		if (!string.IsNullOrEmpty (msg)) 
		{
			msg = msg.TrimEnd ('_');
		}

		return msg;
	}
	
	/// <summary>
	/// ユニティアドのマネージャー関連.
	/// </summary>
	private void UpdateUnityAdsManager()
	{
		if (!DiamondShop.GetUnityAdsActiveAll () && !RouletteManager.RouletteBonusFlag && !videoActiveTrue)
			return;
		SetVideoRiward ();
	}

	public void SetVideoRiward()
	{
		if (_video == null) 
			return;
		
		if (!_video.activeSelf)
		{
			_video.SetActive (true);
			AdfurikunMovieRewardUtility.instance.setMovieRewardSrcObject(this.gameObject);
		}
	}

	public void SetVideoRiwardEndAction(Action action)
	{
		admobVideoMediationManager.SetAction (action);
		this.adfurikunAction = action;
	}

	public void ShowVideoRiward()
	{
		if (DiamondShop.AdFurikunParcent > UnityEngine.Random.Range (0, 100))
		{
			if (AdfurikunMovieRewardUtility.instance.isPreparedMovieReward ())
			{
				AdfurikunMovieRewardUtility.instance.playMovieReward ();
			}
			else 
			{
				admobVideoMediationManager.Show ();
			}
		}
		else 
		{
			admobVideoMediationManager.Show ();
		}
	}

	void MovieRewardCallback(ArrayList vars)
	{
		int type = (int)vars[0];
		string reward_name = (string)vars[1];
		string reward_num = (string)vars[2];
		
		AdfurikunMovieRewardUtility.ADF_MovieStatus status = (AdfurikunMovieRewardUtility.ADF_MovieStatus)type;

		switch (status)
		{
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying:		//動画アプリ再生開始
			{

				
				break;
			}
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.PlayError:			//動画アプリ再生エラー
			{

				break;
			}
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying:	//動画アプリ再生終了
			{
				Screen.orientation = ScreenOrientation.Portrait;
				adfurikunAction.Invoke ();
				break;
			}
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.CloseFinished:		//動画アプリ再生終了時にクローズ
			{
				

				break;
			}
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.CloseUnfinished:	//動画アプリ再生完了前にクローズ
			{
				
				Screen.orientation = ScreenOrientation.Portrait;
				break;
			}
			default:
			{
				break;
			}
		}
	}

	/// <summary>
	/// 最初のユーザー用ハムスターフラグがたっている場合.
	/// </summary>
	private void UpdateFirstUser()
	{
		if (FirstUserFlag && !FirstHamsterGetFlag) 
		{
			if (SceneManager.GetActiveScene().name == "Title" && !TitleManager.SceneChangeFlag)
			{
				SaveData.instance.data.cageStartFlag = true;
				FirstHamsterGetFlag = true;
			}
		}
	}
	private static bool FirstHamsterGetFlag = false;

	/// <summary>
	/// バナー広告表示.
	/// </summary>
	[SerializeField]
	BannerAdCheck bannerAdCheck;

	public void SetBannerAdCheck()
	{
		if (bannerAdCheck == null)
			return;
		bannerAdCheck.Set ();
	}

	[SerializeField]
	GoogleMobileAdScript admobIOS;
	public void SetIOSBanner(bool active)
	{
		if (admobIOS == null)
			return;

		admobIOS.SetBannerActive(active);
	}

	#region Billing
	
	// ゲーム画面での課金でのオブジェクト生成タイプ用.
	public Action purchaseAction; 
	
	JALNEDOR.Purchase.ProductJson productJson;

	public void InitPurchase(Action action)
	{
		purchaseAction = null;
		purchaseAction = action;
		JALNEDOR.Purchase.PurchaseManager.Initialize (instance, Global.deviceId);
	}
	
	public void OnInitializeSeccess(ProductJson json){
		productJson = json;
		if(purchaseAction != null)
		{
			purchaseAction();
			purchaseAction = null;
		}
	}
	public void OnInitializeFailed(string error){}
	
	public void OnProcessPurchase(PurchaseEventArgs purchaseEventArgs){}
	
	public void OnPurchaseSeccess(PurchaseJson purchaseJson)
	{
		BuySuccessDiamond(purchaseJson);
	}

	public Action buySuccessAction;
	/// <summary>
	/// ダイアログ生成用
	/// </summary>
	/// <param name="action">Action.</param>
	public void SetBuySuccessAction(Action action)
	{
		buySuccessAction = null;
		buySuccessAction = action;
	}

	private void BuySuccessDiamond(PurchaseJson purchaseJson)
	{
		DiamondShop.DiamondInfo target = DiamondShop.GetDiamondInfo (purchaseJson.productId);
		if (target == null) 
		{
			return;
		}

		SaveData.instance.data.diamondPoint += target.num;
		SaveData.instance.data.isPurchase += 1;
		SaveData.instance.Save ();


		if(buySuccessAction != null)
		{
			buySuccessAction();
			buySuccessAction = null;
		}
		try
		{
			JALNEDOR.GoogleAnalytics.GoogleAnalyticsManager.LogTransaction(purchaseJson.productId,purchaseJson.productId,target.valueJP,0,0,"JPY");
			AppsFlyerCustom.Purchase(target.valueJP);
		}catch{}
	}

	private string productIdWork = string.Empty;
	public void Purchase()
	{
		Purchase(productIdWork, false);
	}

	public void Purchase(string productId, bool init = true,Action buySuccessAction = null)
	{
		int id = -1;
		if(productJson == null || productJson.productList == null || productJson.productList.Length <= 0)
		{
			if(init)
			{
				productIdWork = productId;
				InitPurchase(Purchase);
			}
			return;	
		}
		
		for(int i = 0, ie = productJson.productList.Length; i < ie; i++)
		{
			if (productJson.productList[i] == null)
			{
				continue;
			}

			if(productJson.productList[i].productId == productId)
			{
				id = i + 1;
				break;
			}
		}
		if(id > 0)
		{
			SetBuySuccessAction(buySuccessAction);
			JALNEDOR.Purchase.PurchaseManager.Purchase (id);
		}
	}
	public void OnPurchaseFailed(string error){}
	public void OnRegisterPurchaseDeferred(Product product){}
	public void OnRestoreTransactionsSuccess(bool result){}
	public void OnRestoreTransactionsFailed(string error){}
	#endregion

	public void SetChallengeStage()
	{
		List<int> starsList = WorldManager.GetStageStars ();
		if (starsList.Count >= ChallengeStageExistStage) 
		{
			List<int> stageNumList = new List<int>();

			for (int i = 0, ie = starsList.Count; i < ie; i++) 
			{
				if (starsList [i] >= 3 && i + 1 > ChallengeStageExistStage) 
				{
					stageNumList.Add (i + 1);
				}
			}

			if (stageNumList.Count > 0) 
			{
				int challengeStageId = 0;

				while (true) 
				{
					challengeStageId = stageNumList [UnityEngine.Random.Range (0, stageNumList.Count)];

					if (challengeStageId != SaveData.instance.data.challengeStageId || stageNumList.Count == 1) 
					{
						break;
					}
				}

				SaveData.instance.data.challengeStageId = challengeStageId;
			}
		}

		SaveData.instance.data.challengeStageTimer = ChallengeStageSpan;
	}

	#region Crash

	/// <summary>
	/// クラッシュが起こっていないかを検出する.
	/// </summary>
	private void CheckCrash()
	{
		if (SaveData.instance != null && SaveData.instance.data != null) 
		{
			if (SaveData.instance.data.loginTime > 0) 
			{
				System.DateTime dt = System.DateTime.Now;
				float dSpan = (float)((dt.Ticks - SaveData.instance.data.loginTime) / TimeSpan.TicksPerSecond);
				if ((int)dSpan <= CrashTime) 
				{
					string deviceModel = SystemInfo.deviceModel;
					
					JsonOperation jo = JsonManager.Create (URL.SendCrashLog,
					(jo2) =>
					{
					},
					(jo2) =>
					{
					},
					null,
					PotDeviceId, 
					Global.deviceId,
					PotSpan, 
					((int)dSpan).ToString(),
					PotModel, 
					deviceModel,
					PotOS, 
					SystemInfo.operatingSystem
					);
					jo.Start();
				}
			}
			
			SaveData.instance.data.loginTime = System.DateTime.Now.Ticks;
			Tbl_Data_Str tbl_Data_Str = SaveData.instance.oRMAccess.GetDataStr(Tbl_Data_Str.Category.Save);
				
			if (tbl_Data_Str == null) 
			{
				SaveData.instance.oRMAccess.InsertDataStr2(Tbl_Data_Str.Category.Save, SaveData.instance.data.loginTime.ToString());
			}
			else 
			{
				SaveData.instance.oRMAccess.UpdateDataStr2(Tbl_Data_Str.Category.Save, SaveData.instance.data.loginTime.ToString());
			}
		}
	}

	private const int CrashTime = 600;
	private const string PotDeviceId = "deviceId";
	private const string PotSpan = "span";
	private const string PotModel = "model";
	private const string PotOS = "os";
	#endregion

	#region Challenge Stage
	private const float ChallengeStageSpan = 1800.0f;

	/// <summary>
	/// チャレンジステージが出現するのに必要なステージ数.
	/// </summary>
	private const int ChallengeStageExistStage = 10;

	/// <summary>
	/// チャンスポイントの基本最大値.
	/// </summary>
	private const int ChancePointMax = 5;

	/// <summary>
	/// サーバーへ送るアプリのバージョン.
	/// </summary>
	private const int AppVersion = 37;
	#endregion
}
