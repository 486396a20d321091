/*
 * Shows one shared unlock window with an icon, a name and a text when the player earns something.
 * CheckUnlockItem maps the current stage number in Normal or Difficult mode to an item. For that
 * item it raises a saved counter, makes the item the default, opens the window and saves.
 * CheckUnlockCat looks up the stage's cat in Normal mode and calls UnlockCat when the user item
 * table returns a row for it. UnlockCat and UnlockAchieve set the sprite themselves and then go
 * through OpenUnlockWindow, which fills the labels and reopens the window.
 */
using UnityEngine;

public class UnlockManager : MonoBehaviour {

    //画像の表示が小さい時にできるだけ綺麗に表示するために使う
    private Vector3 vecTemp;

    //アンロックウィンドウ
    public MessageWindow unlockWindow;
    
    //アンロック画像名またはcat_idを代入する 猫の場合はcat数値を代入してください。 画像はatlas_others
    public UISprite unlockItemSprite;
    //ウィンドウ内のテキスト
    public UILabel unlockItemName;
    //テキスト
    public UILabel unlockPowerText;

    public GameObject okButton;
    public GameObject strokeButton;

	void Awake () {
	
	}

	void Start () {
	
	}

    //画像名をスプライトに入れる時は自分でキャッシュ画像を元に張り付けて
    //Power1個分表示する テキストを入れてください。
    public void OpenUnlockWindow(string unlockItemSpriteName, string unlockItemItemName, string unlockPowerText, int maxLine)
    {
        // An empty name leaves the sprite untouched. This lets UnlockCat set the cat sprite
        // through its own atlas first and then pass string.Empty here.
        if (unlockItemSpriteName != string.Empty)
        {
            unlockItemSprite.spriteName = unlockItemSpriteName;
        }
        unlockItemName.text = unlockItemItemName;
        this.unlockPowerText.text = unlockPowerText;

        this.unlockPowerText.maxLineCount = maxLine;
        // The text width is reset to 395 on every call, so a caller cannot keep a different width.
        this.unlockPowerText.width = 395;

        // When the window is already flagged open, its object is switched off before Open is
        // called, so a second unlock while one is showing calls Open on an inactive object.
        if (unlockWindow.openFlag == true)
        {
            unlockWindow.gameObject.SetActive(false);
        }
        unlockWindow.Open();
	}

    //画像の表示が小さい時にできるだけ綺麗に表示する
    private void ChangeUnlockItemSpriteAtlas(int catNo)
    {
        BuyDiamondWindow.SetSpriteName(unlockItemSprite, BuyDiamondWindow.Category.Cat, catNo);
        // Only z changes, to -500 in local space. The position is copied out, changed and written
        // back because localPosition is a struct property.
        vecTemp = unlockItemSprite.transform.localPosition;
        vecTemp.z = -500;
        unlockItemSprite.transform.localPosition = vecTemp;
    }

	void Update () {
	
	}

    public void CheckUnlockItem()
    {
        // Modes other than Normal and Difficult return before the stage number is even read.
        if (WorldManager.worldMode != WorldManager.Mode.Normal && WorldManager.worldMode != WorldManager.Mode.Difficult)
        {
            return;
        }

        int stageNum = WorldManager.GetStageNumber();

        string unlockSpriteName = string.Empty;
        string unlockString = string.Empty;
		string unlockItemNameString = string.Empty;
        
        // The default is one text line. The item cases raise it to 2 for non-Japanese text, while
        // the stage 2 cat notice keeps 1.
        int lineNum = 1;

        // Stages not listed award nothing. Each item case keeps the same order: count the item up
        // in save data, make it the stage-select default, open the window, then save.
        switch (stageNum)
        {
            case 17:
                {
					unlockString = LocalizationCustom.Get("438");
                    unlockSpriteName = "block_19_1";

					unlockItemNameString = LocalizationCustom.Get("439");
					if(LocalizationCustom.Japanese() == false)
					{
						lineNum = 2;
					}
                    SaveData.instance.data.rainbowPoint++;
                    StageSelectManager.ItemDefaultUseNo = BlockManager.Type.SameColorRelease;
                    // The first localized string fills the name label and the second fills the
                    // power text.
                    OpenUnlockWindow(unlockSpriteName, unlockString, unlockItemNameString, lineNum);
                    SaveData.instance.Save();
                }
                break;
            case 7:
                {
					unlockString = LocalizationCustom.Get("440");
                    unlockSpriteName = "block_16_1";

					unlockItemNameString = LocalizationCustom.Get("441");
					if(LocalizationCustom.Japanese() == false)
					{
						lineNum = 2;
					}
                    SaveData.instance.data.bombPoint++;
                    StageSelectManager.ItemDefaultUseNo = BlockManager.Type.Bomb;
                    OpenUnlockWindow(unlockSpriteName, unlockString, unlockItemNameString,lineNum);
                    SaveData.instance.Save();
                }
                break;
            //クロスブロックを排除する
            case 12:
                {
					unlockString = LocalizationCustom.Get("442");
                    unlockSpriteName = "block_14_1";

					unlockItemNameString = LocalizationCustom.Get("443");
					if(LocalizationCustom.Japanese() == false)
					{
						lineNum = 2;
					}
                    SaveData.instance.data.crossPoint++;
                    StageSelectManager.ItemDefaultUseNo = BlockManager.Type.CrossRelease;
                    OpenUnlockWindow(unlockSpriteName, unlockString, unlockItemNameString,lineNum);
                    SaveData.instance.Save();
                }
                break;
            //手数を追加する
            case 99999999:
                {
					unlockString = LocalizationCustom.Get("444");
                    unlockSpriteName = "move_plus";

					unlockItemNameString = LocalizationCustom.Get("445");
					if(LocalizationCustom.Japanese() == false)
					{
						lineNum = 2;
					}
                    SaveData.instance.data.movePlus++;
                    StageSelectManager.ItemDefaultUseNo = BlockManager.Type.AddTime;
                    OpenUnlockWindow(unlockSpriteName, unlockString, unlockItemNameString, lineNum);
                    SaveData.instance.Save();
                }
                break;
            // This case changes no saved counter and no default item; it only shows the window and
            // saves.
            case 999998:
                {
					unlockString = LocalizationCustom.Get("446");
                    unlockSpriteName = "stage_icon_2";

					unlockItemNameString = LocalizationCustom.Get("447");
					if(LocalizationCustom.Japanese() == false)
					{
						lineNum = 2;
					}
                    OpenUnlockWindow(unlockSpriteName, unlockString, unlockItemNameString, lineNum);
                    SaveData.instance.Save();
                }
                break;
            case 2:
                {
                    // Stage 2 shows the cat notice only in Normal mode, when the main manager's
                    // cat flag is set and the cage has not been started yet.
                    if (MainManager.instance.catFlag == true && SaveData.instance.data.cageStartFlag==false && WorldManager.worldMode==WorldManager.Mode.Normal)
                    {
						unlockString = LocalizationCustom.Get("448");
                        unlockSpriteName = "cat_face";

						unlockItemNameString = LocalizationCustom.Get("449");
                        
                        OpenUnlockWindow(unlockSpriteName, unlockString, unlockItemNameString, lineNum);
                        SaveData.instance.Save();
                    }
                }
                break;
        }
    }

    public void CheckUnlockCat()
    {
        if (WorldManager.worldMode != WorldManager.Mode.Normal)
        {
            return;
        }

        int stageNum = WorldManager.GetStageNumber();

        Mst_Cat cat = null;
        // cat starts as null and is used only if InitMstCat assigns it through the ref argument
        // for this stage.
        StageModeManager.InitMstCat(ref cat, stageNum);

        if (cat != null)
        {
            // The cat is announced only when the cat category of the user item table returns a row
            // for its image_id.
            Tbl_User_Item tbl = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, cat.image_id, 0);
            
            if (tbl != null)
            {
                UnlockCat(cat.image_id);
            }
        }
    }

    public void UnlockCat(int catNo)
    {
        // UnlockCat is the only method here that turns the stroke button on.
        strokeButton.SetActive(true);
        string unlockText = string.Empty;
        string itemName = string.Empty;

		itemName = LocalizationCustom.Get("450");
		unlockText = LocalizationCustom.Get("451");
        
        ChangeUnlockItemSpriteAtlas(catNo);

        // Passes an empty sprite name so the cat sprite set just above is kept, and allows two
        // text lines.
        OpenUnlockWindow(string.Empty, itemName, unlockText, 2);
    }

    public void UnlockAchieve(BuyDiamondWindow.Category category, int itemId , int itemNum)
    {
        string unlockText = string.Empty;
        string itemName = string.Empty;

        // SetSpriteName sets the sprite and also returns its name, which OpenUnlockWindow assigns
        // again because it is not empty.
        string name = BuyDiamondWindow.SetSpriteName(unlockItemSprite, category, itemId);

		itemName = LocalizationCustom.Get("452");
		unlockText = LocalizationCustom.Get("453");
        OpenUnlockWindow(name, itemName, unlockText, 1);
    }
    private void GoCage()
    {
        // Static fields keep their values across the scene load, so the flag is readable once Cage
        // has loaded.
        CatSelectWindow.CatSelectOpenFlag = true;
        SceneManager2.instance.Load("Cage");
    }
}
