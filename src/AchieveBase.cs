/*
 * Drives one achievement frame in the list. Each frame, Update refreshes the frame's contents
 * through AchieveManager and, for play-time achievements, rewrites the progress label in whole
 * hours. GetItem grants the reward once and shows it in the manager's reward window. It then saves
 * the next achievement id for this type and passes the frame back to the manager.
 */
using UnityEngine;

//----------------------------------
//		アチーブメントフレーム本体
//----------------------------------
public class AchieveBase : MonoBehaviour {
    //-------変数--------
    public AchieveManager.Achieve achieve  = null;                                  //アチーブメントクラス
    public AchieveManager         achieveManager;                                   //AchieveManagerを参照

    public UISprite   frameSprite;                                                  //枠SP
    public UISprite   itemSprite;                                                   //アイテムSP
    public UILabel    itemLabel;                                                    //アイテム名
    public UILabel    clearLabel;                                                   //達成済みラベル
    public UILabel    conditionLabel;                                               //達成条件ラベル
    public UILabel    conditionNumLabel;                                            //達成条件に必要な数ラベル
    public UILabel    getButtonLabel;                                               //受取ボタンラベル
    public GameObject getButton;                                                    //受取ボタン

    public bool lockFlag  = false;                                                  //鍵のフラグ
    public bool clearFlag = false;                                                  //達成フラグ
    public bool getFlag   = false;                                                  //報酬受取可能フラグ
    public bool getItem   = false;                                                  //報酬受取済みフラグ


    //----------------
    //		報酬
    //----------------
    void GetItem()
    {
        // getItem is set before the grant, so any repeated call returns here and the reward is
        // never paid twice.
        if(getItem)return;

        getItem = true;
        BuyDiamondWindow.GetItem(achieve.itemCategory,achieve.itemId,achieve.itemNum,0,true);        //報酬受け取りとセーブ

        BuyDiamondWindow.SetSpriteName(achieveManager.getItemSprite,achieve.itemCategory,achieve.itemId,false);
        achieveManager.getItemNum.text = "x" + achieve.itemNum;
        achieveManager.getItemWindow.openFlag = true;

        //報酬受け取り表示
        clearLabel.gameObject.SetActive(true);
        getButton.SetActive(false);

        //--アチーブメントレベルアップ--
        AchieveManager.SetAchieveSaveId(achieve.achieveType,achieve.id+1);

        // The frame goes back to the manager only after the saved id has moved on to achieve.id+1.
        achieveManager.InsertAchieveFrameList(this);
    }


    //----------------
    //		フレーム更新
    //----------------
    void Update () {
        // Frames with no achievement assigned skip all work, which keeps the achieve reads below
        // from hitting null.
        if(achieve == null)return;
        // The play-time text below is written after this call, so it replaces anything this call
        // puts in conditionNumLabel.
        achieveManager.SetAchieveFrameContents(this,achieve);

        //プレイ時間だけ
        if(achieve.achieveType == AchieveManager.AchieveType.PlayTime) {
            //達成済み
            if(clearFlag) {
                // Once cleared, only the target count with its localized suffix is shown, not the
                // progress.
                conditionNumLabel.text = achieve.conditionNum+LocalizationCustom.Get("254",LocalizationCustom.LocalizeType.Normal);
            }
            //未達成
            else {
                var oPlayTimeSpan = new System.TimeSpan(0, 0, 0, 0, 0);
                oPlayTimeSpan  = System.TimeSpan.FromSeconds((int)SaveData.instance.data.playTime);
                // Whole hours include full days, e.g. 93,784 seconds is 1 day 2 hours, so Hours 2
                // plus 24 gives 26; minutes are dropped.
                float time = oPlayTimeSpan.Hours; ;
                if(oPlayTimeSpan.Days > 0)time += oPlayTimeSpan.Days * 24;
                conditionNumLabel.text = time+"/"+ achieve.conditionNum+LocalizationCustom.Get("254",LocalizationCustom.LocalizeType.Normal);
            }
        }

    }
}
