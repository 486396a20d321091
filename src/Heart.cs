/*
 * Keeps a row of heart sprites in step with the saved chance point count and plays two animations.
 * Start clones the template heart and frame five times and hides the templates. Update then sets
 * clone visibility every frame and polls a static flag. PlayAnimation flies an enlarged copy of
 * one heart to a target; iTween's completion runs PlayParticle, whose spin ends by calling the
 * caller's named method. Setting BuyHeartAnimeFlag makes the next Update slide bought hearts into
 * place, and each arrival plays a sound and lowers HeartAnimeNum.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

//ハートアニメ再生管理
public class Heart : MonoBehaviour {
    public GameObject animeFilter;          //クリックブロックフィルター

    public UISprite heartBase;              //ハート	-基準
    public UISprite heartFrame;      //ハートの枠-基準
    public UISprite heartFree;        //期間限定

    private GameObject fallTarget;               //fall先の座標
    public ParticleSystem heartParticle;        //ハートパーティクル
    public ParticleSystem heartLoopParticle;	//ハートパーティクル
    /// <summary>
    /// Shared scratch vector. Each method loads it right before writing it, so no value is meant to
    /// carry between calls.
    /// </summary>
    private Vector3 pos;

    /// <summary>
    /// Holds five clones after Start; index i is shown when chancePoint is at least i + 1.
    /// </summary>
    private List<UISprite> heartList = new List<UISprite>();
    private UISprite heartFrameTemp;
    private UISprite moveHeart;		    //移動用コピーハート

    /// <summary>
    /// Set by Free(). Either this or stageFree keeps the first heart and the heartFree badge
    /// visible.
    /// </summary>
    public bool free = false;
    public bool stageFree = false;

    private GameObject targetObject;
    private string targetFunc;

    [SerializeField]
    private List<UISprite> buyHeartList = new List<UISprite>();
    [SerializeField]
    private ParticleSystem buyHeartParticle;
    /// <summary>
    /// Bought-heart slides not yet finished. It is set to the bought amount when they start and
    /// counted down by PlaySound, never below zero.
    /// </summary>
    public static int HeartAnimeNum = 0;
    /// <summary>
    /// Static so other code can raise it; this instance acts on it in its next Update.
    /// </summary>
    private static bool buyHeartAnimeFlag = false;

    //---------------------初期化
    void Start() {
        // Five is the size Update and PlayAnimation index into.
        for (int i = 0; i < 5; i++) {
            heartList.Add((UISprite)Instantiate(heartBase));

            //ハート枠
            heartFrameTemp = (UISprite)Instantiate(heartFrame);
            // Every clone starts at the template's local position.
            pos = heartBase.transform.localPosition;

            //ハート子設定
            heartList[i].transform.parent = heartBase.transform.parent;
            heartList[i].transform.localScale = heartBase.transform.localScale;
            heartList[i].transform.localRotation = heartBase.transform.localRotation;
            heartList[i].transform.localPosition = pos;
            heartList[i].name = "heart_" + (i + 1);

            //ハート枠設定
            heartFrameTemp.transform.parent = heartBase.transform.parent;
            heartFrameTemp.transform.localScale = heartBase.transform.localScale;
            heartFrameTemp.transform.localRotation = heartBase.transform.localRotation;
            heartFrameTemp.transform.localPosition = pos;
            heartFrameTemp.name = "heart_frame_" + (i + 1);

            //セーブ有無の確認
            if (SaveData.instance.data.chancePoint < i + 1) {
                heartList[i].gameObject.SetActive(false);
            }
        }
        //ハートの枠は非表示
        heartBase.gameObject.SetActive(false);
        heartFrame.gameObject.SetActive(false);
        InitBuyHeart();
    }
    public void Free() { free = true; }

    //-----------------------更新
    void Update() {
        if (SaveData.instance != null && SaveData.instance.data != null) {
            stageFree = SaveData.instance.data.stageFreeTimer > 0f;
        }

        for (int i = 0; i < 5; i++) {
            if (SaveData.instance.data.chancePoint < i + 1) {
                heartList[i].gameObject.SetActive(false);
            }
            else {
                heartList[i].gameObject.SetActive(true);
                // The badge takes the x of each lit heart in turn, so it ends on the last lit one.
                pos = heartFree.transform.localPosition;
                pos.x = heartList[i].transform.localPosition.x;
                heartFree.transform.localPosition = pos;
            }
        }
        // Comes after the loop so it overrides the hide of the first heart when chancePoint is 0.
        if (free || stageFree) {
            heartList[0].gameObject.SetActive(true);
        }
        if (heartFree != null) {
            heartFree.gameObject.SetActive(free || stageFree);
        }
        UpdateBuyHeart();
    }

    //------------------アニメーションプレイ
    public void PlayAnimation(GameObject targetObject, string targetFunc, GameObject fallTarget, bool free) {
        this.targetObject = targetObject;
        this.targetFunc = targetFunc;
        this.fallTarget = fallTarget;

        if (!animeFilter.activeSelf)
            animeFilter.SetActive(true);

        // Clamped to a valid index. Example: chancePoint 0 gives -1, then 0; chancePoint 7 gives
        // 6, then 4.
        int heartNum = SaveData.instance.data.chancePoint - 1;
        if (heartNum < 0) {
            heartNum = 0;
        }
        else if (heartNum >= heartList.Count) {
            heartNum = heartList.Count - 1;
        }

        moveHeart = (UISprite)Instantiate(heartList[heartNum]);
        moveHeart.transform.parent = heartList[heartNum].transform.parent;
        moveHeart.transform.localScale = heartList[heartNum].transform.localScale;
        moveHeart.transform.localRotation = heartList[heartNum].transform.localRotation;
        moveHeart.transform.localPosition = heartList[heartNum].transform.localPosition;
        moveHeart.name = "heart_" + (heartNum + 1) + "_copy";
        moveHeart.gameObject.SetActive(true);

        // In free mode the source heart stays visible and only the copy's sprite changes;
        // otherwise the source turns transparent, so the heart appears to leave the row.
        if (free || stageFree) {
            moveHeart.spriteName = "life_0";
        }
        else {
            heartList[heartNum].alpha = 0f;
        }
        pos = moveHeart.transform.localPosition;
        // The z of -500 places the particle in front of the sprites.
        pos.z = -500f;

        heartLoopParticle.transform.localPosition = pos;
        // Parenting the loop particle to the copy makes it travel with the heart.
        heartLoopParticle.transform.parent = moveHeart.transform;
        heartLoopParticle.Play();

        moveHeart.depth = 30;
        // Moves in world x and y. On arrival, iTween calls PlayParticle on this object.
        iTween.MoveTo(moveHeart.gameObject, iTween.Hash(
            "x", fallTarget.transform.position.x,
            "y", fallTarget.transform.position.y,
            "time", 1.25f,
            "oncomplete", "PlayParticle",
            "oncompletetarget", gameObject,
            "easetype", iTween.EaseType.easeInOutCubic));

        //拡大移動
        iTween.ScaleTo(moveHeart.gameObject, iTween.Hash(
            "x", moveHeart.transform.localScale.x * 3f,
            "y", moveHeart.transform.localScale.y * 3f,
            "z", moveHeart.transform.localScale.z * 3f,
            "time", 1.25f,
            "easetype", iTween.EaseType.easeInCubic));
    }

    public void PlayParticle() {
        StartParticle(moveHeart.gameObject);
        MainManager.instance.PlaySound(MainManager.SoundType.HeatSound);

        // The caller's method fires when this 0.3 s spin ends, while the 1.5 s shrink below is
        // still running.
        iTween.RotateTo(moveHeart.gameObject, iTween.Hash(
            "z", 720,
            "time", 0.3f,
            "oncomplete", targetFunc,
            "oncompletetarget", targetObject));

        iTween.ScaleTo(moveHeart.gameObject, iTween.Hash(
            "x", 0,
            "y", 0,
            "z", 0,
            "time", 1.5f));
    }
    void StartParticle(GameObject target) {
        // Reparenting puts the particle in the target's local space, so the copied localPosition
        // lines up.
        heartParticle.transform.parent = target.transform.parent;
        //ローカルの座標を設定
        pos = target.transform.localPosition;
        pos.z = -500f;
        heartParticle.transform.localPosition = pos;
        heartParticle.Play();
    }
    public static bool BuyHeartAnimeFlag {
        get {
            return buyHeartAnimeFlag;
        }
        set {
            if (value){
                // A true request counts only in these two scenes and is ignored elsewhere; false
                // always clears the flag.
                bool flag = SceneManager.GetActiveScene().name == "Cage" || SceneManager.GetActiveScene().name == "StageSelect000";
                if (flag) {
                    buyHeartAnimeFlag = true;
                }
            }
            else {
                buyHeartAnimeFlag = false;
            }
        }
    }
    void InitBuyHeart() {
        HeartAnimeNum = 0;

        int i;
        int size = buyHeartList.Count;

        for (i = 0; i < size; i++) {
            if (buyHeartList[i] == null) {
                continue;
            }
            buyHeartList[i].gameObject.SetActive(false);
        }
    }
    void UpdateBuyHeart() {
        if (BuyHeartAnimeFlag) {
            // Cleared first, so each request plays the animation only once.
            BuyHeartAnimeFlag = false;

            BuyHeartAnime();
        }
    }
    void BuyHeartAnime() {
        int max = BuyDiamondButton.itemList[1].addNum;
        HeartAnimeNum = max;

        int i;
        for (i = 0; i < max; i++) {
            if (this.buyHeartList.Count <= i || this.buyHeartList[i] == null) {
                continue;
            }
            this.buyHeartList[i].gameObject.SetActive(true);

            this.pos = this.heartBase.transform.localPosition;
            // Example: heart 0 starts one heart height below the base and heart 2 starts three
            // heights below. All slide to local y 0, each starting 0.2 s after the previous one.
            this.pos.y -= this.heartBase.height * (i + 1);

            this.buyHeartList[i].gameObject.transform.localPosition = this.pos;
            iTween.MoveTo(buyHeartList[i].gameObject, iTween.Hash(
                "y", 0.0f,
                "islocal", true,
                "time", 0.5f,
                "delay", i * 0.2f,
                "easetype", iTween.EaseType.easeInCirc,
                "oncomplete", "PlaySound",
                "oncompletetarget", gameObject));
        }
    }

    void PlaySound() {
        MainManager.instance.PlaySound(MainManager.SoundType.HeatSound);
        buyHeartParticle.Clear();
        buyHeartParticle.Play();

        // Each finished slide lowers the pending count, with a floor of zero.
        Heart.HeartAnimeNum--;
        if (Heart.HeartAnimeNum <= 0) {
            Heart.HeartAnimeNum = 0;
        }
    }
}
