/*
 * Captures a chosen floor as a PNG inside a decorated frame, keeps the captures in a picture
 * folder, shows them in a paged album and builds the share text and the one-time diamond reward. A
 * capture runs in this order: SelectCapture lets the player pick a floor. SelectCaptureFloor fills
 * in the frame and swaps the cameras. Capture reads the screen once rendering is done and writes
 * the file. CaptureWait restores the scene, and CaptureEnd registers the file with the Android
 * media scanner, shows it and opens the result window. fileName is shared state: each capture sets
 * it, and every later step reads it, the share setup included. Panels are hidden by shifting them
 * PanelOffsetY down and shown by the opposite shift, so hide and show calls must stay paired.
 */
using UnityEngine;
using System;
using System.IO;
using ObveZa.MonoBehaviour.WWW.Json;

/*******************************************************************本体 start*/
public class AlbumManager : MonoBehaviour
{
    //定数
    private const string folderName = "HamsterRestaurant";
    private const string ssName = "";
    private const string extension = ".png";
    /// <summary>
    /// Distance that panels and hidden objects are moved to push them off screen; the same value is
    /// added back to return them.
    /// </summary>
    private const float PanelOffsetY = 10000.0f;
    /// <summary>
    /// PlayerPrefs key that marks the first run, so the album notice is raised only once per
    /// install.
    /// </summary>
    private const string initialKey = "AlbumManager.Initial";
    private const string AndroidURL = "http://app.example/UK/S/dsgefaf";
    private const string iOSURL = "http://app.example/UK/S/ghesga";
    public const string Tag = "#hamsterrestaurant_game";
    /// <summary>
    /// PlayerPrefs key holding the pending share reward as 1 or 0.
    /// </summary>
    private const string rewardKey = "AlbumManager.IsReward";

    //設定
    public static bool IsSelectingFloor = false;

    //キャプチャ
    [SerializeField]
    private MessageWindow selectWindow;
    [SerializeField]
    private MessageWindow albumWindow;
    [SerializeField]
    private MessageWindow resultWindow;
    [SerializeField]
    private GameObject uiPanel;
    [SerializeField]
    private GameObject albumPanel;
    [SerializeField]
    private Camera[] offCamera;
    [SerializeField]
    private Camera onCamera;
    [SerializeField]
    private GameObject offObject;
    [SerializeField]
    private GameObject frameObject;
    [SerializeField]
    private UISprite catSprite;
    [SerializeField]
    private UILabel dayLabel;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private AlbumFloor albumFloor;
    [SerializeField]
    private UISprite[] frameSprites;
    [SerializeField]
    private GameObject cancelButton;
    [SerializeField]
    private GameObject[] selectHideObjects;
    /// <summary>
    /// Positions of selectHideObjects recorded in Start; Cancel restores from these instead of
    /// undoing the shift, so repeated Cancel calls cannot drift.
    /// </summary>
    private Vector3[] selectHideObjectPosition;

    //アルバム
    private string folderPath = string.Empty;
    /// <summary>
    /// Name of the most recent capture; AbsoluteFilePath, CaptureEnd and SetShareInfo all read it,
    /// so starting a new capture changes the file they use.
    /// </summary>
    private string fileName = string.Empty;
    [SerializeField]
    private UITexture targetTexture;
    /// <summary>
    /// Height of targetTexture taken from the scene before any resize; every later sizing fits the
    /// longer side of an image to this value.
    /// </summary>
    private float textureHeight;
    [SerializeField]
    private AlbumItem[] albumItem;
    [SerializeField]
    private UILabel pageLabel;
    [SerializeField]
    private GameObject prevButton;
    [SerializeField]
    private GameObject nextButton;
    /// <summary>
    /// Full paths of the PNG files found when the album was last opened; paging indexes into this
    /// list.
    /// </summary>
    private System.Collections.Generic.List<string> pathList = new System.Collections.Generic.List<string>();
    private int currentPage; //0スタート
    [SerializeField]
    private GameObject shareObject;
    [SerializeField]
    private ScreenShotShareButton screenShotShareButton;
    [SerializeField]
    private UILabel shareWindowLabel;
    [SerializeField]
    private GameObject[] shareRewardObjects;
    [SerializeField]
    private MessageWindow finishShareWindow;
    [SerializeField]
    private GameObject finishShareWindowReward;
    [SerializeField]
    private GameObject finishShareWindowCamera;

    /*******************************************************************キャプチャ start*/
    //セレクト画面を開く
    public void OpenSelect()
    {
        // Clears the album notice that Start raises on first run.
        UINotice.SetNotice(UINoticeType.Album, 0);

        selectWindow.openFlag = true;

        // Puts back anything a floor selection that was started and not finished had hidden.
        Cancel();

        // Shows or hides the reward markers according to the stored share reward flag.
        SetRewardObject();
    }

    //キャンセル
    public void Cancel()
    {
        // Requires Start to have run, because the positions array is filled there.
        for (int i = 0, imax = this.selectHideObjects.Length;i < imax;i++)
        {
            this.selectHideObjects[i].transform.localPosition = this.selectHideObjectPosition[i];
        }

        this.cancelButton.SetActive(false);
        SelectBuilding.BuindlingMoveCancelCode();
        ExtensionManager.SelectInterior = false;
        ExtensionManager.IsRemoveFloorInterior = false;
        IsSelectingFloor = false;
        if (ExtensionManager.Instance != null)
        {
            ExtensionManager.Instance.SetFloorArrow(false);
        }
    }

    //セレクトキャプチャ
    public void SelectCapture()
    {
        // Static flag raised while the player is choosing a floor; Cancel lowers it.
        IsSelectingFloor = true;

        if (ExtensionManager.Instance != null)
        {
            ExtensionManager.Instance.SetFloorArrow(true);
        }

        this.cancelButton.SetActive(true);
        // Moves the listed objects off screen while choosing; Cancel puts them back at their saved
        // positions.
        for (int i = 0, imax = this.selectHideObjects.Length;i < imax;i++)
        {
            this.selectHideObjects[i].transform.localPosition += Vector3.down * PanelOffsetY;
        }

        this.selectWindow.openFlag = false;
    }

    //ファイルパス
    private string AbsoluteFilePath
    {
        get
        {
            return this.AbsoluteFolderPath + "/" + this.fileName;
        }
    }

    //初期化
    private void Start()
    {
        // PlayerPrefs returns 0 when the key is missing, so this branch runs only on the first
        // launch.
        if (PlayerPrefs.GetInt(AlbumManager.initialKey, 0) == 0)
        {
            PlayerPrefs.SetInt(AlbumManager.initialKey, 1);
            PlayerPrefs.Save();

            UINotice.SetNotice(UINoticeType.Album, 1);
        }

        this.selectHideObjectPosition = new Vector3[this.selectHideObjects.Length];
        for (int i = 0, imax = this.selectHideObjects.Length;i < imax;i++)
        {
            this.selectHideObjectPosition[i] = this.selectHideObjects[i].transform.localPosition;
        }

        // Relative folder under the pictures folder; AbsoluteFolderPath prefixes it with the
        // external storage directory.
        this.folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures) + "/" + folderName;
        this.textureHeight = this.targetTexture.height;
    }

    //階ごとにスクリーンショットを保存する
    public void SelectCaptureFloor(int floorId)
    {
        if (this.targetTexture == null)
        {
            return;
        }

        System.DateTime dt = System.DateTime.Now;
        var p = dt.ToString("yyyy-MM-dd-HH-mm-ss");
        // The name has one-second resolution, so two captures within the same second produce the
        // same name and the older file is deleted below.
        this.fileName = string.Empty + p + extension;
        this.CreateFolder();
        try
        {
            // Failures while deleting are ignored, and writing the new file then overwrites the
            // old one.
            if (System.IO.File.Exists(this.AbsoluteFilePath))
            {
                System.IO.File.Delete(this.AbsoluteFilePath);
            }
        }
        catch (Exception)
        {
        }

        this.Cancel();
        // Switches to capture mode; CaptureWait must later call SetObjectInfo(false), or the UI
        // panel stays shifted.
        this.SetObjectInfo(true);

        //画像
        int favoriteAnimalId = SaveData.instance.data.favoriteAnimalId;
        // A missing favorite (0 or below) falls back to animal 1, so the sprite name is never
        // "chara_0_1".
        if (favoriteAnimalId <= 0)
        {
            favoriteAnimalId = 1;
        }

        this.catSprite.spriteName = "chara_" + favoriteAnimalId + "_1";

        //日付
        if (LocalizationCustom.GetLanguage(LocalizationCustom.LocalizeType.Normal) == "Japanese")
        {
            // Japanese uses year/month/day order; every other language gets month
            // abbreviation/day/year.
            this.dayLabel.text = System.DateTime.Now.ToString("yyy/M/d");
        }
        else
        {
            this.dayLabel.text = System.DateTime.Now.ToString("MMM/d/yyy");
        }

        //カード
        //名前
        string userName = SaveData.instance.data.userName;
        if (string.IsNullOrEmpty(userName))
        {
            // Empty or null names show a placeholder in the current language.
            userName = LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal) ? "ななし" : "No Name";
        }
        this.nameLabel.text = userName;

        //フレーム
        int currentFrame = UnityEngine.Random.Range(0, 2);
        // Random.Range with int arguments excludes the maximum, so the frame number is 1 or 2, and
        // all frame sprites share it.
        currentFrame++;

        for (int i = 0, imax = this.frameSprites.Length;i < imax;i++)
        {
            this.frameSprites[i].spriteName = "frame_album_" + currentFrame;
        }

        //表示
        this.albumFloor.Initialize(floorId);

        // The coroutine lets the frame set up above render before it reads the pixels.
        this.StartCoroutine(this.Capture());
    }

    //設定変更
    private void SetObjectInfo(bool capture)
    {
        // true turns the regular cameras off and the capture camera on; false does the reverse.
        for (int i = 0, imax = this.offCamera.Length;i < imax;i++)
        {
            this.offCamera[i].enabled = !capture;
        }

        this.onCamera.enabled = capture;

        this.offObject.SetActive(!capture);

        //uiPanelを上に
        if (this.uiPanel != null)
        {
            // Capture moves the panel down and restore moves it up by the same amount, so the
            // calls must alternate.
            this.uiPanel.transform.localPosition += !capture ? Vector3.up * PanelOffsetY : Vector3.down * PanelOffsetY;
        }
        this.albumPanel.SetActive(capture);

        //フレームを見えるように
        this.frameObject.SetActive(capture);
    }

    //キャプチャ
    private System.Collections.IEnumerator Capture()
    {
        // ReadPixels must run after rendering ends, or it would read an incomplete frame.
        yield return new WaitForEndOfFrame();

        //ファイルとして保存する
        float width = 3.0f;
        // Target crop ratio of 3:5; inner.z and outer.z hold the short side divided by the long
        // side for the target and the screen.
        float height = 5.0f;
        Vector3 inner = Vector3.zero;
        if (width > height)
        {
            inner.Set(width, height, height / width);
        }
        else
        {
            inner.Set(width, height, width / height);
        }
        Vector3 outer = Vector3.zero;
        if (Screen.width > Screen.height)
        {
            outer.Set(Screen.width, Screen.height, (float)Screen.height / Screen.width);
        }
        else
        {
            outer.Set(Screen.width, Screen.height, (float)Screen.width / Screen.height);
        }
        Vector2 changeAspect = Vector2.zero;
        // Example on a 1080x1920 screen: inner.z is 0.6 and outer.z is 0.5625, so the portrait
        // branch gives y = 1080/3*5/1920 = 0.9375 with x = 1.
        if (inner.z > outer.z)
        {
            if (outer.x > outer.y)
            {
                changeAspect.Set(outer.y / inner.y * inner.x / outer.x, 1.0f);
            }
            else
            {
                changeAspect.Set(1.0f, outer.x / inner.x * inner.y / outer.y);
            }
        }
        else if (inner.x > inner.y)
        {
            changeAspect.Set(1.0f, outer.x / inner.x * inner.y / outer.y);
        }
        else if (inner.x < inner.y)
        {
            changeAspect.Set(outer.y / inner.y * inner.x / outer.x, 1.0f);
        }
        // Following that example, the texture is 1080 by 1920*0.9375*0.6 = 1080 pixels, a square.
        Texture2D tex = new Texture2D((int)(Screen.width * changeAspect.x), (int)(Screen.height * (changeAspect.y * 0.6f)));
        // The rectangle is centred: in the example the y offset is (1-0.5625)*0.5*1920 = 420 and
        // the x offset is 0.
        tex.ReadPixels(new Rect((1.0f - changeAspect.x) * 0.5f * Screen.width, (1.0f - changeAspect.y * 0.6f) * 0.5f * Screen.height, Screen.width * changeAspect.x, Screen.height * (changeAspect.y * 0.6f)), 0, 0);
        tex.Apply();

        //保存(バイナリ配列のものを取得)
        byte[] bytes = tex.EncodeToPNG();

        //バイナリ配列から書き込む
        Destroy(tex);

        // The PNG bytes are kept in memory and the texture is destroyed before the write, so the
        // GPU copy does not outlive the encode.
        System.IO.File.WriteAllBytes(this.AbsoluteFilePath, bytes);
        Debug.Log("path:" + this.AbsoluteFilePath);

        // CaptureWait waits on the file's existence before restoring the scene.
        this.StartCoroutine(this.CaptureWait());
    }

    //フォルダ作成
    private void CreateFolder()
    {
        // Folders are created only on Android; other platforms get nothing here, and creation
        // errors are swallowed.
        switch (UnityEngine.Application.platform)
        {
            case RuntimePlatform.Android:
                {
                    if (!System.IO.Directory.Exists(this.AbsoluteFolderPath))
                    {
                        try
                        {
                            System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(this.AbsoluteFolderPath);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                break;
        }
    }

    //キャプチャ確認
    private System.Collections.IEnumerator CaptureWait()
    {
        // Polls once per frame until the file is visible on disk.
        while (!System.IO.File.Exists(this.AbsoluteFilePath))
        {
            yield return null;
        }

        // Returns to normal mode and removes the floor built for the capture.
        this.SetObjectInfo(false);
        this.albumFloor.Destroy();

        if (ExtensionManager.Instance != null)
        {
            ExtensionManager.Instance.SetFloorArrow(false);
        }

        // Lets three frames render with the normal scene before the result window opens.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        this.CaptureEnd();
    }

    //キャプチャが終了した
    private void CaptureEnd()
    {
        //画像をギャラリーやPhotosに保存する。
        this.ScanMedia(this.folderPath + "/" + this.fileName);

        //ファイルから画像を読む
        byte[] re = System.IO.File.ReadAllBytes(this.AbsoluteFilePath);

        //バイナリ配列から書き込む
        Texture2D tex = new Texture2D(0, 0, TextureFormat.RGB24, false);
        // The texture starts at 0x0; LoadImage resizes it to the PNG's size.
        tex.Apply(true, true);
        tex.LoadImage(re);
        re = null;

        //tex以外を解放
        this.TextureRelease();

        //テクスチャにする
        this.targetTexture.mainTexture = tex;
        // MakePixelPerfect sets the widget to the image's pixel size; the branch then scales it so
        // the longer side equals textureHeight.
        this.targetTexture.MakePixelPerfect();
        if (this.targetTexture.width > this.targetTexture.height)
        {
            // For example, a 1200x800 image with textureHeight 600 becomes 600x400.
            float height = this.textureHeight * this.targetTexture.height / this.targetTexture.width;
            this.targetTexture.SetDimensions((int)this.textureHeight, (int)height);
        }
        else
        {
            float width = this.textureHeight * this.targetTexture.width / this.targetTexture.height;
            this.targetTexture.SetDimensions((int)width, (int)this.textureHeight);
        }

        //シェア
        this.SetShareInfo();

        //表示
        this.resultWindow.openFlag = true;

        //集計
        this.SendAction(ActionCategory2.ScreenShot);
    }

    //使用していたテクスチャを削除
    private void TextureRelease()
    {
        // Destroys the texture shown before, so replacing it does not leave the old one allocated.
        if (this.targetTexture.mainTexture != null)
        {
            Destroy(this.targetTexture.mainTexture);
        }
    }
    /*******************************************************************キャプチャ end*/

    /*******************************************************************アルバム start*/
    private int pageItemNum
    {
        get
        {
            // Two photos per album page.
            return 2;
        }
    }

    //アルバム画面を開く
    public void OpenAlbum()
    {
        //作成してなかったら作成
        this.CreateFolder();

        //現在のフォルダに存在するパスを取得
        string[] paths = System.IO.Directory.GetFiles(this.AbsoluteFolderPath, "*", System.IO.SearchOption.TopDirectoryOnly);
        // Only top-level files are kept, and only those whose path contains ".png" somewhere.
        this.pathList.Clear();
        for (int i = 0, imax = paths.Length;i < imax;i++)
        {
            if (string.IsNullOrEmpty(paths[i]))
            {
                continue;
            }

            if (!paths[i].Contains(extension))
            {
                continue;
            }

            this.pathList.Add(paths[i]);
        }

        // The album always reopens on the first page.
        this.currentPage = 0;
        this.SetAlbumItem();

        this.albumWindow.openFlag = true;
    }

    //アルバムアイテムの情報を取得
    private void SetAlbumItem()
    {
        int count = 0;
        for (int i = 0, imax = this.pathList.Count;i < imax;i++)
        {
            // Page p shows list indices p*2 and p*2+1; with 5 files, page 1 shows indices 2 and 3.
            if (i >= this.currentPage * this.pageItemNum && i < (this.currentPage + 1) * this.pageItemNum)
            {
                this.albumItem[count].Initialize(this.pathList[i]);
                this.albumItem[count].gameObject.SetActive(true);
                count++;
            }

            // Stops once every album slot is filled, even when more paths remain on the page.
            if (count >= this.albumItem.Length)
            {
                break;
            }
        }

        // Slots with no photo on this page are hidden.
        for (int i = count, imax = this.albumItem.Length;i < imax;i++)
        {
            this.albumItem[i].gameObject.SetActive(false);
        }

        this.prevButton.SetActive(this.currentPage > 0);
        // (Count-1)/2 is the last zero-based page; for 5 files it is 2, and for 0 files integer
        // division gives 0, so next is hidden.
        this.nextButton.SetActive(this.currentPage < (this.pathList.Count - 1) / this.pageItemNum);
        if (this.pathList.Count > 0)
        {
            // (Count+1)/2 rounds the page count up for two per page; 5 files show "2/3" on page 1.
            this.pageLabel.text = (this.currentPage + 1) + "/" + ((this.pathList.Count + 1) / this.pageItemNum);
        }
        else
        {
            this.pageLabel.text = "0/0";
        }
    }

    //アルバムページ左にめくる
    public void ClickPrev()
    {
        // No bounds check here; the page stays in range only because SetAlbumItem hides prev on
        // the first page.
        this.currentPage--;
        this.SetAlbumItem();
    }

    //アルバムページ右にめくる
    public void ClickNext()
    {
        // Likewise relies on next being hidden on the last page.
        this.currentPage++;
        this.SetAlbumItem();
    }

    //アルバムのアイテムをクリック
    public void ClickItem(Texture texture)
    {
        // Album photos reuse the same fit-to-textureHeight sizing as a fresh capture.
        this.targetTexture.mainTexture = texture;
        this.targetTexture.MakePixelPerfect();
        if (this.targetTexture.width > this.targetTexture.height)
        {
            float height = this.textureHeight * this.targetTexture.height / this.targetTexture.width;
            this.targetTexture.SetDimensions((int)this.textureHeight, (int)height);
        }
        else
        {
            float width = this.textureHeight * this.targetTexture.width / this.targetTexture.height;
            this.targetTexture.SetDimensions((int)width, (int)this.textureHeight);
        }

        //シェア情報を非表示
        this.shareObject.SetActive(false);

        this.resultWindow.openFlag = true;
    }
    /*******************************************************************アルバム end*/

    /*******************************************************************シェア start*/
    //シェア情報（Line1）
    private string Line1
    {
        get
        {
            // Share text lines come from localization keys 273 to 275; only the first two are
            // used.
            return LocalizationCustom.Get("273");
        }
    }

    //シェア情報（Line2）
    private string Line2
    {
        get
        {
            return LocalizationCustom.Get("274");
        }
    }

    //シェア情報（Line3）（現バージョンでは表示しない）
    private string Line3
    {
        get
        {
            return LocalizationCustom.Get("275");
        }
    }

    //シェアを終了したときの情報を設定
    public static bool IsReward
    {
        get
        {
            // A missing key reads as 0, so the reward is not pending by default.
            return PlayerPrefs.GetInt(AlbumManager.rewardKey, 0) == 1;
        }
        set
        {
            // Saved immediately so the reward state survives a crash right after sharing.
            PlayerPrefs.SetInt(AlbumManager.rewardKey, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    //ダイヤ付与数
    private int rewardNum
    {
        get
        {
            // Diamonds granted for the rewarded share.
            return 1;
        }
    }

    //シェアを設定する
    private void SetShareInfo()
    {
        this.shareObject.SetActive(true);

        // The share carries no URL, only the image file path and the text.
        this.screenShotShareButton.url = string.Empty;
        this.screenShotShareButton.textureUrl = this.AbsoluteFilePath;
        // The on-screen label uses single line breaks, while the shared text below uses blank
        // lines between blocks.
        this.shareWindowLabel.text = this.Line1 + "\n" + this.Line2;

        this.screenShotShareButton.text = this.Line1 + "\n\n" + this.Line2;

        // The second store block is appended only when its link constant is not empty.
        this.screenShotShareButton.text += "\n\n" + "Android" + "\n" + AlbumManager.AndroidURL + (!string.IsNullOrEmpty(AlbumManager.iOSURL) ? "\n\n" + "iOS" + "\n" + AlbumManager.iOSURL : string.Empty);
        this.screenShotShareButton.text += "\n\n" + AlbumManager.Tag;
    }

    //シェアを終了したときの
    public void FinishShare()
    {
        // Reads the flag before granting, so the window shows reward content exactly when diamonds
        // are given.
        this.finishShareWindowReward.SetActive(AlbumManager.IsReward);
        this.finishShareWindowCamera.SetActive(!AlbumManager.IsReward);

        if (AlbumManager.IsReward)
        {
            // Grants the diamonds once, then clears the flag so later shares give nothing.
            SaveData.instance.data.diamondPoint += this.rewardNum;
            AlbumManager.IsReward = false;
        }

        this.finishShareWindow.openFlag = true;

        // Refreshes the reward markers, which are now hidden because the flag is cleared.
        this.SetRewardObject();

        this.SendAction(ActionCategory2.Share);

        // Rebuilds the share text for the capture that is still showing.
        this.SetShareInfo();
    }

    //シェア情報の報酬オブジェクトを有効化
    private void SetRewardObject()
    {
        // Each marker's visibility follows the stored reward flag.
        for (int i = 0, imax = this.shareRewardObjects.Length;i < imax;i++)
        {
            this.shareRewardObjects[i].SetActive(AlbumManager.IsReward);
        }
    }

    /// <summary>
    /// Sends a user action record with the player's level, diamonds, coins and stars; called after
    /// each capture and each share.
    /// </summary>
    private void SendAction(ActionCategory2 actionCategory)
    {
        JsonOperation ope = JsonManager.Create(URL.InsertUserAction_2, new string[]
        {
            "device_id", Global.deviceId,
            "user_state01", SaveData.instance.GetCurrentLevelNum().ToString(),
            "user_state02", SaveData.instance.data.diamondPoint.ToString(),
            "user_state03", SaveData.instance.data.coinNum.ToString(),
            "user_state04", WorldManager.getStageStarsNum().ToString(),
            "action_category", ((int)actionCategory).ToString(),
            "app_ver", "3",
        });

        ope.Start();
    }
    /*******************************************************************シェア end*/

    /*******************************************************************共通 start*/
    //フォルダのパス
    private string AbsoluteFolderPath
    {
        get
        {
            // Combines the external storage directory with folderPath; AbsoluteFilePath builds on
            // this.
            return Cross.Android.UserData.ExternalStorageDirectory + this.folderPath;
        }
    }

    //キャプチャが撮影されたときにアルバムに保存する
    private void ScanMedia(string fileName)
    {
        // Calls Android through JNI; each using block releases its Java reference when the block
        // ends.
        using (AndroidJavaClass player  = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext")) {
                    using (AndroidJavaClass scanner = new AndroidJavaClass("android.media.MediaScannerConnection")) {
                        using (AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment")) {
                            using (AndroidJavaObject externalStorageDirectory = environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
                            {
                                // ScanMedia receives folderPath plus fileName and adds the
                                // external storage directory itself, matching AbsoluteFolderPath's
                                // prefix.
                                string point = externalStorageDirectory.Call<string>("toString");

                                string path = point + fileName;
                                Debug.Log("search path : " + path);
                                // Asks the media scanner to index the PNG so it appears in the
                                // gallery; the completion callback is null, so nothing waits for
                                // the scan.
                                scanner.CallStatic("scanFile", context, new string[] { path }, new string[] { "image/png" }, null);
                            }
                        }
                    }
                }
            }
        }
    }
    /*******************************************************************共通 end*/
}
/*******************************************************************本体 end*/
