/*
 * Drives the window that pairs two cats and then shows the coupling result. Open loads the two
 * parents into the icons and opens the message window. Update runs every frame to refresh the
 * footer countdown, the gauge, the shortening purchase offer and the time/percentage picker.
 * StartBabyAnimation switches to the result scene, which chains through iTween completion
 * callbacks: HeartScaleTween beats the heart, BabyScaleTween grows the baby, and SetFinishButton
 * reveals the finish controls. The bornBabyAnimation flag, set by StartBabyAnimation and cleared
 * by Open, picks which of the two open-window paths Update takes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CouplingCheckWindow : MonoBehaviour
{
    /// <summary>
    /// Queried every frame through CheckCoupling to decide whether the footer and countdown are
    /// shown.
    /// </summary>
    public CatSelectWindow catSelectWindow = null;

    public MessageWindow window = null;

    // テキストラベル群
    public UILabel titleLabel = null;

    // 猫画像スプライト群
    public CatManager iconLeftSprite = null;
    public CatManager iconRightSprite = null;
    public CatManager babyIconSprite = null;

    public CatManager afterLeftSprite = null;
    public CatManager afterRightSprite = null;

    public UILabel catLeftNameLabel = null;
    public UILabel catRightNameLabel = null;
    public UILabel afterLeftNameLabel = null;
    public UILabel afterRightNameLabel = null;

    // 合体する猫左右のデータ
    public Tbl_User_Item catLeftData = null;
    public Tbl_User_Item catRightData = null;

    public BuyDiamondButton buyShortButton = null;
    public NameInputWindow babyCatNameInputWindow = null;

    // ゲームオブジェクト群
    // ハートとか
    public GameObject catObject = null;
    public GameObject babyCatObject = null;
    public GameObject afterLeftCatObject = null;
    public GameObject afterRightCatObject = null;

    public GameObject textObject = null;
    public GameObject parameterObject = null;

    public GameObject nextObject = null;
    public GameObject buyShortObject = null;
    public GameObject heartObject = null;
    public UISprite heartSprite = null;
    public BreathMove heartBreathMove = null;
    public GameObject finishButtonObject = null;
    public GameObject fillterObject = null;
    public UILabel bornLabel = null;

    public ParticleSystem flutteringParticle = null;

    public UISprite gaugeSprite = null;
    public UILabel restTimeLabel = null;

    public UILabel buyShortTitleLabel = null;
    public UILabel buyShortButtonLabel = null;

    public GameObject babyFooterObject = null;
    public UILabel restTimeLabelFooter = null;
    public UISprite babyIconSpriteFooter = null;

    // デフォルトポジション
    private Vector3 defaultPos = new Vector3();

    // デフォルトαと座標
    private float defaultAlpha = 1.0f;
    private Vector3 pos = new Vector3();

    // 赤ちゃん猫を表示中か？
    private bool bornBabyAnimation = false;

    // ハートのデフォルトスケール
    private Vector3 defaultScaleHeartObject = new Vector3();

    // 心拍の鼓動数
    private int heartScaleNum = 0;

    // 合体後の親猫の位置をずらす距離
    private const float distanceAfterCatX = 190.0f;

    // 心拍の大きさから戻るまでの時間
    private const float HeartScaleTime = 0.2f;

    // 心拍の最大サイズ
    private const float MultipleScale = 2.0f;

    // 心拍の鼓動数
    private const int HeartScaleNum = 3;

    // ▶倍率選択型
    [SerializeField]
    private GameObject selectTimeObject = null;

    // ▶現在選択中の時間インデックス
    private int magniIndex = 0;

    /// <summary>
    /// One selectable entry of the time/percentage picker; any of its three widgets may be left
    /// unassigned, since UpdateMagniTime null-checks each one.
    /// </summary>
    [System.Serializable]
    public class MagniTime
    {
        public UISprite frameSprite = null;
        public UILabel timeLabel = null;
        public UILabel magniLabel = null;
    }

    // ▶選択可能タイムのリスト
    [SerializeField]
    private List<MagniTime> magniTimeList = new List<MagniTime>();
    [SerializeField]
    private UILabel timeTitleLabel = null;

    private void Awake()
    {

    }

    // Use this for initialization
    private void Start()
    {
        // Captured once so that Open can restore position, heart scale and heart alpha each time
        // the window is reused. If Open ran before Start, it would restore the field initializers
        // instead: a zero position and a zero heart scale.
        defaultPos = this.catObject.transform.localPosition;
        defaultScaleHeartObject = heartObject.transform.localScale;
        defaultAlpha = heartSprite.alpha;

        this.buyShortButton.itemType = BuyDiamondButton.ItemType.CouplingShortening;
    }

    private void Update()
    {
        this.UpdateMagniTime();

        bool couplingFlag = this.catSelectWindow.CheckCoupling();
        // True when the coupling list is null or empty. Combined with couplingFlag, this separates
        // a coupling still counting down from one with nothing pending.
        bool loveRateFlag = ((SaveData.instance.couplingCatList == null) || !(SaveData.instance.couplingCatList.Count > 0));

        float restTime = 0.0f;
        string restTimeStr = string.Empty;

        // The footer is shown whenever a coupling is active. Its baby icon is shown only when the
        // list is empty.
        babyFooterObject.SetActive(couplingFlag);
        this.babyIconSpriteFooter.gameObject.SetActive(loveRateFlag);

        // まだ猫に赤ちゃんが生まれていない合体中かのチェック
        if (couplingFlag && !loveRateFlag)
        {
            // restTime and restTimeStr keep their defaults of 0 and empty unless this branch runs.
            // The open-window branch below reuses both values rather than recomputing them.
            restTime = SaveData.instance.CalcCouplingRestTime();
            // The gauge fills as time passes. For example, a restTime equal to a quarter of
            // CouplingTime gives a fill of 0.75.
            this.gaugeSprite.fillAmount = 1 - restTime / SaveData.CouplingTime;
            // Formats seconds as hh:mm:ss. For example, 3725 seconds gives 3725/3600 = 1 hour,
            // 3725/60 = 62 and 62 % 60 = 2 minutes, and 3725 % 60 = 5 seconds, so the result is
            // "01:02:05".
            restTimeStr = ((int)(restTime / 60 / 60) % 60).ToString("00") + ":" + ((int)(restTime / 60) % 60).ToString("00") + ":" + ((int)restTime % 60).ToString("00");
            this.restTimeLabelFooter.text = restTimeStr;
        }
        else
        {
            this.restTimeLabelFooter.text = string.Empty;
        }

        // ウィンドウが開いていたら
        if (this.window.openFlag)
        {
            if (this.bornBabyAnimation)
            {
                this.buyShortObject.SetActive(false);
                this.nextObject.SetActive(false);

                // The red channel serves as fade progress. Open sets the baby sprite to black, and
                // each frame adds Time.deltaTime to all four channels, clamped at 1, so it fades
                // from black and transparent to full white in about one second.
                if (this.babyIconSprite.catSprite.color.r < 1.0f)
                {
                    float alpha = (float)this.babyIconSprite.catSprite.color.r + Time.deltaTime;
                    if (alpha > 1.0f)
                        alpha = 1.0f;

                    this.babyIconSprite.catSprite.color = new Color(alpha, alpha, alpha, alpha);
                }

                // The parent sprites are moved by SetTouchVelocity in StartBabyAnimation. Copying
                // each sprite's x onto its name label every frame keeps the name under the moving
                // cat.
                if (this.afterLeftCatObject.activeSelf)
                {
                    this.pos = this.afterLeftNameLabel.transform.localPosition;
                    this.pos.x = this.afterLeftSprite.transform.localPosition.x;
                    this.afterLeftNameLabel.transform.localPosition = this.pos;
                }

                if (this.afterRightCatObject.activeSelf)
                {
                    this.pos = this.afterRightNameLabel.transform.localPosition;
                    this.pos.x = this.afterRightSprite.transform.localPosition.x;
                    this.afterRightNameLabel.transform.localPosition = this.pos;
                }
            }
            else
            {
                if (loveRateFlag)
                {
                    // Nothing is pending. The next button appears only once the save marks the
                    // coupling finished, and the gauge is shown full.
                    this.nextObject.SetActive(SaveData.instance.couplingFinish);
                    this.gaugeSprite.fillAmount = 1;
                    this.restTimeLabel.text = LocalizationCustom.Get("333", LocalizationCustom.LocalizeType.Normal);
                    this.buyShortObject.SetActive(false);
                }
                else
                {
                    this.nextObject.SetActive(false);
                    this.gaugeSprite.fillAmount = 1 - restTime / SaveData.CouplingTime;
                    this.restTimeLabel.text = restTimeStr;
                    this.buyShortObject.SetActive(true);
                    this.buyShortTitleLabel.text = LocalizationCustom.Get("334", LocalizationCustom.LocalizeType.Normal);
                    // The price text is chosen only by whether the lower-cased country code equals
                    // "jp".
                    this.buyShortButtonLabel.text = Global.country.ToLower() == "jp" ? "￥99" : "＄0.99";

                    // 購入ボタンが表示されていたら
                    if (this.buyShortObject.activeInHierarchy)
                    {
                        // 割引処理
                        int num = 46;
                        // Index 46 of the shop item list is read and rewritten here only while the
                        // shortening offer is visible.
                        if (BuyDiamondButton.itemList[num] != null)
                        {
                            // The price scales with the remaining hours, rounded up and never
                            // below 1. For example, 5400 seconds gives Ceil(1.5) = 2 hours; if
                            // MixTimeMagni were 3, mag would be 6. The result is also floored at
                            // 1. The price written is mag when couplingFree is nonzero, and 0
                            // otherwise.
                            int hour = (int)Mathf.Ceil(restTime / 3600);
                            if (hour <= 0)
                                hour = 1;

                            int mag = (int)(DiamondShop.MixTimeMagni * hour);

                            if (mag <= 0)
                                mag = 1;

                            // 倍率を変動させる
                            BuyDiamondButton.itemList[num].itemPrice = SaveData.instance.data.couplingFree != 0 ? mag : 0;
                        }
                    }
                }
            }
        }
    }

    // 各ステータス更新
    private void UpdateStatus()
    {
        // Looks up both parents by the catNo and identityNo that Open has just written into the
        // icons, so this must run after those assignments. A null lookup leaves that side's name
        // label with whatever text it already had.
        this.catLeftData = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, this.iconLeftSprite.catNo, this.iconLeftSprite.identityNo);
        this.catRightData = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, this.iconRightSprite.catNo, this.iconRightSprite.identityNo);

        if (this.catLeftData != null)
            this.catLeftNameLabel.text = this.catLeftData.name;
        if (this.catRightData != null)
            this.catRightNameLabel.text = this.catRightData.name;
    }

    // ラベルに言語を設定
    private void InitText()
    {
        this.titleLabel.text = LocalizationCustom.Get("335", LocalizationCustom.LocalizeType.Normal);
    }

    // 合体させる猫のデータを渡して表示
	public void Open(int catNoLeft, int identityNoLeft, float scaleLeft, int catNoRight, int identityNoRight, float scaleRight, bool selectFlag)
    {
        // Callbacks left from an earlier opening are dropped so they don't fire when this window
        // closes. The flag is cleared so Update uses the countdown path instead of the result
        // scene.
        this.window.closeFinishMethodList.Clear();
        this.bornBabyAnimation = false;

        // With selectFlag, the cats sit at their cached position and the text object is shown.
        // That object is what UpdateMagniTime checks before it draws the picker. Otherwise the
        // cats are centred and the parameter object is shown instead.
        if (selectFlag)
        {
            this.catObject.transform.localPosition = this.defaultPos;
            this.textObject.SetActive(true);
            this.parameterObject.SetActive(false);
        }
        else
        {
            this.catObject.transform.localPosition = Vector3.zero;
            this.textObject.SetActive(false);
            this.parameterObject.SetActive(true);
        }

        this.heartObject.transform.localScale = this.defaultScaleHeartObject;
        // Black is the starting point of the fade done in Update.
        this.babyIconSprite.catSprite.color = Color.black;

        // Every result-scene object is hidden again so a reopened window starts from the
        // pre-coupling state.
        this.babyCatObject.SetActive(false);
        this.afterLeftCatObject.SetActive(false);
        this.afterRightCatObject.SetActive(false);
        this.finishButtonObject.SetActive(false);
        this.bornLabel.gameObject.SetActive(false);

        this.heartSprite.alpha = this.defaultAlpha;
        this.iconLeftSprite.catNo = catNoLeft;
        this.iconLeftSprite.identityNo = identityNoLeft;
        this.iconLeftSprite.scale = scaleLeft;
        this.iconRightSprite.catNo = catNoRight;
        this.iconRightSprite.identityNo = identityNoRight;
        this.iconRightSprite.scale = scaleRight;

        // Icon data is assigned before UpdateStatus because it reads catNo and identityNo back
        // from the icons.
        this.InitText();
        this.UpdateStatus();
        this.window.Open();
    }

    // 赤ちゃん生まれるまでの演出
	public void StartBabyAnimation(int babyCatNo, int identityNo, float scale, CatIcon parentLeftIcon, CatIcon parentRightIcon, bool newCat, bool born)
    {
        bornBabyAnimation = true;

        // Baby data is only written when a baby is born. Otherwise the baby icon is simply hidden,
        // and the bornLabel text below shows the no-baby message.
        if (born)
        {
            this.babyIconSprite.catNo = babyCatNo;
            this.babyIconSprite.identityNo = identityNo;
            this.babyIconSprite.scale = scale;
        }

        this.babyIconSprite.gameObject.SetActive(born);

        afterLeftSprite.catNo = parentLeftIcon.catManager.catNo;
        afterLeftSprite.identityNo = parentLeftIcon.catManager.identityNo;
        afterLeftSprite.scale = parentLeftIcon.catManager.scale;

        afterRightSprite.catNo = parentRightIcon.catManager.catNo;
        afterRightSprite.identityNo = parentRightIcon.catManager.identityNo;
        afterRightSprite.scale = parentRightIcon.catManager.scale;

        afterLeftNameLabel.text = parentLeftIcon.nameLabel.text;
        afterRightNameLabel.text = parentRightIcon.nameLabel.text;

        // The heart is reset to the breathing component's default scale, and that component is
        // disabled so it does not fight the iTween scaling that follows.
        this.heartSprite.transform.localScale = heartBreathMove.sclDef;
        this.heartBreathMove.enabled = false;

        this.fillterObject.SetActive(true);

        // Three beats are queued. HeartScaleTween counts this down and hands over to the baby
        // animation at zero.
        this.heartScaleNum = HeartScaleNum;

        this.HeartScaleTween();

        // 赤ちゃん生まれるか生まれないかの演出
        if (born)
        {
            if (newCat)
                this.bornLabel.text = LocalizationCustom.Get("336", LocalizationCustom.LocalizeType.Normal);
            else
                this.bornLabel.text = LocalizationCustom.Get("337", LocalizationCustom.LocalizeType.Normal);
        }
        else
        {
            this.bornLabel.text = LocalizationCustom.Get("338", LocalizationCustom.LocalizeType.Normal);
        }

        this.restTimeLabel.text = string.Empty;

        // 親猫を左右にずらして元の位置へ戻す
        Vector3 startPos = this.afterLeftSprite.transform.localPosition;
        // Each parent is offset 190 units outward. SetTouchVelocity is handed its original
        // position, and the motion table entries are set so it reacts Happy or Sad depending on
        // born.
        this.afterLeftSprite.transform.localPosition += Vector3.left * distanceAfterCatX;
        this.afterLeftSprite.CatMotion[7].motionTime = 1.5f;
        this.afterLeftSprite.CatMotion[7].nextMotionType = born ? CatManager.MotionType.Happy : CatManager.MotionType.Sad;
        this.afterLeftSprite.CatMotion[34].nextMotionType = CatManager.MotionType.None;
        this.afterLeftSprite.CatMotion[16].nextMotionType = CatManager.MotionType.GiveUp;
        this.afterLeftSprite.moveIconFlag = true;
        this.afterLeftSprite.SetTouchVelocity(startPos, false);
        this.afterLeftCatObject.SetActive(true);

        startPos = this.afterRightSprite.transform.localPosition;
        this.afterRightSprite.transform.localPosition += Vector3.right * distanceAfterCatX;
        this.afterRightSprite.CatMotion[7].motionTime = 1.5f;
        this.afterRightSprite.CatMotion[7].nextMotionType = born ? CatManager.MotionType.Happy : CatManager.MotionType.Sad;
        this.afterRightSprite.CatMotion[34].nextMotionType = CatManager.MotionType.None;
        this.afterRightSprite.CatMotion[16].nextMotionType = CatManager.MotionType.GiveUp;
        this.afterRightSprite.moveIconFlag = true;
        this.afterRightSprite.SetTouchVelocity(startPos, false);
        this.afterRightCatObject.SetActive(true);
    }

    // 心拍の演出
    private void HeartScaleTween()
    {
        // 心拍の回数が0以下になったら
        if (this.heartScaleNum <= 0)
        {
            // ベビー猫を生成
            this.BabyScaleTween();
            return;
        }
        // Starting from 3, the calls run 3→2, 2→1 (alpha forced to 1) and 1→0. A fourth call then
        // sees 0 and starts the baby. The alpha is therefore restored on the second beat.
        this.heartScaleNum -= 1;

        if (this.heartScaleNum == 1)
            this.heartSprite.alpha = 1;

        // スケーリング
        var scl = this.heartObject.transform.localScale * MultipleScale;
        // Each beat doubles the heart's current scale, so the scales compound to 2, 4 and 8 times
        // the breathing default. iTween calls HeartScaleTween back on this object by its method
        // name when each beat finishes, so renaming the method breaks the chain.
        iTween.ScaleTo(this.heartObject, iTween.Hash("x", scl.x, "y", scl.y, "z", scl.z, "islocal", true, "time", HeartScaleTime, "easetype", iTween.EaseType.easeOutBack, "oncompletetarget", base.gameObject, "oncomplete", "HeartScaleTween"));
    }

    // ベビー猫の出現演出
    private void BabyScaleTween()
    {
        // The baby object's current scale is the target size, so it must hold its full size when
        // this runs. It is zeroed and then bounced back to that size over 1.5 seconds, and
        // SetFinishButton is called by name when the tween completes.
        var targetScl = this.babyCatObject.transform.localScale;
        this.babyCatObject.transform.localScale = Vector3.zero;
        this.babyCatObject.gameObject.SetActive(true);
        iTween.ScaleTo(this.babyCatObject, iTween.Hash("x", targetScl.x, "y", targetScl.y, "z", targetScl.z, "islocal", true, "time", 1.5f, "easetype", iTween.EaseType.easeOutBounce, "oncompletetarget", base.gameObject, "oncomplete", "SetFinishButton"));
    }

    // 赤ちゃんボタンと名前入力ボタンを出現させる
    private void SetFinishButton()
    {
        // Runs last in the chain, so the finish button and the birth message appear only after the
        // baby has finished growing.
        this.finishButtonObject.SetActive(true);
        this.bornLabel.gameObject.SetActive(true);
    }

    private void OpenBabyCatNameInput()
    {
    }

    // ▶選択中のタイム配分を変更するための関数
    public void SetMagniTime(string str)
    {
        // Text that does not parse, is negative, or is past the end of the list leaves the
        // selection unchanged. For example, with three entries "2" selects the last one and "5" is
        // ignored.
        int index = -1;

        // 数値を取得
        if (int.TryParse(str, out index))
            if ((index >= 0) && this.magniTimeList != null && this.magniTimeList.Count > index)
                this.magniIndex = index;
    }

    // ▶指定された設定になるようにデータを保存
    public void SaveMagni()
    {
        int time, magni;

        // Stores the time and percentage of the currently selected entry into the save data and
        // writes it out immediately.
        DiamondShop.GetMixTime(this.magniIndex, out time, out magni);
        SaveData.instance.data.bornPercent = magni;
        SaveData.instance.data.couplingTime = time;
        SaveData.instance.Save();
    }

    // ▶倍率選択型のUI更新用関数
    private void UpdateMagniTime()
    {
        // Only runs while the text object is visible, which is the selectFlag layout set by Open.
        if(this.magniTimeList == null || textObject == null || !textObject.activeInHierarchy)
            return;

        int time = 0, magni = 0;
        for (int i = 0, imax = magniTimeList.Count; i < imax; i++)
        {
            if(magniTimeList[i] == null)
                continue;
            
            // An entry whose time or percentage comes back as 0 only has its frame made
            // transparent. Its labels are left untouched.
            DiamondShop.GetMixTime(i, out time, out magni);
            if (time == 0 || magni == 0)
            {
                if(magniTimeList[i].frameSprite != null)
                    magniTimeList[i].frameSprite.alpha = 0;
                continue;
            }

            if (magniTimeList[i].frameSprite != null)
            {
                magniTimeList[i].frameSprite.alpha = 1;
                // The selected entry gets the darker orange frame, and all other entries get the
                // pale one.
                magniTimeList[i].frameSprite.color = (i != this.magniIndex) ? new Color(1f, 0.85f, 0.79f) : new Color(0.79f, 0.4f, 0.25f);
            }

            if (magniTimeList[i].timeLabel != null)
                magniTimeList[i].timeLabel.text = time + LocalizationCustom.Get("254", LocalizationCustom.LocalizeType.Normal);

            if (magniTimeList[i].magniLabel != null)
                magniTimeList[i].magniLabel.text = magni + "%";
        }

        if (this.timeTitleLabel != null)
        {
            this.timeTitleLabel.text = LocalizationCustom.Get("255", LocalizationCustom.LocalizeType.Normal);
        }
    }
}
