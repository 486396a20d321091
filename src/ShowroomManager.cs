/*
 * Loads and displays other users' showrooms. VisitShowroom sends a request for showroom data. On
 * success, Success stores the parsed list in the static ShowroomJson, and GoShowroom then loads
 * the "Showroom" scene and sets ShowroomMode. In that scene, Start gives each cat a different
 * random type and records the current notice period in PlayerPrefs. SetUserInfo must pick a user
 * before Visit is called, and BackCage returns to the "Cage" scene.
 */
using System;
using Cross;
using Extensions;
using System.Collections.Generic;
using UnityEngine;

public class ShowroomManager : MonoBehaviour 
{
    const string ShowroomDatetimeKey = "ShowroomManager.ShowroomDatetimeKey";
    const string ShowroomDeviceId = "deviceId";

    [SerializeField]
    CreateShowroomFurniture createShowroomFurniture;

    [SerializeField]
    CatManager[] catManagers;

    /// <summary>
    /// Blocks overlapping requests. VisitShowroom sets it, and both the success and the failure
    /// callback clear it.
    /// </summary>
    public static bool ShowroomOperation = false;

    public static bool ShowroomMode = false;
    public static UserShowroomJson ShowroomJson = null;

    [Serializable]
    public class UserShowroomJson
    {
        public List<UserShowroomDto> userShowroom;
    }

    [Serializable]
    public class UserShowroomDto
    {
        public int id = 0;
        public int state = 0;    //0:未訪問, 1:訪問済み
        public int userId = 0;
        public string userName = null;
        public int selectedCount = 0;
        public int iconId = 0;
        public int floorId = 0;
        public string building = null;
        public string decoration = null;
        public string interior = null;
        public string maker = null;
        public string goods = null;

        public string GetUserName()
        {
            if (string.IsNullOrEmpty(userName))
            {
                // An empty or null name shows a localized placeholder instead.
                return LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Button) ? "ななし" : "No Name";
            }
            return userName;
        }

        public int GetUserIcon()
        {
            // A zero or negative iconId falls back to 1, so SetUserInfo builds "chara_1_1".
            return iconId > 0 ? iconId : 1;
        }
    }

    [SerializeField]
    MessageWindow infoWindow;

    [SerializeField]
    UISprite catIconSprite;

    [SerializeField]
    UILabel userNameLavel;

    [SerializeField]
    GameObject buttonObject;

    UserShowroomDto currentUserShowroomDto = null;

    #region NextGenerate

    static public DateTime OldShowroomDatetime
    {
        get
        {
            string s = PlayerPrefs.GetString(ShowroomDatetimeKey, string.Empty);
            DateTime d;
            if (!string.IsNullOrEmpty(s) && DateTime.TryParse(s, out d))
            {
                return d;
            }
            // A missing or unparsable stored value yields the default DateTime rather than an
            // error.
            return new DateTime();
        }
        set
        {
            // Written with ToString and read back with TryParse, both using the current culture.
            PlayerPrefs.SetString(ShowroomDatetimeKey, value.ToString());
            PlayerPrefs.Save();
        }
    }

    static public DateTime NowShowroomDatetime
    {
        get
        {
            DateTime now = DateTime.Now;
            // Integer division rounds the hour down to a multiple of the span. For example, with a
            // span of 6 and a time of 14:35, the hour becomes 14/6*6 = 12, giving 12:00:00 that
            // day.
            return new DateTime(now.Year, now.Month, now.Day, now.Hour / DiamondShop.ShowroomNoticeSpan * DiamondShop.ShowroomNoticeSpan, 0, 0);
        }
    }

    #endregion

	void Start () 
    {
        createShowroomFurniture.Initialize();

        List<int> catNo = new List<int>();
        for (int i = 0, max = catManagers.Length; i < max; i++)
        {
            //  猫の種類をランダムで決定
            int no = 0;
            while (true)
            {
                // Range with int bounds excludes 30, so the result is 1 to 30. Duplicates are
                // retried, so every cat gets a distinct number. This only ends when there are at
                // most 30 catManagers.
                no = UnityEngine.Random.Range(0, 30) + 1;
                if (catNo.IndexOf(no) < 0)
                {
                    catNo.Add(no);
                    break;
                }
            }
            catManagers[i].catNo = no;
            catManagers[i].identityNo = -1;
            catManagers[i].ChangeInfo(-1, -1, 0, 0);
            catManagers[i].SetCityLove(0);
            catManagers[i].scale = 1f;
            catManagers[i].gameObject.SetActive(true);
        }

        //  前回の通知日を更新
        OldShowroomDatetime = NowShowroomDatetime;
	}

    //  ショールームに訪問へ
    static public void VisitShowroom()
    {
        if (ShowroomOperation == true)
        {
            return;
        }
        ShowroomOperation = true;
        // The failure callback only clears the flag, so the player can try again.
        JsonOperation operation = JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.GetShowroomData, Success, (JsonOperation jo) => { ShowroomOperation = false; }, null, ShowroomDeviceId, Global.deviceId);
        operation.Start();
    }

    static void Success(JsonOperation jo)
    {
        ShowroomOperation = false;
        ShowroomJson = jo.GetJson<UserShowroomJson>();
        // If the response has no data, nothing is loaded and the player stays in the current
        // scene.
        if (ShowroomJson == null || ShowroomJson.userShowroom == null)
        {
            return;
        }
        GoShowroom();
    }

    static void GoShowroom()
    {
        SceneManager2.instance.Load("Showroom");
        ShowroomMode = true;
        BuyDiamondWindow.SendUserItemsData(97/*ショールームで配置した家具*/);
    }

    public void BackCage()
    {
        SceneManager2.instance.Load("Cage");
        ShowroomMode = false;
    }

    public void SetUserInfo(UserShowroomDto userShowroomDto)
    {
        // Null input is ignored, and the previously shown user stays selected.
        if (userShowroomDto == null)
        {
            return;
        }

        currentUserShowroomDto = userShowroomDto;

        catIconSprite.spriteName = "chara_" + currentUserShowroomDto.GetUserIcon().ToString() + "_1";
        userNameLavel.text = currentUserShowroomDto.GetUserName();
        // The visit button appears only for entries with a positive userId.
        buttonObject.SetActive(currentUserShowroomDto.userId > 0);
        infoWindow.openFlag = true;
    }

    public void Visit()
    {
        // Assumes SetUserInfo has already run. Otherwise currentUserShowroomDto is null and this
        // throws.
        PostManager.VisitFromUserId(currentUserShowroomDto.userId);
    }
}
