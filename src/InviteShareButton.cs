/*
 * Builds a localized invitation message when the button is clicked, passes it to
 * SocialConnector.Share, then sends a user-action record to the server. OnClick does nothing
 * unless saved data holds a registered ID, and the three Line properties look up localized text
 * each time they are read.
 */
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;

/// <summary>
/// 友達に教えるボタンを押すと呼ばれるクラス
/// </summary>
public class InviteShareButton : MonoBehaviour
{
    private const string AndroidURL = "http://share.example/app/invite";
    /// <summary>
    /// Because this is empty, the iOS block is left out of the message.
    /// </summary>
    private const string iOSURL = "";

    private const string tag = "#hamsterrestaurant_game";

    private string Line1
    {
        get { return LocalizationCustom.Get("273", LocalizationCustom.LocalizeType.Normal); }
    }

    private string Line2
    {
        get { return LocalizationCustom.Get("274", LocalizationCustom.LocalizeType.Normal); }
    }

    private string Line3
    {
        get { return LocalizationCustom.Get("275", LocalizationCustom.LocalizeType.Normal); }
    }

    void OnClick()
    {
        // Without a registered ID the message would carry no referral code, so nothing is shared
        // or reported.
        if (SaveData.instance == null ||
            SaveData.instance.data == null ||
            string.IsNullOrEmpty(SaveData.instance.data.resisteredId))
        {
            return;
        }

        string rId = SaveData.instance.data.resisteredId.ToString();
        string text = string.Empty;
        text = Line1 + "\n\n" + Line2;
        text += "\n\n" + Line3 + rId;
        text += "\n\nAndroid\n" + AndroidURL + (!string.IsNullOrEmpty(iOSURL) ? "\n\niOS\n" + iOSURL : string.Empty) + "\n\n" + tag;

        SocialConnector.Share(text, string.Empty);

        // Arguments alternate key and value; user_state01 to 03 carry diamonds, coins and
        // normal-mode stars.
        JsonOperation ope = JsonManager.Create(
            ObveZa.MonoBehaviour.WWW.Json.URL.InsertUserAction,
            "device_id",
            Global.deviceId,
            "user_state01",
            SaveData.instance.data.diamondPoint.ToString(),
            "user_state02",
            SaveData.instance.data.coinNum.ToString(),
            "user_state03",
            WorldManager.getStageStarsNum(WorldManager.Mode.Normal).ToString(),
            "action_category",
            "200",
            "app_ver",
            "3"
        );

        ope.Start();
    }
}
