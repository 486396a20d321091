/*
 * Drives one cat as a frame-timed state machine. Each MotionType indexes a row of catMotion:
 * UpdateMotion swaps that row's sprite suffixes on a timer, and UpdateMove runs the row's
 * MoveAction, chosen in SetMoveAction, every frame until its time runs out and the next motion is
 * picked. Sprites come through the nested SpriteLoader, which reads cat 1 from Resources and every
 * other cat from an asset bundle named by the first two underscore-separated parts of the sprite
 * name. Touch handlers turn taps into strokes and a half-second hold into a pick-up that follows
 * the finger, feeding counters, experience and affection into SaveData. Care furniture takes the
 * cat over between StartCare and FinishCare, and other cats in the cage read flags such as
 * catchFlag, toyFlag and toySeeFlag back through the cage manager's cat list.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class CatManager : MonoBehaviour
{
	/// <summary>
	/// Handed to the asset bundle loader, with each bundle URL, as the bundle version.
	/// </summary>
	public const int AssetBundleVersion = 2;

	/// <summary>
	/// Also reused in UpdateHurdle as the normalized-time threshold 0.7, at which sprite animation
	/// resumes.
	/// </summary>
	public const float BabyScale = 0.7f;

	public const int StrokeTiredNum = 500;

	/// <summary>
	/// Prefix of every sprite name: SpriteName appends catNo and a motion suffix, e.g. catNo 3 with
	/// suffix "_5" gives "chara_3_5".
	/// </summary>
	public const string ImageName = "chara_";
	private const float RandomMotionTimeRatio = 0.5f;
	/// <summary>
	/// Speed ranges for SetRandomVelocity. A random value in [-25, 25] is pushed another 25 away
	/// from zero, so each axis ends up between 25 and 50 units per second in size before the
	/// multiplier.
	/// </summary>
	private const float MaxSpeedX = 25f;
	private const float MaxSpeedY = 25f;
	private const float MinSpeedX = 25f;
	private const float MinSpeedY = 25f;
	/// <summary>
	/// Tap distance above which SetTouchVelocity picks TouchRun instead of TouchWalk.
	/// </summary>
	private const float DistanceRun = 300f;
	/// <summary>
	/// Speed cap in SetTouchVelocity. A tap 900 units away would need 600 per second over
	/// TouchRun's 1.5 s, so it is cut to 450 and the cat covers 675 units in the tap's direction.
	/// </summary>
	private const float MaxRunVelocity = 450f;
	private const float FatWaklSpeed = 50f;
	/// <summary>
	/// UpdateLook flips the facing every motionTime / LookNum seconds, so a look of any length
	/// turns four times.
	/// </summary>
	private const float LookNum = 4f;
	public const float DepthMax = 100f;
	/// <summary>
	/// Bounds used by CheckCollisionWall, in the cat's parent-local units.
	/// </summary>
	public const float WallX = 1420f;
	public const float WallT = 720f;
	public const float WallB = -720f;
	private const float CatchLimit = 0.5f;
	private const float MedicineRotZ = 8f;

	/// <summary>
	/// Running totals across all cats, incremented on each counted stroke or meal and passed to
	/// AchieveManager to test achievements.
	/// </summary>
	public static int StrokeNum = -1;
	public static int EatNum = -1;
	// 愛情度MAX数
	public static int LoveMaxNum = 0;
	/// <summary>
	/// Tint applied while the cat is held. InitStationary and SetStroke set the colour back to
	/// white.
	/// </summary>
	private static Color alphaHalf = new Color(1, 1, 1, 0.5f);

	/// <summary>
	/// One row of the motion table. Rows are reached only by casting a MotionType to int, so the
	/// table must list rows in exactly the enum's order. Times are in seconds. Care rows use -1 and
	/// rely on a MoveAction that never calls UpdateMotionTime, so they last until another
	/// ChangeMotion.
	/// </summary>
	[Serializable]
	public class Motion
	{
		//動作ニックネーム
		public string motionName;
		//画像表示時間
		public float changeTime;
		//行動時間
		public float motionTime;
		//行動時間ランダム
		public bool motionTimeRandom;
		//行動完了後繰り返すかどうか
		public bool loop;
		// 次の動作
		public MotionType nextMotionType;
		//スプライトリスト
		public List<string> spriteNameList;
		//移動処理
		public Action MoveAction;

		public Animator animator;
	}

	/// <summary>
	/// Values are indices into catMotion: adding or moving a value needs a matching row at the same
	/// position. ChangeMotionRandom draws from None up to, but not including, Max, which covers the
	/// six rows None, Look, Walk, Run, Sleep and Scratch. RandomType has no row and serves only as
	/// a nextMotionType marker meaning "pick a random motion".
	/// </summary>
	public enum MotionType
	{
		Stroke = 0,			//なでられた
		Eat = 1,			//食べる
		WakeUp = 2,			//起きる
		StrokeStomach = 3,	//撫でられた
		DrinkWater = 4,		//水飲む
		Stroll = 5,			//お散歩
		Angry = 6,			//怒る
		TouchWalk = 7,		//タッチされて歩く(猫とのふれあいモード)
		TouchRun = 8,		//タッチされて走る(猫とのふれあいモード)

		SeeToy = 9,			//おもちゃを見る(猫とのふれあいモード)

		ChaseToy = 10,		//おもちゃを追いかける(猫とのふれあいモード)

		Hurdle = 11,		//ハードル(猫とのふれあいモード)
		FatAngry = 12,		//満腹怒り
		FatNone = 13,		//満腹立ち
		FatWalk = 14,		//満腹歩き
		Wheel = 15,			//滑車を回す
		GiveUp = 16,		//目が回る

		House = 17,			//巣に戻る
		Slide = 18,			//滑り台を滑る
		Swing = 19,			//ブランコ

		Medicine = 20,		//病気の薬

		Care1 = 21,			//お世話(猫ベッド)
		Care2 = 22,			//お世話(スタンドおもちゃ)
		Care3 = 23,			//お世話(エサ皿)
		Care4_Stop = 24,			//お世話(キャットタワー)-止まる
		Care4_Up = 25,				//お世話(キャットタワー)-上る
		Care4_Down = 26,			//お世話(キャットタワー)-下りる
		Care5 = 27,			//お世話(爪とぎ)
		Care6_1 = 28,		//お世話(風呂)1
		Care6_2 = 29,		//お世話(風呂)2
		FinishCare = 30,	//お世話完了

		OrderSleep = 31,			//眠る(オーダー用)
		BabyEat = 32,		//食べる(ベビー)

		Catch = 33,			//つかまれとる
		None = 34,
		Look = 35,
		Walk = 36,
		Run = 37,
		Sleep = 38,
		Scratch = 39,
		Max = 40,

		RandomType = 41,//ランダムの種類(nextMotionTypeに設定できないように)

		Happy = Stroke,		//喜ぶ(なでられたと同じ動作)
		Sad = GiveUp,		//悲しむ(目がまわると同じ動作)
	}

	/// <summary>
	/// 一覧のアイコン種別(猫の use_flag)
	/// </summary>
	public enum IconType
	{
		Delete = (int)ORMAccess.UseFlagType.Sell,	//手放した(一覧に出さない)
	}

	/// <summary>
	/// 成長種別(ベビールームで育った子は個体番号1)
	/// </summary>
	public enum GrowthType
	{
		Adult = 0,	//大人
		Child = 1,	//ベビールームで育った子
	}

	public CageManager cageManager;

	/// <summary>
	/// Renderer the loader writes into. The sign of its x scale is also the facing that GetReverce
	/// reads and SetReverce changes.
	/// </summary>
	public SpriteRenderer catSprite;
	public SpriteRenderer heartSprite;
	public SpriteRenderer fukidasiSprite;
	public SpriteRenderer feelingSprite;

	/// <summary>
	/// Touch collider. UpdateCityStroke enables or disables it every frame, and care and bed sleep
	/// switch it off.
	/// </summary>
	public BoxCollider boxCollider;
	public BoxCollider expBoxCollider;

    /// <summary>
    /// Used by UpdateCatch to turn a touch's screen position into world space, and by
    /// GetWorldPosFromTargetCamera as the source view.
    /// </summary>
    public new Camera camera;

	private SpriteLoader _spriteLoader;
	/// <summary>
	/// Copied once from PostManager.VisitMode in Initialize. When set, strokes and meals skip
	/// counting and saving.
	/// </summary>
	private bool visitMode;

	/// <summary>
	/// Set once in Initialize from the active scene name. While it is true, CatTileCheck does
	/// nothing.
	/// </summary>
	private bool isBabyroom;

	/// <summary>
	/// True between StartCare and FinishCare. Stroking, collider enabling, wall pushes and idle
	/// returns all check it so the furniture stays in control.
	/// </summary>
	public bool careFlag;
	public bool cookingFlag;
	private FurnitureManager careFurniture;

	/// <summary>
	/// Position at the start of each Update. It is restored after UpdateMove when posStopFlag is
	/// set, so the cat animates in place.
	/// </summary>
	private Vector3 beforePos;
	private Touch touch;
	/// <summary>
	/// Step counters for the cat tower and bath care cycles, advanced by UpdateCare4 and
	/// UpdateCare6 and reset in StartCare.
	/// </summary>
	private int towerAnimIdx;
	private int bathAnimIdx;

	public int strokeLoveNum = 10000;
	public int eatLoveNum = 500;

	/// <summary>
	/// Loads one sprite into a fixed renderer and receives the asset bundle loader's callbacks.
	/// Load records SpriteName before anything else, because CommonResult later looks the sprite up
	/// by that name in the loaded bundle.
	/// </summary>
	public class SpriteLoader : JALNEDOR.AssetBundle.IAssetBundleLoadEvent
	{
		public SpriteLoader(string url, int version, SpriteRenderer spriteRenderer)
		{
			Url = url;
			Version = version;
			SpriteRenderer = spriteRenderer;
		}
		
		public SpriteRenderer SpriteRenderer { get; private set; }
		public string Url { get; private set; }
		public int Version { get; private set; }
		public string SpriteName { get; private set; }
		
		public void Load(string spriteName)
		{
			SpriteName = spriteName;

			// Cat 1 is matched by the "chara_1_" prefix. The trailing underscore keeps names such
			// as "chara_12_4" out of this branch.
			if(SpriteName.Contains("chara_1_"))
			{
				Sprite sprite = Resources.Load<Sprite>("Sprite/Animal/chara_1/" + SpriteName);
				SpriteRenderer.sprite = sprite;
				return;
			}

			// "_" で分割してファイル名を抽出
			int count = 0;
			// Copies characters up to the second underscore, so "chara_3_10" gives the bundle name
			// "chara_3". A name with fewer than two underscores is used whole.
			var stringBuilder = new System.Text.StringBuilder();
			string targetString;

			for(int i = 0, max = spriteName.Length; i < max; i++)
			{
				var c = spriteName[i];
				
				if(c == '_')
				{
					count++;
					if(count > 1)
					{
						break;
					}
				}
				stringBuilder.Append(c);
			}
			targetString = stringBuilder.ToString();
			// The result comes back through the load-event methods below. CommonResult reads
			// SpriteName when the result arrives, not when the request was made.
			JALNEDOR.AssetBundle.AssetBundleLoaderManager.LoadAssetBundleFromCacheOrDownload(this, Url + targetString, Version);
		}

		/// <summary>
		/// Builds the name from numbers directly, e.g. target 4 and animation 1 give "chara_4_1" in
		/// bundle "chara_4". Target 1 again loads from Resources.
		/// </summary>
		public void Load(int target, int animation)
		{
			SpriteName = ImageName + target + "_" + animation;

			if(target == 1)
			{
				Sprite sprite = Resources.Load<Sprite>("Sprite/Animal/chara_1/" + SpriteName);
				SpriteRenderer.sprite = sprite;
				return;
			}

			// "_" で分割してファイル名を抽出
			int count = 0;
			var stringBuilder = new System.Text.StringBuilder();
			string targetString;
			
			for(int i = 0, max = SpriteName.Length; i < max; i++)
			{
				var c = SpriteName[i];
				
				if(c == '_')
				{
					count++;
					if(count > 1)
					{
						break;
					}
				}
				stringBuilder.Append(c);
			}
			targetString = stringBuilder.ToString();
			JALNEDOR.AssetBundle.AssetBundleLoaderManager.LoadAssetBundleFromCacheOrDownload(this, Url + targetString, Version);
		}

		public void OnStart(JALNEDOR.AssetBundle.AssetBundleLoader assetBundleLoader)
		{

		}
		
		public void OnStop(JALNEDOR.AssetBundle.AssetBundleLoader assetBundleLoader)
		{
			
		}
		
		public void OnLoading(JALNEDOR.AssetBundle.AssetBundleLoader assetBundleLoader, float currentProgress, float deltaProgress, float time)
		{
			
		}
		
		public void OnSuccess(JALNEDOR.AssetBundle.AssetBundleLoader assetBundleLoader)
		{
			CommonResult(assetBundleLoader);
		}
		
		/// <summary>
		/// Failure shares CommonResult with success, so a failed download still replaces the
		/// renderer's sprite, with the empty one, instead of leaving the old frame.
		/// </summary>
		public void OnFailure(JALNEDOR.AssetBundle.AssetBundleLoader assetBundleLoader, string error)
		{
			CommonResult(assetBundleLoader);
		}

		/// <summary>
		/// Falls back to the empty sprite from Resources when the loader, its bundle or the named
		/// sprite inside it is missing.
		/// </summary>
		private void CommonResult(JALNEDOR.AssetBundle.AssetBundleLoader assetBundleLoader)
		{
			Sprite sprite = null;
			var emptySprite = "Sprite/Utility/empty";
			if(assetBundleLoader == null || assetBundleLoader.AssetBundle == null || SpriteRenderer == null)
			{
				sprite = Resources.Load<Sprite>(emptySprite);
			}
			else
			{
				sprite = assetBundleLoader.AssetBundle.LoadAsset<Sprite>(SpriteName);
				if(sprite == null)
				{
					sprite = Resources.Load<Sprite>(emptySprite);
				}
			}

			SpriteRenderer.sprite = sprite;
		}
	}


	/// <summary>
	/// Full name of the current frame, e.g. catNo 3 in Sleep at index 2 gives "chara_3_12".
	/// spriteIndex must stay inside the current row's list; Init and UpdateMotion keep it there.
	/// </summary>
	public string SpriteName {
		get { 
			string name = ImageName + catNo + catMotion [(int)motionType].spriteNameList [spriteIndex];
			return name;
		}
	}

    /// <summary>
    /// Name of a cat's first frame without needing an instance, e.g. 5 gives "chara_5_1".
    /// </summary>
    public static string GetImageNameNGUI(int catNo) {
        return ImageName + catNo + "_1";
    }

    /// <summary>
    /// Falls back to this cat's own GameObject when no scale object was assigned, and keeps that
    /// result.
    /// </summary>
    public GameObject CatScale {
        get {
            if (catScale == null) {
                catScale = this.gameObject;
            }
            return catScale;
        }
    }
    [SerializeField]
    private GameObject catScale;

    /// <summary>
    /// Count of cat master rows held in SaveData.
    /// </summary>
    public static int CatMax {
        get {
            return SaveData.instance.mst_catList.Count;
        }
    }
    // 猫の種類(ボタンを押すと変更されます)
    public int catNo = 3;
    // 猫の個体(猫が増えたりすると変更する可能性大)
    public int identityNo = 3;

    /// <summary>
    /// Size multiplier. Writing through the lower-case scale property also reruns SetDefaultScale;
    /// writing Scale directly does not.
    /// </summary>
    public float Scale = 1f;
    public float scale {
        get {
            return Scale;
        }
        set {
            Scale = value;
            SetDefaultScale();
        }
    }
	/// <summary>
	/// Marks the cat as an icon. Update then only advances frames, and a long hold opens the status
	/// window instead of picking the cat up.
	/// </summary>
	public bool iconFlag = false;
	public bool moveIconFlag = false;
	/// <summary>
	/// When set, Update puts the cat back at beforePos after movement, and finished idles go
	/// straight to a random motion without trying to eat.
	/// </summary>
	public bool posStopFlag = false;
	/// <summary>
	/// When set, facing goes to animationScaleObject instead of the sprite, Update stops advancing
	/// sprite frames, and CheckEat still plays the meal but skips counting it.
	/// </summary>
	public bool animationFlag = false;
	public GameObject animationScaleObject;
	public GameObject animationNormalObject;
	public int thisStrokeNum = 0;
	public int thisEatNum = 0;
	public bool loveMax = false;

	public CollectionManager collectionManager;

    // 猫モーション
    public List<Motion> CatMotion {
        get {
            return catMotion;
        }
    }
    /// <summary>
    /// Per-instance table: SetMoveAction writes MoveAction into rows and SetTouchVelocityToy
    /// rewrites ChaseToy's time, so those changes stay with this cat.
    /// </summary>
    protected List<Motion> catMotion = new List<Motion>() {
        // なでられた
        new Motion() {
            motionName = "なでなで",
            changeTime = 0.25f,
            motionTime = 1f,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_4", "_5"
            },
        },
        // エサを食べられた
        new Motion() {
            motionName = "食べる",
            changeTime = 0.25f,
            motionTime = 2.5f,
            motionTimeRandom = true,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_8", "_9"
            },
        },
        // 起きる
        new Motion() {
            motionName = "起きる",
            changeTime = 0.5f,
            motionTime = 0.5f,
            motionTimeRandom = true,
            loop = false,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_13"
            },
        },
        // お腹をなでなで(カットインモード)
        new Motion() {
            motionName = "お腹なでなで",
            changeTime = 0.25f,
            motionTime = 1f,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_4", "_5"
            },
        },
        // 水飲んでる
        new Motion() {
            motionName = "水飲み",
            changeTime = 0.25f,
            motionTime = 2.5f,
            motionTimeRandom = true,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_25", "_26"
            },
        },
        // 走る
        new Motion() {
            motionName = "お散歩",
            changeTime = 0.25f,
            motionTime = 2f,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_23", "_24"
            },
        },
        // 怒る
        new Motion() {
            motionName = "怒る",
            changeTime = 0.5f,
            motionTime = 1f,
            motionTimeRandom = true,
            loop = false,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_21"
            },
        },
        // タッチしたところまで歩く(猫とのふれあいモード)
        new Motion() {
            motionName = "タッチされた場所へ歩く",
            changeTime = 0.5f,
            motionTime = 1.5f,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.Stroke,
            spriteNameList = new List<string>() {
                "_2", "_3"
            },
        },
        // タッチしたところまで走る(猫とのふれあいモード)
        new Motion() {
            motionName = "タッチされた場所へ走る",
            changeTime = 0.125f,
            motionTime =1.5f,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.Stroke,
            spriteNameList = new List<string>() {
                "_6", "_7"
            },
        },

        // おもちゃを見てる(猫とのふれあいモード)
        new Motion() {
            motionName = "おもちゃを見てる",
            changeTime = 0.5f,
            motionTime = 2f,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.SeeToy,
            spriteNameList = new List<string>() {
                "_4", "_5"
            },
        },
        // おもちゃを追いかける(猫とのふれあいモード)
        new Motion() {
            motionName = "おもちゃを追いかける",
            changeTime = 0.125f,
            motionTime =1.5f,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.Stroll,
            spriteNameList = new List<string>() {
                "_6", "_7"
            },
        },

        // ハードルを飛び越える(猫とのふれあいモード)
        new Motion() {
            motionName = "ハードルを飛び越える",
            changeTime = 0.125f,
            motionTime =9999,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_7", "_6"
            },
        },

        // お腹が減って怒る(猫とのふれあいモード)
        new Motion() {
            motionName = "満腹怒り",
            changeTime = 0.5f,
            motionTime = 1f,
            motionTimeRandom = true,
            loop = false,
            nextMotionType = MotionType.FatNone,
            spriteNameList = new List<string>() {
                "_21"
            },
        },
        // お腹が減って覚醒(猫とのふれあいモード)
        new Motion() {
            motionName = "満腹立ち",
            changeTime = 1f,
            motionTime = 2f,
            motionTimeRandom = true,
            loop = false,
            nextMotionType = MotionType.FatWalk,
            spriteNameList = new List<string>() {
                "_14"
            },
        },
        // お腹が減って歩く(猫とのふれあいモード)
        new Motion() {
            motionName = "満腹歩き",
            changeTime = 0.2f,
            motionTime = 2f,
            motionTimeRandom = true,
            loop = true,
            nextMotionType = MotionType.FatNone,
            spriteNameList = new List<string>() {
                "_2", "_3"
            },
        },

        // 滑車を回す(猫とのふれあいモード)
        new Motion() {
            motionName = "滑車回す",
            changeTime = 0.05f,
            motionTime = 4f,
            motionTimeRandom = true,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_17", "_18"
            },
        },
        // 目がまわる(猫とのふれあいモード)
        new Motion() {
            motionName = "目がまわる",
            changeTime = 1f,
            motionTime = 2f,
            motionTimeRandom = false,
            loop = false,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_18"
            },
        },

        // 猫ベッドに戻って眠る(猫とのふれあいモード)
        new Motion() {
            motionName = "家に戻る",
            changeTime = 1f,
            motionTime = 9f,
            motionTimeRandom = false,
            loop = false,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_10"
            },
        },
        // 滑り台を滑る（猫とのふれあいモード）
        new Motion() {
            motionName = "滑り台を滑る",
            changeTime = 4f,
            motionTime = 4f,
            motionTimeRandom = false,
            loop = false,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_24"
            },
        },
        // ブランコ（猫とのふれあいモード）
        new Motion() {
            motionName = "ブランコ",
            changeTime = 1f,
            motionTime = 4.4f,
            motionTimeRandom = false,
            loop = false,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_24"
            },
        },

        // 薬
        new Motion() {
            motionName = "薬",
            changeTime = 2f,
            motionTime = 2f,
            motionTimeRandom = false,
            loop = false,
            nextMotionType = MotionType.Stroke,
            spriteNameList = new List<string>() {
                "_18"
            },
        },

        // お世話(猫ベッド)
        new Motion() {
            motionName = "お世話(猫ベッド)",
            changeTime = 0.75f,
            motionTime = -1,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_10", "_11"
            },
        },
        // お世話(スタンドおもちゃ)
        new Motion() {
            motionName = "お世話(スタンドおもちゃ)",
            changeTime = 0.25f,
            motionTime = -1,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_17", "_18"
            },
        },
        // お世話(エサ皿)
        new Motion() {
            motionName = "お世話(エサ皿)",
            changeTime = 0.25f,
            motionTime = -1,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_8", "_9"
            },
        },
        // お世話(キャットタワー)-止まる
        new Motion() {
            motionName = "お世話(キャットタワー)-止まる",
            changeTime = 0.25f,
            motionTime = -1,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_13", "_14"
            },
        },
        // お世話(キャットタワー)-上る
        new Motion() {
            motionName = "お世話(キャットタワー)-上る",
            changeTime = 0.25f,
            motionTime = -1,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_16"
            },
        },
        // お世話(キャットタワー)-降りる
        new Motion() {
            motionName = "お世話(キャットタワー)-降りる",
            changeTime = 0.25f,
            motionTime = -1,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_15"
            },
        },
        // お世話(爪とぎ)
        new Motion() {
            motionName = "お世話(爪とぎ)",
            changeTime = 0.25f,
            motionTime = -1,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_25", "_26"
            },
        },
        // お世話(風呂)1
        new Motion() {
            motionName = "お世話(風呂)1",
            changeTime = 0.25f,
            motionTime = -1,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_23", "_24"
            },
        },
        // お世話(風呂)2
        new Motion() {
            motionName = "お世話(風呂)2",
            changeTime = 0.25f,
            motionTime = -1,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_4", "_5"
            },
        },
        // お世話完了
        new Motion() {
            motionName = "お世話完了",
            changeTime = 0.25f,
            motionTime = 1,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_4", "_5"
            },
        },
        // 眠る(オーダー) 画像１～３
        new Motion() {
            motionName = "眠る(オーダー用)",
            changeTime = 0.75f,
            motionTime = -1,
            motionTimeRandom = true,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_10", "_11", "_12"
            },
        },
        // 食べる(ベビー)
        new Motion() {
            motionName = "食べる(ベビー)",
            changeTime = 0.25f,
            motionTime = -1,
            motionTimeRandom = false,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_25", "_26"
            },
        },
        // 掴まれとる(猫とのふれあいモード)
        new Motion() {
            motionName = "掴まれとる",
            changeTime = 1f,
            motionTime = 0f,
            motionTimeRandom = false,
            loop = false,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_21"
            },
        },
        // 通常ここから

        // 様子見
        new Motion() {
            motionName = "立ち姿",
            changeTime = 1f,
            motionTime = 2f,
            motionTimeRandom = true,
            loop = false,
            nextMotionType = MotionType.RandomType,
            spriteNameList = new List<string>() {
                "_1"
            },
        },
        // 見る
        new Motion() {
            motionName = "きょろきょろ",
            changeTime = 1f,
            motionTime = 2f,
            motionTimeRandom = true,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_2"
            },
        },
        // 歩く
        new Motion() {
            motionName = "歩く",
            changeTime = 0.5f,
            motionTime = 1f,
            motionTimeRandom = true,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_2", "_3"
            },
        },
        // 走る
        new Motion() {
            motionName = "走る",
            changeTime = 0.125f,
            motionTime = 1f,
            motionTimeRandom = true,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_6", "_7"
            },
        },
        // 眠る
        new Motion() {
            motionName = "眠る",
            changeTime = 0.5f,
            motionTime = 9f,
            motionTimeRandom = true,
            loop = true,
            nextMotionType = MotionType.WakeUp,
            spriteNameList = new List<string>() {
                "_10", "_11", "_12"
            },
        },
        // 床を爪でかく
        new Motion() {
            motionName = "かきかき",
            changeTime = 0.2f,
            motionTime = 2f,
            motionTimeRandom = true,
            loop = true,
            nextMotionType = MotionType.None,
            spriteNameList = new List<string>() {
                "_22", "_23"
            },
        },
    };


    //// ---------猫とのふれあいモード---------

    // 猫の動きのタイプ
    public MotionType motionType = MotionType.None;
    // 動作しているかどうか
    [SerializeField]
    private bool tileCheckFlag = true;
    /// <summary>
    /// Gates frame changes in UpdateMotion. Init turns it back on; the hurdle code turns it off to
    /// hold a frame.
    /// </summary>
    private bool animeFlag = true;
    // 猫の現在スプライト番号
    public int spriteIndex = 0;
    // モーションが変わるまでの時間
    public float motionTime = 0f;
    // モーション時間
    public float motionTimer = 0f;
    /// <summary>
    /// Secondary timer. It counts up for the sound and look intervals and counts down for the tower
    /// and bath cycles. Init does not reset it, which is why StartCare zeroes it first.
    /// </summary>
    public float motionDeltaTimer = 0f;
    /// <summary>
    /// motionTimer before this frame's step, used by UpdateWalkRun to trim the last step.
    /// </summary>
    public float prevMotionTimer = 0f;
    /// <summary>
    /// Time spent on the current frame, compared with the row's changeTime.
    /// </summary>
    public float changeTimer = 0f;
    // 移動位置
    public Vector3 velocity = Vector3.zero;

    // ------------ 動作用タイム ------------

    // つかんでいる動作かどうか
    public bool catchFlag = false;
    // 眠っている動作かどうか
    public bool bedSleepFlag = false;
	
    // おもちゃを動かしているか
    public bool toyFlag = false;
    // おもちゃを見ているか
    public bool toySeeFlag = false;
    // ハードルか
    public bool hurdleFlag = false;
    // 水飲んでいるか
    public bool drinkWaterFlag = false;
    // 滑車を回しているか
    public bool wheelFlag = false;
    // 満腹状態か
    public bool fatFlag = false;
    // 食べた回数(満腹まで食べられたかどうかの確認に必要)
    [NonSerialized]
    public int fatCount = 0;
    // 滑り台を滑っているか
    public bool slideFlag = false;
    // ブランコしているか
    public bool swingFlag = false;
    // ブランコの座標を一定の感覚で動かす
    public float dangleJumpTimer = 0f;

    // catのZ座標
    public float catPosZ = 0f;

    /// <summary>
    /// Unscaled sprite width copied from catDefaultScaleX. HeartTweenStart places the heart half of
    /// this width above the cat.
    /// </summary>
    float catScaleX;
    /// <summary>
    /// Width in pixels of the first sprite seen. It stays 0 until a sprite has loaded and is only
    /// read from the sprite while it is still 0.
    /// </summary>
    float catDefaultScaleX;

    Vector3 towerUpPos = new Vector3(20f, 100f, -10f);		// キャットタワー上
    Vector3 towerDownPos = new Vector3(-25f, 30f, -10f);	// キャットタワー下
    float[] towerStopTime = new float[]{ 2f, 5f };			// キャットタワーで座っている時間(ランダム)
    float towerMoveTime = 0.5f;								// キャットタワー上り下りの速さ(固定)
    float[] bathTime = new float[]{ 3f, 6f };				// お風呂入りと待機の長さ(ランダム)
    
    /// <summary>
    /// Scratch vectors shared and rewritten by many methods; each use sets the parts it reads.
    /// </summary>
    Vector3 pos;
    Vector3 scl;
    [SerializeField]
    private ExtensionManager extensionManager;

	/// <summary>
	/// Makes Initialize run once per instance, while InitOnEnable runs on every enable.
	/// </summary>
	private bool _initialize;

    /// <summary>
    /// Initialize must come first: it creates the sprite loader that the ChangeMotion calls in
    /// InitOnEnable need to show frames.
    /// </summary>
    void OnEnable() {
        Initialize();

		InitOnEnable();
	}

	private void Initialize()
	{
		if(_initialize)
		{
			return;
		}

        _initialize = true;

		// Created before any ChangeAtlas or ChangeMotion call, because ChangeSprite does nothing
		// while the loader is null.
		_spriteLoader = new SpriteLoader(ObveZa.MonoBehaviour.WWW.Json.URL.AssetBundle, AssetBundleVersion, catSprite);
		_spriteLoader.Load(SpriteName);

		isBabyroom = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Babyroom";

		visitMode = PostManager.VisitMode;

		// Ordinary cats hide the visitor name tag.
		if(!visitorFlag)
		{
			DeleteVisitor();
		}

		// Icons stop here. InitOnEnable sets their atlas, scale and first motion, and they skip
		// wall, feeling and stroke-bubble setup.
		if(iconFlag) {
			return;
		}
        ChangeAtlas(catNo, identityNo);
		// Cats moved as icons or in care keep their current motion. Others start at their default
		// scale on a random idle motion.
		if(!moveIconFlag && !careFlag) {
			SetDefaultScale();
			motionType = MotionType.None;
			ChangeMotionRandom();
		}
        // 壁の情報を初期化
        InitWall();
        // Clamps the starting position inside the walls.
        CheckCollisionWall();

        // 感情の初期化
        InitFeeling();

		// 都市化での撫でる吹き出しの初期化
		InitCityStroke();
    }

    /// <summary>
    /// Runs on every enable. Icons get their sprite, scale and an idle motion: None when
    /// animationFlag is set, random otherwise. Non-icon cats that are not being moved are released
    /// from any pick-up through InitStationary. Either way catPosZ is refreshed.
    /// </summary>
    public void InitOnEnable() {
        if (iconFlag) {
            ChangeAtlas(catNo, identityNo);
            if (!moveIconFlag) {
                SetDefaultScale();
				if (animationFlag) {
					ChangeMotion(MotionType.None);
				} else {
                    ChangeMotionRandom();
                }
            }
        } else if(!moveIconFlag) {
            InitStationary();
        }

        SetDefaultPosZ();
    }

    /// <summary>
    /// catPosZを更新
    /// </summary>
    private void SetDefaultPosZ() {
        // Takes the cat base's depth when there is a cage manager, otherwise the cat's own.
        // UpdateCatch doubles this value while the cat is held.
        if (cageManager != null) {
            catPosZ = cageManager.catBase.transform.localPosition.z;
        } else {
            catPosZ = this.gameObject.transform.localPosition.z;
        }
    }

    /// <summary>
    /// Reapplies scale and recomputes catScaleHalf, the margin CheckCollisionWall keeps from the
    /// walls; a 200-pixel sprite at scale 0.7 gives 70. Icons also size their collider to width /
    /// scale with z zeroed, e.g. 200 / 0.5 = 400.
    /// </summary>
    public void SetDefaultScale() {
	    if (catDefaultScaleX == 0 && catSprite.sprite != null) {
		    catDefaultScaleX = catSprite.sprite.rect.width;
	    }
        catScaleX = catDefaultScaleX;
        scl = Vector3.one * scale;
        CatScale.transform.localScale = scl;

        catScaleHalf = catDefaultScaleX * scale * 0.5f;
        if (boxCollider != null && iconFlag) {
            scl = Vector3.one * (catDefaultScaleX / scale);
            scl.z = 0;
            boxCollider.size = scl;
        }
    }

    /// <summary>
    /// Restarts the motion clock. The frame index and frame timer reset only for a different
    /// motion, so re-entering the same motion keeps its animation phase. SetMoveAction then binds
    /// the duration and per-frame action of the new motionType.
    /// </summary>
    void Init(bool differentMotion) {
        motionTimer = 0f;
        animeFlag = true;
        if(differentMotion) {
            spriteIndex = 0;
            changeTimer = 0f;
        }
        ChangeSprite();
		SetMoveAction();
    }

    /// <summary>
    /// Per-frame order. Visitor cats are pinned and only refresh the stroke bubble; icons only
    /// animate. A held cat follows the finger and returns early. Other cats run movement, the
    /// heart, frames, the optional freeze and feelings, then depth sorting, wall clamping and food
    /// list cleanup.
    /// </summary>
    public void Update() {
		if(visitorFlag && !EmergencyOrderManager.IsCheck)
		{
			// Visiting cats stay at a fixed spot, unflipped, until the emergency order check is
			// set.
			transform.SetLocalPosition(15, 210, 100);
			SetReverce(false);
			cityStrokeOkSprite.gameObject.SetActive(false);
			UpdateCityStroke();
			return;
		}

        // Copies only the facing sign of animationScaleObject onto animationNormalObject, at unit
        // scale.
        if(animationFlag && animationNormalObject != null && animationScaleObject != null)
        {
            scl = Vector3.one;

            if(animationScaleObject.transform.localScale.x < 0)
            {
                scl.x = -scl.x;
            }
            animationNormalObject.transform.localScale = scl;
        }

        // １フレーム前の座標を取得
        beforePos = transform.localPosition;

        if (iconFlag) {
            UpdateMotion();
        } else {
			UpdateCityStroke();

            // 最初のタッチされて持ち上げられている時
            if (catchFlag) {
                // While held the cat tracks the touch. Rotation is zeroed and movement, feelings
                // and food are skipped this frame; UpdateCatch clamps to the walls itself.
                UpdateCatch();
                // 回転を戻す
                transform.localEulerAngles = Vector3.zero;
				CatTileCheck();
				return;
            } else {
                // 移動してた動作
                UpdateMove();
                // ハート
                UpdateHeart();
                // 動きたくないとき
                if(!animationFlag) {
                    // With animationFlag set, sprite frames are not advanced here.
                    UpdateMotion();
                }
				// 移動停止の処理
                if(posStopFlag) {
                    // Undoes any movement UpdateMove made this frame, so moving motions play in
                    // place.
                    transform.localPosition = beforePos;
                }
                // 感情の更新
                UpdateFeeling();
            }

			// Normal cats sort against the floor tiles. In care, tile checks are off and the cat
			// takes the furniture's sorting order instead.
			if(tileCheckFlag)
			{
				CatTileCheck();
			}
			else if(careFlag)
			{
				catSprite.sortingOrder = careFurniture.stationaryMove.furnitureSortingOrder;
			}

            // どこかのオブジェクトに衝突する
            CheckCollisionWall();

			// エサの更新
			UpdateCityFood();
        }
    }

	/// <summary>
	/// Sets draw order from the floor tiles outside showroom mode or when visiting. In showroom
	/// mode it derives the order from height: y = -305 gives RoundToInt(305) / 10 = 30 by integer
	/// division, so lower cats draw in front.
	/// </summary>
	private void CatTileCheck()
	{
		if(isBabyroom)
		{
			return;
		}

		if(!ShowroomManager.ShowroomMode || PostManager.VisitMode)
		{
			StationaryMove.TileCheck(gameObject, null, catSprite, null, Vector2.zero, catchFlag, false, null, false);
		}
		else
		{
			catSprite.sortingOrder = Mathf.RoundToInt(-transform.localPosition.y) / 10;
		}
	}

    /// <summary>
    /// Advances frames. changeTimer only grows while below the row's changeTime, so a non-looping
    /// row that reaches its last frame freezes there once changeTimer is set equal to changeTime.
    /// Sleep has three 0.5 s frames and loops 0,1,2,0; Angry's single frame is held after 0.5 s.
    /// </summary>
    private void UpdateMotion() {
        int baseIndex = (int)motionType;
        if (animeFlag && changeTimer < catMotion[baseIndex].changeTime) {
            changeTimer += Time.deltaTime;
            if (changeTimer >= catMotion[baseIndex].changeTime) {
                spriteIndex++;
                changeTimer = 0;
                if (spriteIndex >= catMotion[baseIndex].spriteNameList.Count) {
                    if (catMotion[baseIndex].loop) {
                        spriteIndex = 0;
                    } else {
                        spriteIndex = catMotion[baseIndex].spriteNameList.Count - 1;
                        changeTimer = catMotion[baseIndex].changeTime;
                    }
                }
                ChangeSprite();
            }
        }
    }

    // モーション変更
    public void ChangeMotion() {
        // Restarts the current motion's timer and action without resetting its frame.
        Init (false);
    }
	// モーション変更
	public void ChangeMotion(MotionType motionType) {
		// Entry point for every motion switch: sound hook, store the type, restart timers and bind
		// the action, then the Animator hook. motionType is written before Init so that
		// SetMoveAction reads the new row.
		bool differentMotion = (this.motionType != motionType);
		CheckSound(motionType);
		this.motionType = motionType;
		Init(differentMotion);
		ChangeAnimator();
	}

	/// <summary>
	/// Hook for subclasses driving an Animator; it does nothing here.
	/// </summary>
	protected virtual void ChangeAnimator()
	{
	}

	/// <summary>
	/// Only waking up plays a sound, and only when a MainManager exists.
	/// </summary>
	void CheckSound(MotionType motionType)
	{
		if(MainManager.instance == null)
		{
			return;
		}

		switch(motionType)
		{
		case MotionType.WakeUp:	// 眠っている時に撫でられたりする
			MainManager.instance.PlaySound(MainManager.SoundType.WakeUp);
			break;
		}
	}

	// 違うアトラスを探して画像を変える
    public void ChangeAtlas(int catNo, int identityNo) {
        // Stores the cat's kind and individual, then reloads the current frame for that cat.
        this.catNo = catNo;
        this.identityNo = identityNo;
        ChangeSprite();
    }

	public void ChangeInfo(int strokeNum, int eatNum, int needStrokeNum, int needEatNum)
	{
	}

	// 檻の中から猫を帰る
	public bool ChangeCatCage() {
		// Picks a random cat from cage 0. An empty cage falls back to cat 1, individual 0.
		// Assigning scale goes through the property and so reruns SetDefaultScale. Returns whether
		// the cage held any cat.
		int catNo = 1;
		int identityNo = 0;
		int cageNo = 0;
        scale = 1;
        List<Tbl_User_Item> catData = CageManager.GetCageCats(cageNo);

        if (catData.Count > 0) {
            int index = UnityEngine.Random.Range(0, catData.Count);
            SetCat(catData[index], false);
            catNo = this.catNo;
			identityNo = this.identityNo;
        }

        ChangeAtlas(catNo, identityNo);

		return (catData.Count > 0);
	}

	// 檻の中から猫を探してくる(指定した猫のみ)
	public bool ChangeCatCage(Tbl_User_Item cat)
	{
		// Null returns false and leaves the cat unchanged.
		if(cat == null)
		{
			return false;
		}
		SetCat(cat, false);
		ChangeAtlas(catNo, identityNo);
        return true;
	}

	// 各檻の猫のリストを探し、指定した猫が所持していたらtrue
	public static bool CheckCageCat(int cageNo, int catNo, int identityNo)
	{
		// A cat matches on item_id for its kind and state03 for the individual. Null rows are
		// skipped.
		List<Tbl_User_Item> catList = CageManager.GetCageCats(cageNo);
		
		for(int i = 0, count = catList.Count; i < count; i++)
		{
			if(catList[i] == null)
			{
				continue;
			}
			
			if(catList[i].item_id == catNo && catList[i].state03 == identityNo)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Copies kind and individual from a saved item. Assigning scale already runs SetDefaultScale;
	/// with change the sprite is reloaded and scaled again.
	/// </summary>
	public void SetCat(Tbl_User_Item item, bool change)
	{
		catNo = item.item_id;
		identityNo = item.state03;
        scale = 1;
		if(change) {
			ChangeAtlas(catNo, identityNo);
            SetDefaultScale();
		}
	}

	/// <summary>
	/// Does nothing before Initialize creates the loader.
	/// </summary>
	public void ChangeSprite()
	{
		if(_spriteLoader == null)
		{
			return;
		}
		_spriteLoader.Load(SpriteName);
	}

    // ランダムにモーション変更
    public void ChangeMotionRandom() {
        // Random.Range with int bounds excludes the upper one, so results run from None (34) to
        // Scratch (39).
        MotionType motionNo = (MotionType)UnityEngine.Random.Range((int)MotionType.None, (int)MotionType.Max);
        ChangeMotion(motionNo);
    }

    // とりあえず、順番にモーションを変更
    public void ChangeMotionNext() {
        // Moves to the next enum value. From Scratch (39) the next value, 40, equals Max and wraps
        // to None, or to FatNone while the cat is full.
        int motionNo = (int)motionType + 1;
        if(motionNo >= (int)MotionType.Max) {
            if (!fatFlag) {
				motionNo = (int)MotionType.None;
            } else {
                motionNo = (int)MotionType.FatNone;
            }
        }
        ChangeMotion((MotionType)motionNo);
    }

    // 移動が必要な処理
    protected void UpdateMove() {
        // Runs only when the row has a MoveAction. motionTimer advances nowhere else, so a row
        // with no action, such as Catch, never times out.
        int baseIndex = (int)motionType;
        if(catMotion[baseIndex].MoveAction != null) {
            prevMotionTimer = motionTimer;
            motionTimer += Time.deltaTime;
            catMotion[baseIndex].MoveAction();
        }
    }

    // 行動する時に必ず設定する
    public void SetMoveAction() {
        // Must follow every change of motionType (Init calls it). It copies the row's duration and
        // sets the toy, drink, hurdle and swing flags that other cats read. It also ends bed sleep
        // when needed and binds the per-frame action.
        int baseIndex = (int)motionType;
        motionTime = catMotion[baseIndex].motionTime;
        // Random rows add up to half their base time, e.g. Eat's 2.5 s becomes 2.5 to 3.75 s.
        if(catMotion[baseIndex].motionTimeRandom) {
            // 最低動作時間以上はランダム
            motionTime += UnityEngine.Random.Range(0, motionTime * 0.5f);
        }
		toyFlag = (motionType == MotionType.Stroll);

		toySeeFlag = (motionType == MotionType.SeeToy || motionType == MotionType.ChaseToy);

        drinkWaterFlag = (motionType ==  MotionType.DrinkWater);

		// Any motion other than Sleep or WakeUp ends bed sleep. The cat reappears 100 units right
		// of and 30 below the bed, facing flipped, with collider and sprite on again. The bed is
		// ended only when CheckBedSleepCat reports false.
		if(bedSleepFlag && motionType != MotionType.Sleep && motionType != MotionType.WakeUp)
		{
			bedSleepFlag = false;
			if(!cageManager.CheckBedSleepCat())
				cageManager.bed.End();
			this.gameObject.transform.localPosition = cageManager.bed.transform.localPosition + new Vector3(100, -30, 0);
			SetDirection(UIBasicSprite.Flip.Horizontally);
			boxCollider.enabled = true;
			catSprite.enabled = true;
		}
		hurdleFlag = (motionType == MotionType.Hurdle);
		swingFlag = (motionType == MotionType.Swing);


		switch (motionType)
        {
            case MotionType.WakeUp:
            case MotionType.Stroll:
            case MotionType.Angry:
            case MotionType.SeeToy:
            case MotionType.Hurdle:
            case MotionType.FatAngry:
            case MotionType.FatNone:
            case MotionType.Wheel:
            case MotionType.GiveUp:
            case MotionType.Slide:
            case MotionType.Swing:
            case MotionType.Medicine:
            case MotionType.FinishCare:
			case MotionType.None:
			case MotionType.Sleep:
			case MotionType.Scratch:
				// Rows that only wait out their time share UpdateMotionTime.
				catMotion[baseIndex].MoveAction = UpdateMotionTime;
                break;
            case MotionType.Stroke:
            case MotionType.StrokeStomach:
                // Strokes also start the heart bounce; HeartTweenStart ignores the call while a
                // bounce is already playing.
                HeartTweenStart();
                catMotion[baseIndex].MoveAction = UpdateMotionTime;
                break;
            case MotionType.Eat:
                catMotion[baseIndex].MoveAction = UpdateEat;
                break;
            case MotionType.DrinkWater:
                catMotion[baseIndex].MoveAction = UpdateDrinkWater;
                break;
			// ゆっくり回りを観察する
			case MotionType.Look:
				catMotion[baseIndex].MoveAction = UpdateLook;
				break;

			// 普通に歩き回る
			case MotionType.Walk:
				catMotion[baseIndex].MoveAction = UpdateWalkRun;
                // Walk gets 25 to 50 units per second per axis, times scale. Run uses four times
                // that.
                SetRandomVelocity(1f);
				break;
            // お腹が減って歩く
            case MotionType.FatWalk:
                catMotion[baseIndex].MoveAction = UpdateWalkRun;
                SetVelocityBed();
                break;
			// 走り回る
			case MotionType.Run:
				catMotion[baseIndex].MoveAction = UpdateWalkRun;
				SetRandomVelocity(4.0f);
				break;
            case MotionType.TouchWalk:
            case MotionType.TouchRun:
            case MotionType.ChaseToy:
                // These rows move with the velocity already set by SetTouchVelocity or
                // SetTouchVelocityToy.
                catMotion[baseIndex].MoveAction = UpdateWalkRun;
                break;
            // 猫ベッドに帰る(眠む)
            case MotionType.House:
                catMotion[baseIndex].MoveAction = UpdateBedSleep;
                break;
			// お世話(猫ベッド)
			case MotionType.Care1:
				catMotion[baseIndex].MoveAction = UpdateCare1;
				break;
			// お世話(スタンドおもちゃ)
			case MotionType.Care2:
				catMotion[baseIndex].MoveAction = UpdateCare2;
				break;
			// お世話(エサ皿)
			case MotionType.Care3:
				catMotion[baseIndex].MoveAction = UpdateCare3;
				break;
			// お世話(キャットタワー)
			case MotionType.Care4_Stop:
			case MotionType.Care4_Up:
			case MotionType.Care4_Down:
				catMotion[baseIndex].MoveAction = UpdateCare4;
				break;
			// お世話(爪とぎ)
			case MotionType.Care5:
				catMotion[baseIndex].MoveAction = UpdateCare5;
				break;
			// お世話(お風呂)
			case MotionType.Care6_1:
			case MotionType.Care6_2:
				catMotion[baseIndex].MoveAction = UpdateCare6;
				break;

			// 猫追加アクションモーション
			case MotionType.OrderSleep:
				// Order-sleep and baby-eat rows have motionTime -1 and an empty action, so they
				// hold until another ChangeMotion.
				catMotion[baseIndex].MoveAction = UpdateDummy;
				break;
			case MotionType.BabyEat:
				catMotion[baseIndex].MoveAction = UpdateDummy;
				break;

            default:
                // Any other row, Catch included, gets no action, so UpdateMove neither advances
                // nor ends it.
                catMotion[baseIndex].MoveAction = null;
                break;
        }
    }

    /// <summary>
    /// Example: a raw x of 10 becomes 35 and a raw y of -5 becomes -30; with Run's multiple of 4 at
    /// scale 1 that is (140, -120). An axis whose raw value is exactly 0 stays 0. Facing follows
    /// the sign of x.
    /// </summary>
    private void SetRandomVelocity(float multiple) {
        velocity = new Vector3(UnityEngine.Random.Range(-MaxSpeedX, MaxSpeedX), UnityEngine.Random.Range(-MaxSpeedY, MaxSpeedY), 0f);
        if(velocity.x > 0) {
            velocity.x += MinSpeedX;
        } else if(velocity.x < 0) {
            velocity.x -= MinSpeedX;
        }
        if(velocity.y > 0) {
            velocity.y += MinSpeedY;
        } else if(velocity.y < 0) {
            velocity.y -= MinSpeedY;
        }
        velocity *= multiple * scale;
		SetDirection(velocity.x);
    }
    // 猫のいる位置とタッチされた位置から移動位置を求める
    // 基準点は猫
    public void SetTouchVelocity(Vector3 touchPos, bool checkLoveMax = false) {
		// Visiting cats ignore taps until the emergency order check is set.
		if(visitorFlag && !EmergencyOrderManager.IsCheck)
		{
			return;
		}

        // The tap comes in world space, so the cat is moved onto it briefly to read it back as a
        // local position, then put back. A tap 600 units away gives TouchRun at 600 / 1.5 = 400
        // per second. Both touch rows go to Stroke when their 1.5 s ends.
        Vector3 basePos = this.gameObject.transform.localPosition;
        this.gameObject.transform.position = touchPos;
        touchPos = this.gameObject.transform.localPosition;
        touchPos.z = basePos.z;
        this.gameObject.transform.localPosition = basePos;
        MotionType motion;
        float distance = Vector3.Distance(touchPos, basePos);
        pos = touchPos - basePos;
        if (distance > DistanceRun) {
            motion = MotionType.TouchRun;
        } else {
            motion = MotionType.TouchWalk;
        }
        velocity = ((touchPos - basePos) / catMotion[(int)motion].motionTime);
        if (velocity.magnitude > MaxRunVelocity) {
			velocity = velocity / velocity.magnitude * MaxRunVelocity;
		}
		SetDirection(velocity.x);
        ChangeMotion(motion);
    }

    /// <summary>
    /// Aims a ChaseToy run at a point 30 units short of the toy horizontally and 50 units up,
    /// scaled by GetGap; at scale 0.7 the gap is 0.85, giving 25.5 and 42.5. ChaseToy's time is
    /// fixed here to 0.3 s, so the whole distance is covered in that time before Stroll follows.
    /// </summary>
    public void SetTouchVelocityToy(Vector3 touchPos)
    {
        float dir;
        float rate;
        float offsetX;
        float offsetY;

        var basePos = this.gameObject.transform.localPosition;
        touchPos.z = basePos.z;
        dir = (touchPos.x - transform.localPosition.x > 0) ? 1f : -1f;
        touchPos.x = touchPos.x - ToyDisplacePosX * GetGap(CatScale.transform.localScale.x, 0.5f) * dir;
        touchPos.y = touchPos.y + ToyDisplacePosY * GetGap(CatScale.transform.localScale.y, 0.5f);
        var distance = Vector3.Distance(touchPos, this.gameObject.transform.localPosition);
        pos = touchPos - this.gameObject.transform.localPosition;
        MotionType motion = MotionType.ChaseToy;

        catMotion[(int)motion].nextMotionType = MotionType.Stroll;
        catMotion[(int)motion].motionTime = 0.3f;
        velocity = (pos / catMotion[(int)motion].motionTime);
        SetDirection(dir);
        ChangeMotion(motion);
        SetExclamationLabel(false);
    }

    public void SetVelocityBed() {
    }

    /// <summary>
    /// 猫の向きを指定
    /// </summary>
    public void SetDirection(UIBasicSprite.Flip flip) {
		// Nothing maps to a negative direction, which leaves the sprite unflipped; any flip maps
		// to a positive direction, which mirrors it.
		SetDirection(flip == UIBasicSprite.Flip.Nothing ? -1f : 1f);
    }

    /// <summary>
    /// 猫の向きを指定
    /// </summary>
    public void SetDirection(float velX) {
		// A positive x direction sets a negative x scale, on animationScaleObject when
		// animationFlag is set and on the cat sprite otherwise. Zero or a negative direction sets
		// a positive scale.
		if(animationFlag)
		{
			if(animationScaleObject != null)
			{
				scl = animationScaleObject.transform.localScale;
				if(velX > 0)
				{
					scl.x = -Mathf.Abs(scl.x);
				}
				else
				{
					scl.x = Mathf.Abs(scl.x);
				}
				animationScaleObject.transform.localScale = scl;
			}
		}
		else
		{
			SetReverce(velX > 0);
		}
    }

    /// <summary>
    /// Once the timer passes motionTime, a row marked RandomType (only None) first tries to eat,
    /// unless the position is frozen, and otherwise draws a random idle motion. Every other row
    /// switches to its fixed nextMotionType.
    /// </summary>
    private void UpdateMotionTime() {
        int baseIndex = (int)motionType;
        if (motionTimer >= motionTime) {
            if (catMotion[baseIndex].nextMotionType == MotionType.RandomType) {
				if(posStopFlag)
				{
					ChangeMotionRandom();
				}
				else
				{
                	if (!CheckEat()) {
                	    ChangeMotionRandom();
                	}
				}
            } else {
                ChangeMotion(catMotion[baseIndex].nextMotionType);
            }
        }
    }

	/// <summary>
	/// Example: a 2.4 s look flips every 0.6 s.
	/// </summary>
	private void UpdateLook() {
		motionDeltaTimer += Time.deltaTime;
		if(motionDeltaTimer >= motionTime / LookNum)
		{
			SetReverce();
			motionDeltaTimer = 0;
		}
		UpdateMotionTime();
	}
    /// <summary>
    /// 普通に歩いたり走ったり
    /// </summary>
    private void UpdateWalkRun() {
        pos = this.gameObject.transform.localPosition;
        float deltaTime = Time.deltaTime;
        // On the frame that passes motionTime, the step is cut to the time left, so the cat
        // travels exactly velocity times motionTime. With 1.48 s done of 1.5 s, a 0.03 s frame
        // moves only 0.02 s worth.
        if(motionTimer >= motionTime) {
            deltaTime = motionTime - prevMotionTimer;
        }
        pos += velocity * deltaTime;
        this.gameObject.transform.localPosition = pos;
        UpdateMotionTime();
    }

    /// <summary>
    /// Repeats the eating sound every 0.6 s until the row's time ends.
    /// </summary>
    private void UpdateEat()
    {
		motionDeltaTimer += Time.deltaTime;
		if(motionDeltaTimer >= 0.6f)
		{
			MainManager.instance.PlaySound(MainManager.SoundType.EatFood);
			motionDeltaTimer = 0;
		}
        UpdateMotionTime();
    }

    /// <summary>
    /// If the bed is hidden while the cat sleeps in it, the cat reappears and returns to None. The
    /// bed is ended when CheckBedSleepCat reports false.
    /// </summary>
    private void UpdateBedSleep() {
		motionDeltaTimer += Time.deltaTime;
		if(cageManager != null && cageManager.bed != null && cageManager.bed.stationaryMove != null && !cageManager.bed.gameObject.activeInHierarchy)
		{
			bedSleepFlag = false;
			boxCollider.enabled = true;
			catSprite.enabled = true;
			ChangeMotion(MotionType.None);
			if(!cageManager.CheckBedSleepCat())
				cageManager.bed.End();
		}

		UpdateMotionTime();
    }

    /// <summary>
    /// Repeats the drinking sound every 0.6 s. Once the water furniture is being held, drinking
    /// stops: the cat turns Angry, or FatAngry when full, and cries.
    /// </summary>
    private void UpdateDrinkWater()
    {
		motionDeltaTimer += Time.deltaTime;
		if(motionDeltaTimer >= 0.6f)
		{
			MainManager.instance.PlaySound(MainManager.SoundType.DrinkWater);
			motionDeltaTimer = 0;
		}
		// 水がなかったら怒る
		if(cageManager != null && cageManager.pool != null && cageManager.pool.stationaryMove != null && cageManager.pool.stationaryMove.catchFlag)
		{
			if(!fatFlag) {
				ChangeMotion(MotionType.Angry);
			} else {
				ChangeMotion(MotionType.FatAngry);
			}
			MainManager.instance.PlaySound(MainManager.SoundType.Cry);
			return;
		}

		UpdateMotionTime();
    }

	private void UpdateCare1()
	{
	}

	private void UpdateCare2()
	{
	}

	private void UpdateCare3()
	{
	}

	/// <summary>
	/// Cycles four steps: sit at towerDownPos for 2 to 5 s, move for 0.5 s, sit at towerUpPos for 2
	/// to 5 s, move again. motionDeltaTimer counts down and each expiry advances towerAnimIdx
	/// modulo 4. StartCare starts at step 0 with a sitting time already drawn.
	/// </summary>
	private void UpdateCare4()
	{
		motionDeltaTimer -= Time.deltaTime;

		if(motionDeltaTimer <= 0)
		{
			towerAnimIdx = (towerAnimIdx + 1) % 4;

			switch(towerAnimIdx)
			{
			case 0:
				transform.localPosition = towerDownPos;
				motionDeltaTimer = UnityEngine.Random.Range(towerStopTime[0], towerStopTime[1]);
				ChangeMotion(MotionType.Care4_Stop);
				break;
			case 1:
				motionDeltaTimer = towerMoveTime;
				ChangeMotion(MotionType.Care4_Up);
				break;
			case 2:
				transform.localPosition = towerUpPos;
				motionDeltaTimer = UnityEngine.Random.Range(towerStopTime[0], towerStopTime[1]);
				ChangeMotion(MotionType.Care4_Stop);
				break;
			case 3:
				motionDeltaTimer = towerMoveTime;
				ChangeMotion(MotionType.Care4_Down);
				break;
			default:
				break;
			}
		}

		// On the two moving steps the position is interpolated between the tower points with t = 1
		// - remaining / 0.5; 0.2 s left gives t = 0.6.
		if(towerAnimIdx % 2 == 1)
		{
			transform.localPosition = Vector3.Lerp(
				(towerAnimIdx == 1 ? towerDownPos : towerUpPos),
				(towerAnimIdx == 1 ? towerUpPos : towerDownPos),
				1f - motionDeltaTimer / towerMoveTime
			);
		}
	}

	private void UpdateCare5()
	{
	}

	/// <summary>
	/// Alternates between the two bath rows, each lasting a random 3 to 6 s. StartCare begins at
	/// index 0 with Care6_1, so the first switch goes to Care6_2.
	/// </summary>
	private void UpdateCare6()
	{
		motionDeltaTimer -= Time.deltaTime;
		
		if(motionDeltaTimer <= 0)
		{
			bathAnimIdx = (bathAnimIdx + 1) % 2;
			motionDeltaTimer = UnityEngine.Random.Range(bathTime[0], bathTime[1]);

			if(bathAnimIdx == 0)
			{
				ChangeMotion(MotionType.Care6_1);
			}
			else
			{
				ChangeMotion(MotionType.Care6_2);
			}
		}
	}

	private void UpdateDummy()
	{
	}

    /// <summary>
    /// つかんでいる時の処理
    /// </summary>
    private void UpdateCatch() {
        // 移動位置をカメラ座標（ワールド座標)に変更する
        pos = Vector3.zero;
        // Follows the first touch only. Its screen point goes through camera into world space,
        // then into the parent's local space, and the cat moves there only if ExtensionManager
        // reports the point on the floor, with depth set to twice catPosZ. With no touch the cat
        // is dropped through InitStationary.
        bool touchFlag = false;
        if(Input.touchCount > 0) {
            touch = Input.GetTouch(0);
            pos = new Vector3(touch.position.x, touch.position.y);
            touchFlag = true;
        }
        if(touchFlag) {
            Vector3 worldPos = camera.ScreenToWorldPoint(pos);
            worldPos = transform.parent.InverseTransformPoint(worldPos);
            if (extensionManager.IsCheckInsideFloor(worldPos))
            {
                this.gameObject.transform.localPosition = worldPos;
            // 移動位置を奥行き分前に移動させる
                pos = this.gameObject.transform.localPosition;
                pos.z = catPosZ * 2f;
                this.gameObject.transform.localPosition = pos;
            }
        } else {
            InitStationary();
        }
        CheckCollisionWall();
    }

    /// <summary>
    /// 壁の情報を取得しておく
    /// </summary>
    public void InitWall () {
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Cage") {
        }
    }

    /// <summary>
    /// 壁の情報を設定
    /// </summary>
    /// <param name="wallX">X方向の川の位置</param>
    /// <param name="wallY">Y方向の川の位置</param>
    /// <param name="wallYTopGap">トップの川からの隙間</param>
    /// <param name="wallYUnderGap">アンダーの川からの隙間</param>
    public void InitWall (float wallX, float wallY, float wallYTopGap, float wallYUnderGap) {
        // Stores the wall values and recomputes catScaleHalf from the current width and scale.
        this.wallX = wallX;
        this.wallY = wallY;
        this.wallYTopGap = wallYTopGap;
        this.wallYUnderGap = wallYUnderGap;
        catScaleHalf = catDefaultScaleX* scale * 0.5f;
    }

    float wallX;
    float wallY;
    float wallYTopGap;
    float wallYUnderGap;
    /// <summary>
    /// Half the scaled sprite width, the margin CheckCollisionWall keeps from each wall. It is 0
    /// until a sprite width is known.
    /// </summary>
    public float catScaleHalf = 0;

	/// <summary>
	/// When set, CheckCollisionWall leaves the position alone.
	/// </summary>
	public bool nonWall = false;

    /// <summary>
    /// 壁にぶつかったかどうか確認する
    /// </summary>
    public void CheckCollisionWall() {
		if(nonWall)
		{
			return;
		}
        // x軸の左右の壁
        pos = this.gameObject.transform.localPosition;
        // x is clamped to within ±WallX minus the margin; a margin of 70 gives -1350 to 1350. y is
        // held between WallB + catScaleHalf and WallT + catScaleHalf.
        if(pos.x <= -WallX + catScaleHalf) {
            pos.x = -WallX + catScaleHalf;
        } else if(pos.x >= WallX - catScaleHalf) {
            pos.x = WallX - catScaleHalf;
        }
        if(pos.y <= WallB + catScaleHalf) {
            pos.y = WallB + catScaleHalf;
        } else if(pos.y >= WallT + catScaleHalf) {
            pos.y = WallT + catScaleHalf;
        }
        this.gameObject.transform.localPosition = pos;
    }

    // ------------ 動作 ------------

    float count = 0;
	/// <summary>
	///  タッチイベント中の処理
	/// </summary>
	private void TouchEventStationary()
	{
		// Any blocker resets the hold timer: already held, another cat held, an empty-collision or
		// item catch in the cage, the select window, a hurdle, no earlier touch-down, or care.
		// Otherwise 0.5 s of holding picks the cat up.
		if(catchFlag || CheckCatchAll() || cageManager == null || cageManager.CheckEmptyCollisionCatch() || cageManager.CheckItemCatch() || CheckCatSelectWindowOpen() || hurdleFlag || !touchDownFlag || careFlag) {
			count = 0;
			return;
		}
		count += Time.deltaTime;
		if(count >= 0.5f) {
			SetStationary();
		}
	}

    /// <summary>
    /// 猫を選択するウィンドウが開いているかどうか
    /// </summary>
    /// <returns><c>true</c>, if cat select window open was checked, <c>false</c> otherwise.</returns>
    private bool CheckCatSelectWindowOpen()
    {
        // Only non-icon cats treat an open select window as blocking.
        return (cageManager != null && cageManager.CheckWindowOpen() && !iconFlag);
    }

	/// <summary>
    /// 猫を掴んだ時の処理
    /// </summary>
	private void SetStationary()
	{
		// Icons open the status window. Other cats are picked up: marked in TouchMove.OtherCatch,
		// dimmed to half alpha, switched to Catch, with a sound.
		count = 0;
		if(iconFlag)
		{
			if(cageManager)
			{
				cageManager.OpenCatStatusWindow(catNo, identityNo, scale);
			}
		}
		else
		{
			TouchMove.OtherCatch = true;
			catchFlag = true;
			catSprite.color = alphaHalf;
			ChangeMotion(MotionType.Catch);
			MainManager.instance.PlaySound(MainManager.SoundType.AnimalCatch);
		}
	}

	private void InitStationary()
	{
		// Drops the cat. The release sound and clearing TouchMove.OtherCatch happen only if it was
		// held; then the tint returns to white and, outside care, the cat goes to None or FatNone.
		// It also runs on enable and disable when nothing was held.
		count = 0;
        if(!iconFlag) {
			if(catchFlag)
			{
				MainManager.instance.PlaySound(MainManager.SoundType.AnimalRelease);
			}
			if(catchFlag)
			{
				TouchMove.OtherCatch = false;
			}
            catchFlag = false;
            catSprite.color = Color.white;
			if(!careFlag)
			{
				if(!fatFlag) {
					ChangeMotion(MotionType.None);
				} else {
					ChangeMotion(MotionType.FatNone);
				}
			}
        }
    }

	private void CancelStationary()
	{
		// A tap that is not a hold becomes a stroke unless a StationaryMove message is showing.
		count = 0;
		if(!iconFlag && !StationaryMove.TouchMessage)
        {
			SetStroke();
		}
    }

    /// <summary>
    /// Restores the hurdle and drops the cat, so a disabled cat is never left held.
    /// </summary>
    private void OnDisable()
    {
        InitHurdle();
        InitStationary();
    }

	bool touchDownFlag = false;

	private void TouchEventDown()
	{
		// 撫でる以外の場合(何かしらメッセージとかでる)
		if(CheckStroke() || (cageManager != null && cageManager.CheckEmptyCollisionCatch() || CheckCatSelectWindowOpen()))
		{
			return;
		}

		// A touch-down on a cat that can be stroked strokes it at once. touchDownFlag is then set
		// so TouchEventStationary can time a hold, unless a message appeared.
		CancelStationary();

		if(StationaryMove.TouchMessage)
		{
			return;
		}

		touchDownFlag = true;
	}

	private void TouchEventMove()
	{
		// In the Babyroom scene, a drag over an awake cat in bait mode calls SetBait while
		// babySeedNum is below 3. Elsewhere a drag counts as a stroke when nothing blocks it.
		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Babyroom")
		{
			if(BabyroomManager.BaitMode && SaveData.instance.data.babySeedNum < 3 && motionType != MotionType.Sleep && motionType != MotionType.WakeUp)
			{
				BabyroomManager.Instance.SetBait();
			}
		}
		else
		{
			if(CheckCatchAll() || CheckStroke() || (cageManager != null && (cageManager.CheckEmptyCollisionCatch() || cageManager.CheckItemCatch()) || CheckCatSelectWindowOpen()))
			{
				return;
			}

			CancelStationary();
		}
	}

	private void TouchEventUp()
	{
        // 撫でる以外の場合
        if(CheckStroke() || cageManager != null && (cageManager.CheckEmptyCollisionCatch() || cageManager.CheckWindowOpen())) {
            return;
        }

        // Lifting the finger drops the cat and ends the hold, unless stroking is blocked or a
        // window is open.
        InitStationary();
		touchDownFlag = false;
	}

	/// <summary>
	/// 全ての猫を確認して、掴んでいる猫が一匹でもいるかどうか
	/// </summary>
	/// <returns><c>true</c>, if catch all was checked, <c>false</c> otherwise.</returns>
	public bool CheckCatchAll()
	{
		// Scans the cage's cat list; inactive cats do not count.
		if(cageManager == null)
		{
			return false;
		}

		var catList = cageManager.GetCatManagerList();
		for(int i = 0; i < catList.Count; i++)
		{
			if(catList[i].gameObject.activeInHierarchy && catList[i].catchFlag)
			{
				return true;
			}
		}

		return false;
	}

    /// <summary>
    /// エサではない良い事など
    /// </summary>
    private void SetStroke()
    {
		// Order matters. Visitor cats open the emergency order window; baby eating is left alone;
		// an ill cat opens the medicine purchase; a missing water table can open the shop; a
		// sleeping cat wakes; a full, eating or drinking cat gets angry and cries. Only after all
		// that is a stroke counted, and only if the cat was not already in Stroke.
		if(cageManager != null)
		{
			cageManager.InitStationaryNotCat();
		}
        catchFlag = false;
        catSprite.color = Color.white;
		if(visitorFlag)
		{
			MainManager.instance.PlaySound(MainManager.SoundType.TouchSound);
			CageWindowManager.OpenEmergencyOrderManager();
			return;
		}
		if(motionType == MotionType.BabyEat)
		{
			return;
		}
        if (CheckDisease()) {
			return;
        }
		if(cageManager != null && CheckHaveItem(SaveData.FeelingType.Water, cageManager.pool, BuyDiamondWindow.Category.Table)) {
			return;
		}
		if(motionType == MotionType.Sleep)
		{
			ChangeMotion(MotionType.WakeUp);
			return;
		}
		if(motionType == MotionType.FatNone || motionType == MotionType.FatWalk)
		{
            ChangeMotion(MotionType.FatAngry);
            MainManager.instance.PlaySound(MainManager.SoundType.Cry);
            return;
        }
        if(motionType == MotionType.Eat) {
			if(!fatFlag) {
				ChangeMotion(MotionType.Angry);
			} else {
				ChangeMotion(MotionType.FatAngry);
			}
			MainManager.instance.PlaySound(MainManager.SoundType.Cry);
			return;
        }
		if(motionType == MotionType.DrinkWater) {
			if(!fatFlag) {
				ChangeMotion(MotionType.Angry);
			} else {
				ChangeMotion(MotionType.FatAngry);
			}
			MainManager.instance.PlaySound(MainManager.SoundType.Cry);
			return;
		}
		if(motionType != MotionType.Stroke) {
			// 撫でる
			if(!careFlag)
			{
				// In care the motion is kept but the stroke is still counted.
				ChangeMotion(MotionType.Stroke);
			}
            MainManager.instance.PlaySound(MainManager.SoundType.Stroke);
            // Visits credit the friend instead of saving. visitMode only grants the visit bubble.
            if (VisitManager.VisitMode) {
                VisitManager.AddFriendStrokeValue(VisitManager.StrokeType.Stroke);
                return;
            }
            if (visitMode) {
				CheckVisitStroke();
                return;
            }
            // Counts the stroke globally, per cat in the database and per login, then checks
            // achievements and the stroke experience bubble.
            StrokeNum++;
            AchieveManager.Achieve achieve = AchieveManager.CheckAchieve(AchieveManager.AchieveType.Stroke, StrokeNum);
            thisStrokeNum = SaveData.instance.oRMAccess.AddDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, (int)ORMAccess.CatColumn.Stroke, 1);
            SaveData.instance.loginStrokeNum++;
			if (cageManager != null) cageManager.PlayStrokeNum();
			Debug.Log("猫ちゃんの撫で総数" + StrokeNum);
			CheckAchieve(achieve);

			CheckCityStroke();
			Cross.GooglePlayGamesInitialize.CheckAchieveStroke();
		}
    }

    /// <summary>
    /// 撫でるモーションにしてはいけないか
    /// </summary>
    /// <returns><c>true</c>, if stroke was checked, <c>false</c> otherwise.</returns>
    private bool CheckStroke()
    {
        // True where a tap must not become a stroke, including every care motion outside post
        // visit mode.
        if(motionType == MotionType.Stroke || motionType == MotionType.StrokeStomach || motionType == MotionType.Angry ||
			motionType == MotionType.WakeUp || motionType == MotionType.Hurdle ||  motionType == MotionType.Wheel || 
			motionType == MotionType.Slide ||  motionType == MotionType.Swing || motionType == MotionType.FatAngry || 
			( careFlag && !PostManager.VisitMode) ) {
			return true;
		}
		return false;
	}

    /// <summary>
    /// タッチして猫が来る動作する？
    /// </summary>
    /// <returns><c>true</c>, if double touch come was checked, <c>false</c> otherwise.</returns>
    public bool CheckDoubleTouchCome()
    {
        // True when the cat is free to walk to a tap or start eating. Busy, sleeping, full,
        // hurdle, play equipment and care states return false.
        if(motionType == MotionType.Stroke || motionType == MotionType.StrokeStomach || motionType == MotionType.Angry || motionType == MotionType.WakeUp 
		   ||motionType == MotionType.Sleep ||motionType == MotionType.Eat ||motionType ==  MotionType.DrinkWater|| motionType == MotionType.Hurdle
			||motionType == MotionType.Wheel|| motionType == MotionType.FatNone|| motionType ==  MotionType.FatAngry || motionType == MotionType.FatWalk
			|| motionType == MotionType.GiveUp || motionType == MotionType.House || motionType == MotionType.Slide || motionType == MotionType.Swing 
			|| careFlag) {
            return false;
        }
        return true;
    }

	// ---ハート---

	const float HeartAlphaInit = 1.2f;
	/// <summary>
	/// Heart alpha is 1.2 - t / 0.8 * 0.5, so it stays at or above 1 for the first 0.32 s and
	/// reaches 0.7 when the tween ends at 0.8 s.
	/// </summary>
	const float HeartAlphaMinus = 0.5f;
	// 弾み終了時間
	const float HeartTime = 0.8f;
	bool heartFlag;
	float heartTimer;
	// ハートが弾む高さ
	const float HeartMoveY = 20f;
	const float CatOffset = 30f;
	float percentage;


	public SpriteRenderer exclamationSprite;
	public TweenPosition exclamationTweenPosition;

    /// <summary>
    /// ハートの弾みを開始する
    /// </summary>
    private void HeartTweenStart()
	{
		// Places the heart 30 units above half the sprite width and bounces it 20 units up over
		// 0.8 s. iTween calls HeartTweenEnd by name on this GameObject when the tween finishes.
		if(heartFlag || heartSprite == null)
		{
			return;
		}
		heartFlag = true;
		heartTimer = 0f;
		heartSprite.color = Color.white;
		pos.x = 0;
        pos.y = catScaleX / 2f + CatOffset;
        pos.z = heartSprite.gameObject.transform.localPosition.z;
		heartSprite.gameObject.transform.localPosition = pos;
		iTween.MoveTo(heartSprite.gameObject, iTween.Hash("y", heartSprite.gameObject.transform.localPosition.y + HeartMoveY, "time", HeartTime, "easeType", iTween.EaseType.easeOutBack, "oncomplete", "HeartTweenEnd", "oncompletetarget", gameObject, "islocal", true));
	}

    /// <summary>
    /// ハートの弾みを終了した時の処理
    /// </summary>
    private void HeartTweenEnd()
	{
		// Clears heartFlag so the next stroke can start a bounce, and hides the heart.
		heartFlag = false;
		heartSprite.color = new Color(1f, 1f, 1f, 0f);
	}

    /// <summary>
    /// ハートの弾みの更新処理
    /// </summary>
    private void UpdateHeart()
	{
		if(heartFlag)
		{
			heartTimer += Time.deltaTime;
			percentage = HeartAlphaInit - heartTimer / HeartTime * HeartAlphaMinus;
			heartSprite.color = new Color(1f, 1f, 1f, percentage);
		}
	}

	// ---ごはん---

    // 第一引数の％で食べ始める
    const int EatPercentage = 100;
	/// <summary>
	/// ごはんを食べる処理
	/// </summary>
	private bool CheckEat()
    {
		// Takes the first food not being held. EatPercentage is 100 and Random.Range(0, 100) is
		// always below it, so free food is always eaten when the cat may come. Visits, visitMode
		// and animationFlag play the meal without counting it or using up the food.
		FurnitureManager food = CheckCityFood();
        if (CheckDoubleTouchCome() && cageManager != null && food != null) {
            if(UnityEngine.Random.Range(0, 100) < EatPercentage) {
	            MainManager.instance.PlaySound(MainManager.SoundType.EatFood);
				SetDirection(
                    (food.gameObject.transform.localPosition.x) -
                    (this.gameObject.transform.localPosition.x));
				ChangeMotion(MotionType.Eat);
                if (VisitManager.VisitMode) {
                    VisitManager.AddFriendStrokeValue(VisitManager.StrokeType.Eat);
                    return true;
                }
                if (visitMode) {
                    return true;
                }
				if (animationFlag)
					return true;
                // Counts the meal globally, per cat in the database and per login.
                EatNum++;
                AchieveManager.Achieve achieve = AchieveManager.CheckAchieve(AchieveManager.AchieveType.Eat, EatNum);
                thisEatNum = SaveData.instance.oRMAccess.AddDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, (int)ORMAccess.CatColumn.Eat, 1);
                SaveData.instance.loginEatNum++;
				Debug.Log("猫ちゃんの食事総数" + EatNum);
				
				// Uses up the food and grants experience and affection before achievements and
				// love max are checked, so the checks see the new values.
				EatCityFood(food);
				
				CheckAchieve(achieve);
				CheckLove();
				Cross.GooglePlayGamesInitialize.CheckAchieveEat();
				return true;
            }
        }
        return false;
    }

    const int SleepPercentage = 50;
    // はみ出るかあたっていたら(ズレ幅)
    const int SleepDisplacePosXMin = 10;
    const int SleepDisplacePosYMin = 10;
    const int SleepDisplacePosXMax = 30;
    const int SleepDisplacePosYMax = 30;

    /// <summary>
    /// Overlap test on centres and full sizes; boxes that only touch at an edge still count as
    /// overlapping.
    /// </summary>
    bool CheckCollisionRect(Vector3 pos1, Vector2 scl1, Vector3 pos2, Vector2 scl2) {
        if(pos1.x + scl1.x / 2f < pos2.x - scl2.x / 2f ||
            pos1.x - scl1.x / 2f > pos2.x + scl2.x / 2f ||
            pos1.y + scl1.y / 2f < pos2.y - scl2.y / 2f ||
            pos1.y - scl1.y / 2f > pos2.y + scl2.y / 2f) {
            return false;
        }
        return true;
    }
    // ベッドで寝る
    const float bedOutDisplacePosX = 100f;
    const float bedOutDisplacePosY = -30f;
    private bool CheckSleep()
    {
        if(!CheckDoubleTouchCome() || cageManager == null || cageManager.bed.stationaryMove.catchFlag || CheckStroke()) {
            return false;
        }
        return false;
    }

    public void SetItemPos(Vector3 movePos) {
        this.gameObject.transform.localPosition += movePos;
    }

	// ---おもちゃ---

	const int ToyPercentage = 50;
	/// <summary>
	/// Offsets from the toy where a playing or chasing cat stops, scaled by GetGap.
	/// </summary>
	const float ToyDisplacePosX = 30f;
	const float ToyDisplacePosY = 50f;

	const float FeelingExpAndCoinOffsetX = 30f;
	const float FeelingExpAndCoinOffsetY = 60f;

	/// <summary>
	/// The cat must be free, no other cat may be playing with or watching the toy, the toy must not
	/// be held, and the cat's collider box must overlap the toy's. Then there is a 50% chance the
	/// cat snaps beside the toy, with the same offsets as SetTouchVelocityToy, and starts Stroll
	/// facing it.
	/// </summary>
	private bool CheckDangleToy()
	{
		if(!CheckDoubleTouchCome() || cageManager == null || CheckStroke() || CheckToyCat() || CheckSeeToyCat() != null || cageManager.toy.stationaryMove.catchFlag) {
			return false;
		}

		if(cageManager.toy.gameObject.activeInHierarchy && CheckCollisionRect(this.gameObject.transform.localPosition, boxCollider.size, cageManager.toy.gameObject.transform.localPosition, cageManager.toy.boxCollider.size) && UnityEngine.Random.Range(0, 100) < ToyPercentage) {
			pos = this.gameObject.transform.localPosition;
			float dir, dispX, dispY;
			var toyPos = cageManager.toy.transform.localPosition;
			dir = (toyPos.x - transform.localPosition.x > 0) ? 1f : -1f;
			dispX = ToyDisplacePosX * GetGap(CatScale.transform.localScale.x, 0.5f) * dir;
			dispY = ToyDisplacePosY * GetGap(CatScale.transform.localScale.y, 0.5f);
			pos.x = cageManager.toy.gameObject.transform.localPosition.x - dispX;
			pos.y = cageManager.toy.gameObject.transform.localPosition.y + dispY;
            this.gameObject.transform.localPosition = pos;
            ChangeMotion(MotionType.Stroll);
			SetDirection(dir);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 猫ちゃんがスクロールで大きさが変わる、その時の大きさが変わった時にアンカーの場所を調整する
	/// </summary>
	/// <returns>The scale gap.</returns>
	public float GetScaleGap()
	{
		// Half of the width lost to scaling, e.g. width 200 at scale 0.7 gives (200 - 140) * 0.5 =
		// 30.
		float multiple = 0.5f;

		return (catDefaultScaleX - (catDefaultScaleX * CatScale.transform.localScale.x)) * multiple;
	}

	/// <summary>
	/// Gets the gap.
	/// </summary>
	/// <returns>The gap.</returns>
	/// <param name="data">Data.</param>
	/// <param name="multiple">Multiple.</param>
	private float GetGap(float data, float multiple)
	{
		// Blends a value toward 1 by multiple. With 0.5 it gives 0.5 + 0.5 * data: 0.7 gives 0.85,
		// and 1 stays 1.
		return ((1 - data) * multiple) + data;
	}

    /// <summary>
    /// おもちゃを動かしている猫がいるか
    /// </summary>
    private bool CheckToyCat()
    {
		// True when any active cat in the cage is in Stroll, the only motion that sets toyFlag.
		if(cageManager == null) {
			return false;
		}
		
		var catList = cageManager.GetCatManagerList();
		for(int i = 0; i < catList.Count; i++) {
			if(catList[i].gameObject.activeInHierarchy && catList[i].toyFlag) {
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Always turns toward the toy. A cat already watching or chasing keeps its motion; otherwise
	/// it starts SeeToy, which repeats itself, and shows the exclamation mark.
	/// </summary>
	public void SetToy(Vector3 toyPos)
	{
		SetDirection(toyPos.x - transform.localPosition.x);
		if(toySeeFlag)
		{
			return;
		}
		ChangeMotion(MotionType.SeeToy);
	    SetExclamationLabel(true);
	}

    /// <summary>
    /// おもちゃを見てる猫がいるか
    /// </summary>
    public CatManager CheckSeeToyCat() {
		// Returns the first active cat in SeeToy or ChaseToy, or null.
		if(cageManager == null) {
			return null;
		}
		
		var catList = cageManager.GetCatManagerList();
		for(int i = 0; i < catList.Count; i++) {
			if(catList[i].gameObject.activeInHierarchy && catList[i].toySeeFlag) {
				return catList[i];
			}
		}
		
		return null;
	}

    /// <summary>
    /// Showing restarts the tween from its beginning; hiding only sets alpha to 0.
    /// </summary>
    public void SetExclamationLabel(bool disp)
    {
	    if(exclamationSprite == null)
	    {
	        return;
	    }

        if (disp == true)
        {
            if (exclamationTweenPosition != null)
            {
                exclamationTweenPosition.ResetToBeginning();
                exclamationTweenPosition.PlayForward();
            }
            exclamationSprite.color = Color.white;
        }
        else
        {
            exclamationSprite.color = new Color(1f, 1f, 1f, 0f);
        }
    }

    [SerializeField]
    private Animator hurdleAnimator;
    private AnimatorStateInfo hurdleAnimInfo;
    /// <summary>
    /// Clears and reassigns the cage hurdle's controller onto this animator, enables it, and stops
    /// the hurdle furniture's StationaryMove.
    /// </summary>
    private void PlayHurdleAnimation()
    {
        if(hurdleAnimator == null)
        {
            return;
        }
        hurdleAnimator.runtimeAnimatorController = null;
        hurdleAnimator.runtimeAnimatorController = cageManager.hurdleAnimator.runtimeAnimatorController;
        hurdleAnimator.enabled = true;
        cageManager.hurdle.stationaryMove.enabled = false;
    }

    /// <summary>
    /// Acts only while hurdleFlag is set: stops the animator, resets its transform, resumes frame
    /// animation and re-enables the hurdle's StationaryMove.
    /// </summary>
    private void InitHurdle()
    {
        if(hurdleAnimator == null)
        {
            return;
        }
        if(hurdleFlag) {
            hurdleAnimator.enabled = false;
            hurdleAnimator.transform.localPosition = Vector3.zero;
            hurdleAnimator.transform.localScale = Vector3.one;
            hurdleAnimator.transform.localEulerAngles = Vector3.zero;
            animeFlag = true;
            cageManager.hurdle.stationaryMove.enabled = true;
        }
    }

    /// <summary>
    /// Works by the animator's normalized time. Below 0.136 frames run; from 0.136 the last frame
    /// is held; from 0.4 the cat sits on the hurdle with frames held; from 0.7 frames run again. At
    /// 1 the cat lands at the animator's offset from the hurdle, the hurdle is reset, and Stroke
    /// follows.
    /// </summary>
    private void UpdateHurdle()
    {
        if(!hurdleFlag || hurdleAnimator == null) {
            return;
        }
        if(hurdleAnimator.runtimeAnimatorController != null) {
            hurdleAnimInfo = hurdleAnimator.GetCurrentAnimatorStateInfo(0);
            if(hurdleAnimInfo.normalizedTime >= 1f) {
                pos = this.transform.localPosition;
                pos.x = hurdleAnimator.transform.localPosition.x + cageManager.hurdle.transform.localPosition.x;
                pos.y = hurdleAnimator.transform.localPosition.y + cageManager.hurdle.transform.localPosition.y - 1f;
                this.transform.localPosition = pos;
                // 位置リセット
                InitHurdle();
                ChangeMotion(MotionType.Stroke);
            } else if(hurdleAnimInfo.normalizedTime >= BabyScale) { // 0.7
                animeFlag = true;
            } else if(hurdleAnimInfo.normalizedTime >= 0.4f) {
                pos = this.transform.localPosition;
                pos.x = cageManager.hurdle.transform.localPosition.x;
                pos.y = cageManager.hurdle.transform.localPosition.y - 1f;
                this.transform.localPosition = pos;
                animeFlag = false;
            } else if(hurdleAnimInfo.normalizedTime >= 0.136f) {
                spriteIndex = catMotion[(int)motionType].spriteNameList.Count - 1;
                ChangeSprite();
                animeFlag = false;
            } else {
                animeFlag = true;
            }
        }
    }

	[NonSerialized]
	public bool visitStrokeFlag = false;
	[SerializeField]
	Camera targetCamera;


	/// <summary>
	/// アチーブメントが達成したらアイテムをアンロックする
	/// </summary>
	/// <param name="achieve">Achieve.</param>
	private void CheckAchieve(AchieveManager.Achieve achieve) {
		// Only achievements carrying items unlock anything.
		if (achieve != null && achieve.itemNum > 0 && cageManager != null && cageManager.unlockManager != null) {
			cageManager.unlockManager.UnlockAchieve(achieve.itemCategory, achieve.itemId, achieve.itemNum);
		}
	}

	// 愛情度の判定
	/// <summary>
	/// 愛情度の判定、撫でられる、食事数が一定数を満たしていたらモチーフを表示して他の猫も見れるようにする。
	/// </summary>
	private void CheckLove() {
        // Acts only on the change from not max to max. It raises LoveMaxNum, checks its
        // achievement, shows the heart on this cat's entries in the select window, and records the
        // kind in AnimalSelectWindow.LoveMaxAnimalNo.
        if (!loveMax) {
            loveMax = CheckCityLoveMax();
            if(loveMax) {
                Debug.Log("愛情度がMAXになった！ " + LoveMaxNum + " → " + (LoveMaxNum + 1));
                LoveMaxNum++;
                AchieveManager.Achieve achieve = AchieveManager.CheckAchieve(AchieveManager.AchieveType.Love, LoveMaxNum);
                CheckAchieve(achieve);
                if (cageManager != null && cageManager.catSelectWindow != null) {
                    for(int i = 0, count = cageManager.catSelectWindow.catIconList.Count; i < count; i++) {
                        if(cageManager.catSelectWindow.catIconList[i] == null) {
                            continue;
                        }
                        if(cageManager.catSelectWindow.catIconList[i].catManager.catNo == catNo && cageManager.catSelectWindow.catIconList[i].catManager.identityNo == identityNo) {
                            cageManager.catSelectWindow.catIconList[i].loveSprite.gameObject.SetActive(true);
                        }
                    }
                }
                AnimalSelectWindow.LoveMaxAnimalNo = catNo;
            }
        }
	}

    /// <summary>
    /// Both counts must reach their thresholds.
    /// </summary>
    public static bool CheckLoveMax(int strokeNum, int eatNum, int catNo, int identityNo, int loveNeedStrokeNum, int loveNeedEatNum) {
        return (strokeNum >= loveNeedStrokeNum && eatNum >= loveNeedEatNum);
    }

	/// <summary>
	/// Each count fills half the gauge after being capped at its need; 5 of 10 strokes and 8 of 5
	/// meals give 0.25 + 0.5 = 0.75. A need of 0 or less fills its half outright, so there is never
	/// a division by zero.
	/// </summary>
	public static float CheckLoveFillAmount(int strokeNum, int eatNum, int catNo, int identityNo, int loveNeedStrokeNum, int loveNeedEatNum) {
		float fillAmount = 0f;
        if(strokeNum > loveNeedStrokeNum) {
            strokeNum = loveNeedStrokeNum;
        }
        if(eatNum > loveNeedEatNum) {
            eatNum = loveNeedEatNum;
        }
        // 撫でられゲージ
		if(loveNeedStrokeNum <= 0) {
			fillAmount += 0.5f;
		} else {
			fillAmount += (float)strokeNum / loveNeedStrokeNum * 0.5f;
		}
        // 食べゲージ
		if(loveNeedEatNum <= 0) {
			fillAmount += 0.5f;
		} else {
			fillAmount += (float)eatNum / loveNeedEatNum * 0.5f;
		}
		return fillAmount;
	}

    // ----------感情----------

    private SaveData.FeelingType feelingType;
    [SerializeField]
    private SpriteRenderer medicineSprite;
    [SerializeField]
    private TweenPosition medicineTween;
    [SerializeField]
    private ParticleSystem medicineParticle;
	public int cityLove = 0;

	public void CheckUserStroke()
    {
    }



    /// <summary>
    /// Shows the bubble at start; UpdateFeeling hides it on the first frame if the cat is well.
    /// </summary>
    private void InitFeeling() {
        if (fukidasiSprite == null || feelingSprite == null) {
            return;
        }
        fukidasiSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// 感情を更新する
    /// </summary>
    public void UpdateFeeling() {
        // Reads the feeling from SaveData every frame; any of the four needs shows the bubble with
        // its icon. A diseased cat is switched to GiveUp every frame, and because the motion is
        // unchanged Init keeps zeroing its timer, so it stays in GiveUp until the illness is
        // cleared.
        if (fukidasiSprite == null || feelingSprite == null) {
            return;
        }

        feelingType = SaveData.instance.GetFeelingType(catNo, identityNo);
        switch(feelingType) {
            // 健康状態(表示なし)
            case SaveData.FeelingType.None:
            default:
                fukidasiSprite.gameObject.SetActive(false);
                break;
            // 水欲しい(しくしく)(気配ありの時)
            case SaveData.FeelingType.Water:
            // エサ食べたい(メシ)(12時間経過)
            case SaveData.FeelingType.Food:
            // もっと運動したい(びゅーん)(24時間経過)
            case SaveData.FeelingType.Exercice:
            // 病気(いやー！)(38時間経過(72時間に死)) 
            case SaveData.FeelingType.Disease:
                fukidasiSprite.gameObject.SetActive(true);
                feelingSprite.sprite = (Sprite)Resources.Load("ham_feeling_" + (int)feelingType, typeof(Sprite)) as Sprite;
                break;
        }
		if(feelingType == SaveData.FeelingType.Disease)
		{
		    ChangeMotion(MotionType.GiveUp);
		}
    }

    /// <summary>
    /// 現在の状態を取得する
    /// </summary>
    public SaveData.FeelingType GetFeelingType() {
        // Reports None whenever the bubble is missing or hidden, even if a feeling was read.
        if (fukidasiSprite == null || feelingSprite == null || !fukidasiSprite.gameObject.activeInHierarchy) {
            return SaveData.FeelingType.None;
        }
        return feelingType;
    }

    /// <summary>
    /// Resets that cat's feeling time when the shown feeling matches; visits never do.
    /// </summary>
    void CheckFeelingExp(SaveData.FeelingType feelingType) {
		if(VisitManager.VisitMode)
		{
			return;
		}
		if(visitMode)
		{
			return;
		}
        if (GetFeelingType() == feelingType) {
			var exp = DiamondShop.FeelingExpAndCoin;


			var expPosition = new Vector3((exp.exp <= 0) ? 0 : FeelingExpAndCoinOffsetX, FeelingExpAndCoinOffsetY, 0);
			var coinPosition = new Vector3((exp.coin <= 0) ? 0 : bedOutDisplacePosY, FeelingExpAndCoinOffsetY, 0);

            SaveData.instance.ResetFeelingTime(catNo, identityNo);
        }
    }
	
	/// <summary>
	/// An ill cat takes the tap: the medicine shop entry is priced from DiamondShop and its buy
	/// window opened. True is returned even when there is no button.
	/// </summary>
	bool CheckDisease() {
		if(feelingType == SaveData.FeelingType.Disease) {
            if (medicineButton != null) {
				int itemNo = (int)DiamondShop.ShopItemID.Medicine;
				if(BuyDiamondButton.itemList[itemNo] != null) {
					BuyDiamondButton.itemList[itemNo].itemPrice = DiamondShop.MedicinePrice;
					BuyDiamondButton.itemList[itemNo].currency = DiamondShop.MedicinePriceTypeDiamond ? BuyDiamondButton.CurrencyType.Diamond : BuyDiamondButton.CurrencyType.Coin;
				}
				medicineButton.OpenBuyWindow();
            }
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears the illness timer first so UpdateFeeling stops forcing GiveUp, then plays Medicine,
	/// which moves on to Stroke after 2 s, and starts the bottle tween.
	/// </summary>
	public void UseMedicine()
	{
		SaveData.instance.ResetFeelingTime(catNo, identityNo);
        ChangeMotion(MotionType.Medicine);
        SetMedicineAnime();
	}

    [SerializeField]
	BuyDiamondButton medicineButton;
    /// <summary>
    /// Shared by all cats. Each shop opening by CheckHaveItem takes one, and at 0 there are no
    /// more.
    /// </summary>
    public static int CheckHaveItemCount = 2;

	/// <summary>
	/// Opens the shop tab only during the cat tutorial, when the cat's feeling matches and the
	/// furniture exists but is hidden. Returns whether the tap was used up.
	/// </summary>
	bool CheckHaveItem(SaveData.FeelingType checkFeelingType, FurnitureManager furniture, BuyDiamondWindow.Category category) {
		if(!CageManager.CatTutorialFlag)
		{
			return false;
		}
        if (CheckHaveItemCount > 0 &&
            feelingType == checkFeelingType &&
            furniture != null && 
            !furniture.gameObject.activeInHierarchy &&
            cageManager != null &&
            cageManager.furniturShopWindow != null) {
            CheckHaveItemCount--;
            cageManager.furniturShopWindow.SetTabOpen(category, false);
            return true;
        }
		return false;
	}


    static Vector3 StartMedicinePos = new Vector3(100, 100, 0);
    static Vector3 EndMedicinePos = new Vector3(70, 70, 0);
    /// <summary>
    /// Mirrors the bottle to the cat's facing: it tweens from (100, 100) to (70, 70), tilted 8
    /// degrees, with x, tilt and scale negated when the sprite is reversed.
    /// </summary>
    void SetMedicineAnime() {
        if(medicineSprite == null || medicineTween == null || catSprite == null) {
            return;
        }
        medicineSprite.gameObject.SetActive(true);
        medicineTween.enabled = true;
        Vector3 pos = StartMedicinePos;
        pos.x = pos.x * (GetReverce() == false ? 1f : -1f);
        medicineTween.from = pos;
        pos = EndMedicinePos;
        pos.x = pos.x * (GetReverce() == false ? 1f : -1f);
        medicineTween.to = pos;
        medicineSprite.transform.localEulerAngles = Vector3.forward * (GetReverce() == false ? -1f : 1f) * 8f;
        medicineSprite.transform.localPosition = medicineTween.from;

		scl = medicineSprite.transform.localScale;
		scl.x = (GetReverce() == false) ? Mathf.Abs(scl.x) : -Mathf.Abs(scl.x);
		medicineSprite.transform.localScale = scl;
    }

    /// <summary>
    /// Plays the particles, hides the bottle and rewinds the tween factor to 0.
    /// </summary>
    public void EndMedicineAnime() {
        if(medicineSprite == null || medicineTween == null) {
            return;
        }
        if(medicineParticle != null) {
            medicineParticle.Play();
        }
        medicineSprite.gameObject.SetActive(false);
        medicineTween.tweenFactor = 0f;
    }

    /// <summary>
    /// Toggles facing by negating the sprite's x scale.
    /// </summary>
    public void SetReverce() {
        scl = catSprite.transform.localScale;
		scl.x *= -1f;
        catSprite.transform.localScale = scl;
    }

	public void SetReverce(bool reverce)
	{
        scl = catSprite.transform.localScale;
        scl.x = (reverce == false) ? Mathf.Abs(scl.x) : -Mathf.Abs(scl.x);
        catSprite.transform.localScale = scl;
	}

	/// <summary>
	/// Facing is read from the sign of the sprite's x scale.
	/// </summary>
	public bool GetReverce() {
		return catSprite.transform.localScale.x < 0;
	}

    /// <summary>
    /// Applies a building push-out offset, except in care, where the furniture owns the position.
    /// </summary>
    public void CollisionBuilding(Vector3 pos) {
		if(!careFlag)
		{
        	transform.localPosition += pos;
		}
    }

    /// <summary>
    /// 猫の愛情度(食事による)を設定：CreateMemberから呼ばれる
    /// </summary>
    /// <param name="love">愛情度</param>
    public void SetCityLove(int love) {
        // 愛情度を設定
        cityLove = love;
        // 愛情度MAXかどうかを判定
        loveMax = CheckCityLoveMax();
    }

    /// <summary>
    /// 愛情度が99以上かを判定
    /// </summary>
    /// <returns></returns>
    bool CheckCityLoveMax() {
        // Love counts as max from 100, the same limit EatCityFood caps it at.
        if (cityLove >= 100) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 愛情度が99以上かを判定
    /// </summary>
    /// <returns></returns>
    public static bool CheckCityLoveMax(int cityLove) {
        if (cityLove >= 100) {
            return true;
        }
        return false;
    }

    // ----------都市化でのごはん----------

    //ごはんを食べさせる回数
    const int EatCityLoveAddMax = 8;
    const int EatCityLoveAddMin = 2;
	const int CityLoveMax = 100;
	[SerializeField]
	List<FurnitureManager> cityFoodList = new List<FurnitureManager>();

	/// <summary>
	/// ごはんリストに追加する
	/// </summary>
	/// <param name="fm"></param>
	public void AddCityFoodList(FurnitureManager fm)
	{
		// Ignores null entries and duplicates.
		if(fm == null)
		{
			return;
		}
		if(!cityFoodList.Contains(fm))
		{
			cityFoodList.Add(fm);
		}
	}
	
	/// <summary>
	/// ごはんリストから削除する：CityFoodの処理でなる、ごはんが終わった後に対象のごはんをリストから消す
	/// </summary>
	/// <param name="fm"></param>
	public void RemoveCityFoodList(FurnitureManager fm)
	{
		if(fm == null)
		{
			return;
		}
		if(cityFoodList.Contains(fm))
		{
			cityFoodList.Remove(fm);
		}
	}
	/// <summary>
	/// ごはんリストの処理
	/// </summary>
    private void UpdateCityFood()
    {
		// Walks backwards so RemoveAt skips no entries, dropping foods whose objects were
		// destroyed.
		for(int i = cityFoodList.Count - 1; i >= 0; i--)
		{
			if(cityFoodList[i] == null)
			{
				cityFoodList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// ごはんを食べてもいいか確認する
	/// </summary>
	/// <returns>ごはん</returns>
    private FurnitureManager CheckCityFood()
    {
		// Returns the first food that exists, has a StationaryMove and is not being held, or null.
		for(int i = 0, count = cityFoodList.Count; i < count; i++)
		{
			if(cityFoodList[i] != null && 
			   cityFoodList[i].stationaryMove != null && 
			   !cityFoodList[i].stationaryMove.catchFlag)
			{
				return cityFoodList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// ごはん：食べる
	/// </summary>
	private void EatCityFood(FurnitureManager food)
	{ 
		// Needs both the food and the cat's master row; without either, nothing is granted or
		// saved.
		var mstCat = SaveData.instance.SearchCat(catNo);
		if(food != null && mstCat != null)
		{
			bool isFavoriteFood = (mstCat.like_recipe_id == food.itemNo);
            // Example: level 49, eating_exp 10 and the favourite recipe give 49 * 50 / 49 * 10 *
            // 1.2 = 600; other food gives 400. Halves round away from zero.
            int exp = (int)System.Math.Round(SaveData.instance.GetCurrentLevelNum() * 50f / 49 * mstCat.eating_exp * (isFavoriteFood ? 1.2f : 0.8f), System.MidpointRounding.AwayFromZero);
			if(exp > 0 && CageWindowManager.Instance != null && CageWindowManager.Instance.cityLevelUpManager != null) {
				CageWindowManager.Instance.cityLevelUpManager.AddExp(exp, 0.6f);
                HarvestEffect.Instance.SetHarvestEffect(1, iTween.EaseType.linear, iTween.EaseType.easeOutBack, HarvestEffect.EffectType.Up, food.GetWorldPosFromTargetCamera(), Vector3.zero, "level_star", exp, false, null, 0, 0.5f, string.Empty);
			}

			SaveData.instance.Save();

			// ごはんを食べさせてエサの可視性を変更する
			food.EatCityFood();

			// Favourite food adds 8 love, other food 2, trimmed so cityLove stops at 100; 97 + 8
			// adds only 3. At 100 nothing is added, saved or shown.
			int love = isFavoriteFood ? EatCityLoveAddMax : EatCityLoveAddMin;
			if(cityLove + love > CityLoveMax)
			{
				love -= (cityLove + love - CityLoveMax);
			}
			if(love > 0)
			{
				cityLove += love;
				
				SaveData.instance.oRMAccess.AddDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, (int)ORMAccess.CatColumn.CityEat, love);
				
				HarvestEffect.Instance.SetHarvestEffect(1, iTween.EaseType.linear, iTween.EaseType.easeOutBack, HarvestEffect.EffectType.Up, GetWorldPosFromTargetCamera(cityStrokeOkSprite.gameObject), Vector3.zero, "heart", love, false, null, 0, 0.8f, string.Empty);
			}
		}
	}

	[SerializeField]
	private SpriteRenderer cityStrokeOkSprite;
	[SerializeField]
	private GameObject expStarObject;
	[SerializeField]
	private GameObject sendExpStarObject;
	[SerializeField]
    private UILabel expStarNum;
    /// <summary>
    /// Records the star's position once, as its local position plus its parent's, then reparents it
    /// under sendExpStarObject so UpdateCityStroke can place it relative to the cat.
    /// </summary>
    void InitCityStroke () {
		if(expStarObject == null || sendExpStarObject == null) {
            return;
        }
        if (defaultExpStarPos == Vector3.zero) {
            defaultExpStarPos = expStarObject.transform.localPosition + expStarObject.transform.parent.localPosition;
        }
		if (expStarObject.transform.parent != sendExpStarObject.transform) {
			expStarObject.transform.SetParent(sendExpStarObject.transform);
		}
    }

    Vector3 defaultExpStarPos;
    float expTweenTimer = 0f;

    /// <summary>
    /// 猫撫でる吹き出し更新
    /// </summary>
    void UpdateCityStroke() {
        // 経験値吹き出し時間を更新
        if (expTweenTimer > 0f) {
            // The experience star shows for 0.8 s after a stroke, and the heart is hidden
            // meanwhile.
            expTweenTimer -= Time.deltaTime;
        }

        if(cityStrokeOkSprite != null) {
			// 撫でるハートの表示を切り替え
			if(visitMode)
			{
				cityStrokeOkSprite.gameObject.SetActive(visitStrokeFlag);
			}
			else
			{
                // Outside visits the stroke mark shows when the cat is not in care, its stroke
                // cooldown has ended, and no tutorial is running.
                cityStrokeOkSprite.gameObject.SetActive(!visitMode && !careFlag && SaveData.instance.GetStrokeCoolTimeEnd(catNo, identityNo) && !CityTutorial.Tutorial);
			}
            // ハートの表示を切り替え
            if(heartSprite != null) {
                heartSprite.gameObject.SetActive(expTweenTimer <= 0f);
            }
            if(expBoxCollider != null) {
				// The experience collider works only while the mark shows and no floor or interior
				// editing or care is active; post visits always enable it.
				expBoxCollider.enabled = (cityStrokeOkSprite.gameObject.activeSelf && !ExtensionManager.SelectInterior && !ExtensionManager.IsRemoveFloorInterior && !careFlag && !AlbumManager.IsSelectingFloor) || PostManager.VisitMode;
            }
        }
        if(boxCollider != null) {
			// The main collider is off during interior or floor editing, care and the tutorial;
			// post visits outside voting turn it back on.
			boxCollider.enabled = (!ExtensionManager.SelectInterior && !ExtensionManager.IsRemoveFloorInterior && !AlbumManager.IsSelectingFloor && !careFlag && !CityTutorial.Tutorial) || (PostManager.VisitMode && !PostManager.VoteMode);
		}
		if (expStarObject != null && sendExpStarObject != null) {
			if(!careFlag)
			{
				expStarObject.transform.localPosition = defaultExpStarPos + gameObject.transform.localPosition;
			}
			else
			{
				// In care the cat sits under the furniture's animation parent, so the position of
				// the object three levels up is added.
				expStarObject.transform.localPosition = defaultExpStarPos + gameObject.transform.parent.parent.parent.localPosition + gameObject.transform.localPosition;
			}
            expStarObject.gameObject.SetActive(expTweenTimer > 0f);
		}
    }

    /// <summary>
    /// 経験値を吹き出し：タッチしたときに呼ばれる
    /// </summary>
    void CheckCityStroke() {
        // Gives experience only while the stroke mark shows, then starts the next cooldown and
        // shows "+exp" for 0.8 s.
        if(cityStrokeOkSprite == null || !cityStrokeOkSprite.gameObject.activeSelf) {
            return;
        }
        int exp = SaveData.instance.GetStrokeExp(catNo, identityNo);
        if (exp > 0 && CageWindowManager.Instance != null && CageWindowManager.Instance.cityLevelUpManager != null && !CityTutorial.Tutorial) {
            CageWindowManager.Instance.cityLevelUpManager.AddExp(exp, 0.6f);
            MainManager.instance.PlaySound(MainManager.SoundType.StrokeExp);
            SaveData.instance.SetNextStrokeCoolTime(catNo, identityNo);
            expTweenTimer = 0.8f;
            expStarObject.SetActive(true);
            expStarNum.text = "+" + exp;
			StrokeAnimalId = catNo;
		}
    }

	public static int StrokeAnimalId = 0;

    public void CityStrokeOkActiveFalse() {
        if(expStarObject != null) {
            expStarObject.SetActive(false);
        }
        if(cityStrokeOkSprite != null) {
			cityStrokeOkSprite.gameObject.SetActive(false);
		}
    }

	/// <summary>
	/// Arms one visit stroke and swaps the mark and star sprites to a coin image; CheckVisitStroke
	/// uses it up.
	/// </summary>
	public void SetVisitStroke() {
		visitStrokeFlag = true;
		cityStrokeOkSprite.sprite = Resources.Load("Sprite/Feeling/coin_omedeto", typeof(Sprite)) as Sprite;
		for(int i = 0, count = expStarSpriteList.Count; i < count; i++) {
			if(expStarSpriteList[i] == null) {
				continue;
			}
			expStarSpriteList[i].spriteName = "coin_omedeto";
		}
	}

	/// <summary>
	/// Fires once per SetVisitStroke, while the mark is showing: sound, an empty star label, and
	/// one more FriendManager.StrokeCount.
	/// </summary>
	void CheckVisitStroke() {
		if(cityStrokeOkSprite == null || !cityStrokeOkSprite.gameObject.activeSelf)
		{
			return;
		}
		if(!visitStrokeFlag) {
			return;
		}
		MainManager.instance.PlaySound(MainManager.SoundType.StrokeExp);
		expTweenTimer = 0.8f;
		expStarObject.SetActive(true);
		expStarNum.text = "";
		FriendManager.StrokeCount++;
		visitStrokeFlag = false;
	}

	[SerializeField]
	List<UISprite> expStarSpriteList = new List<UISprite>();

	/// <summary>
	/// Maps a point seen by camera to the same viewport position in targetCamera's world space.
	/// </summary>
	public Vector3 GetWorldPosFromTargetCamera(GameObject target) {
		Vector2 viewportPoint = camera.WorldToViewportPoint(target.transform.position);
		return targetCamera.ViewportToWorldPoint(viewportPoint);
	}

	// お世話に入ったとき
	public void StartCare (FurnitureManager furnitureManager) {

		// Takes the cat out of normal control: tile sorting stops and the cat is reparented to the
		// furniture.
		careFurniture = furnitureManager;

		careFlag = true;
		tileCheckFlag = false;
		// worldPositionStays is false, so the cat takes furniture-local coordinates directly.
		transform.SetParent(furnitureManager.animationParent.transform, false);
		transform.SetLocalPosition(x: 0, y: 0, z: -10);
		transform.localScale = Vector3.one;
		motionDeltaTimer = 0;

		// Each building category picks a care motion and a spot. Categories outside 1 to 6 leave
		// the motion unchanged.
		switch(furnitureManager.mstBuilding.category)
		{
		// 猫ベッド
		case 1:
			// 動作処理
			ChangeMotion(MotionType.Care1);
			break;
		// スタンドおもちゃ
		case 2:
			// 動作処理
			ChangeMotion(MotionType.Care2);
			SetReverce(false);
			// The toy stand sets x to 60.
			transform.SetLocalPositionX(FeelingExpAndCoinOffsetY);
			break;
		// エサ皿
		case 3:
			// 動作処理
			ChangeMotion(MotionType.Care3);
			transform.SetLocalPosition(x:30, y:30, z:10);
			SetReverce(false);
			break;
		// キャットタワー
		case 4:
			// 動作処理
			ChangeMotion(MotionType.Care4_Stop);
			towerAnimIdx = 0;
			transform.localPosition = towerDownPos;
			SetReverce(false);
			motionDeltaTimer = UnityEngine.Random.Range(towerStopTime[0], towerStopTime[1]);
			break;
		// 爪とぎ
		case 5:
			SetReverce(false);
			// 動作処理
			ChangeMotion(MotionType.Care5);
			break;
		// お風呂
		case 6:
			// 動作処理
			ChangeMotion(MotionType.Care6_1);
			transform.SetLocalPosition(0, 20, z:-10);
			bathAnimIdx = 0;
			SetReverce(false);
			motionDeltaTimer = UnityEngine.Random.Range(bathTime[0], bathTime[1]);
			break;
		}
		// Care cats cannot be tapped until FinishCare.
		boxCollider.enabled = false;
	}

	// お世話を終わった時
	public void FinishCare (FurnitureManager furnitureManager, bool force = false) {
		// Hands the cat back to normal control at a spot next to the furniture.
		careFlag = false;
		tileCheckFlag = true;
		
		careFurniture = null;
		
		// Reparenting keeps the world position; the cat is then placed relative to the furniture.
		transform.SetParent(furnitureManager.transform.parent, true);
		Vector3 pos = Vector3.zero;
		if(extensionManager != null && extensionManager.floorManagers != null)
		{
			Vector3 extensionScale = new Vector3(0, 240, 0);
			Vector3 extensionScale2 = new Vector3(474, 0, 0);
			// Finds the floor panel whose diamond, 474 units to each side and 240 up and down,
			// contains the furniture, and puts the cat 79 units from the furniture toward that
			// panel's centre. A furniture exactly on the centre uses direction (2, 1). If no panel
			// matches, the cat lands on the furniture.
			for(int i = 0, max = extensionManager.floorManagers.Length; i < max; i++)
			{
				// 拡張パネルの座標
				Vector3 panelPos = extensionManager.floorManagers[i].transform.localPosition;
				if(ExtensionManager.HittestPointPolygon(
					panelPos - extensionScale2,
					panelPos + extensionScale,
					panelPos + extensionScale2,
					panelPos - extensionScale,
					furnitureManager.transform.localPosition))
				{
					pos = panelPos - furnitureManager.transform.localPosition;
					if(pos == Vector3.zero)
					{
						pos = new Vector3(2, 1, 0);
					}
					pos = pos.normalized * 79f;
					break;
				}
			}
		}
		transform.localPosition = furnitureManager.transform.localPosition + pos;
		transform.localScale = Vector3.one;
		// force skips the one-second FinishCare row and returns to None at once.
		if(!force)
		{
			ChangeMotion(MotionType.FinishCare);
		}
		else
		{
			ChangeMotion(MotionType.None);
		}
		boxCollider.enabled = true;
	}

	/// <summary>
	/// 訪問者情報セット
	/// </summary>
	public void SetVisitorInfo(string name)
	{
		// Moves the name tag under sendExpStarObject once, fills it in, and hides the experience
		// star.
		if(visitorNameObject.transform.parent != sendExpStarObject.transform)
		{
			visitorNameObject.transform.SetParent(sendExpStarObject.transform);
		}

		if(string.IsNullOrEmpty(name))
		{
			// A null or empty name shows a placeholder in the current language.
			visitorNameLabel.text = LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Button) ? "ななし" : "No Name";
		}
		else
		{
			visitorNameLabel.text = name;
		}
		visitorNameObject.SetActive(true);

		if(expStarObject != null)
		{
			expStarObject.SetActive(false);
		}
	}

	/// <summary>
	/// 訪問者表示を削除
	/// </summary>
	public void DeleteVisitor()
	{
		// Safe to call when no name tag is assigned.
		if(visitorNameObject != null)
		{
			visitorNameObject.SetActive(false);
		}
	}

	[SerializeField]
	UILabel visitorNameLabel;
	[SerializeField]
	GameObject visitorNameObject;

	/// <summary>
	/// Marks a visiting cat. Update pins it in place, strokes open the emergency order window, and
	/// taps are ignored until EmergencyOrderManager.IsCheck is set.
	/// </summary>
	public bool visitorFlag = false;
}
