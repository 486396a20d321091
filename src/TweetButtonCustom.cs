/*
 * Tweet button that refreshes its localized label every frame. If no Twitter app is installed, it
 * shows an error window. For non-Japanese players it swaps in English text. After a "-1" result,
 * it reports the tweet to the server and may grant a reward.
 */
using UnityEngine;
using Cross;
using Cross.Android;

public class TweetButtonCustom : TweetButton {
    [SerializeField]
    int limit;
    [SerializeField]
    int type;
    [SerializeField]
    string textEn = "Enjoy Forest City!!\nhttp://promo.example/UK/S/sawta\n\n#hamsterrestaurant_game";
    public UILabel buttonLabel;
    public MessageWindow errorWindow;
    public UILabel errorLabel;


    void Update() {
        if (!Application.isPlaying) return;

        // 言語
        buttonLabel.text = LocalizationCustom.Get("460", LocalizationCustom.LocalizeType.Normal);
    }

    void OnClick() {
        if (!Application.isPlaying) return;


        if (!TwitterManager.IsExistApplication) {
            errorLabel.text = LocalizationCustom.Get("461", LocalizationCustom.LocalizeType.Normal);
            errorWindow.openFlag = true;
            return;
        }

        // 最後のテキスト
        if (!LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal)) {
            // Replaces the base class text before base.OnClick uses it.
            text = textEn;
        }

        base.OnClick();
    }

    void TweetResult(string result) {
        // Only a "-1" result reports to the server. Any other result is ignored.
        if (result == "-1") {
            Cross.TwitterService.Tweet(Global.deviceId, type, TweetSuccess, null, null);
        }
    }

    void TweetSuccess(JsonOperation jo) {
        if (jo == null) {
            return;
        }

        var data = jo.GetJson<UtilityJsonObject>();
        if (data == null) {
            return;
        }

        // Rewards only when the returned count is between 1 and limit. For example, with limit 3,
        // counts 1 to 3 reward, while 0 or 4 do not.
        if (data.count <= limit && data.count >= 1) {
            PresentIncentive();
        }
    }

    void PresentIncentive() {
        // Only type 0 has a reward: one chancePoint, saved at once.
        switch (type) {
            case 0:
                SaveData.instance.data.chancePoint++;
                SaveData.instance.Save();
                break;
        }
    }

}
