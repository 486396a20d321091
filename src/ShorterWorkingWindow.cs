/*
 * Lets the player spend gems to finish a furniture's wait early. OpenWindow stores the furniture,
 * and from then on Update asks it for the current gem cost every frame, shows that cost, and
 * closes everything once it reaches zero. ClickOk charges the last cost shown, records a history
 * entry describing what was shortened, and tells the furniture to finish. AllClose clears the
 * stored furniture, which is what stops Update from polling.
 */
using UnityEngine;

public class ShorterWorkingWindow : MonoBehaviour
{
    /// <summary>
    /// Kind of wait being shortened, sent as an int in the history entry.
    /// </summary>
    public enum Place
    {
        RestTime,
        CoolTime,
        Eat
    }

    [SerializeField]
    private MessageWindow messageWindow;
    [SerializeField]
    private MessageWindow confirmsionWindow;
    [SerializeField]
    private BuyDiamondWindow buyDiamondWindow;
    [SerializeField]
    private UILabel payNum;
    [SerializeField]
    private GameObject[] tutorialObjects;
    private FurnitureManager furnitureManager;
    /// <summary>
    /// Cost refreshed every frame by Update and charged by ClickOk.
    /// </summary>
    private int payValue;
    private System.Action action;

    public void OpenWindow(FurnitureManager furnitureManager)
    {
        this.furnitureManager = furnitureManager;
        messageWindow.openFlag = true;

        //お店のダイヤコストをチュートリアルか
        //offだったら非表示
        for (int i = 0, max = tutorialObjects.Length; i < max; i++)
        {
            tutorialObjects[i].SetActive(CityTutorial.Tutorial);
        }
    }

    void Update()
    {
        if (furnitureManager == null)
        {
            return;
        }

        //短縮に掛かるダイヤを表示
        payValue = furnitureManager.GetShorteningValue();

        // A cost of zero or less means the wait has already ended, so the windows close and
        // polling stops.
        if (payValue <= 0)
        {
            AllClose();
        }
        else
        {
            payNum.text = payValue.ToString();
        }
    }

    public void ClickOk()
    {
        //ダイヤが足りていたら調理時間を短くする
        if (furnitureManager != null && buyDiamondWindow.CheckCurrency(true, BuyDiamondButton.CurrencyType.Diamond, payValue))
        {
            // The balance is reduced before SendHistory, so the history records the gems remaining
            // after payment.
            SaveData.instance.data.diamondPoint -= payValue;

            // Defaults to RestTime, and only the branches below change it.
            Place place = Place.RestTime;
            int itemId = 0;
            int maxTime = 0;
            int restTime = 0;
            if (furnitureManager != null)
            {
                // A restaurant order takes priority: its item count, total time and remaining time
                // are sent with Place.Eat.
                if (furnitureManager.restaurantOrder != null)
                {
                    itemId = furnitureManager.restaurantOrder.restaurantItemList.Count;
                    maxTime = (int)furnitureManager.restaurantOrder.totalTime;
                    restTime = (int)furnitureManager.restaurantOrder.restTime;
                    place = Place.Eat;
                }
                else if (furnitureManager.buildingItem != null)
                {
                    // createNo is used when it is above zero, otherwise itemNo. For example,
                    // createNo 0 and itemNo 5 give 5.
                    itemId = furnitureManager.buildingItem.createNo <= 0 ? furnitureManager.buildingItem.itemNo : furnitureManager.buildingItem.createNo;
                    maxTime = (int)furnitureManager.buildingItem.maxTime;
                    restTime = (int)furnitureManager.buildingItem.restTime;

                    //料理のみクールタイム
                    if (furnitureManager.buildingItem.createNo == 0)
                    {
                        place = Place.CoolTime;
                    }
                }
            }

            SendHistory(place, (int)furnitureManager.buildingCategory, itemId, payValue, maxTime, restTime);

            // The furniture applies the shortening, and the save follows so the payment and the
            // result are stored together.
            furnitureManager.SuccessShortening();
            SaveData.instance.Save();
            AllClose();
            MainManager.instance.PlaySound(MainManager.SoundType.UseDiamond);

        }
    }

    public void AllClose()
    {
        messageWindow.openFlag = false;
        confirmsionWindow.openFlag = false;
        furnitureManager = null;
    }

    public void CloseWindow()
    {
        if (messageWindow != null)
        {
            messageWindow.openFlag = false;
        }
    }

    public bool CheckOpen()
    {
        if (messageWindow == null)
        {
            return false;
        }

        return messageWindow.openFlag;
    }

    /// <summary>
    /// A negative itemIdBuy, the default, is sent as 0.
    /// </summary>
    public static void SendHistory(Place place, int buildingCategory, int itemNo, int diamondNum, int maxTime, int restTime, int itemIdBuy = -1)
    {
        BuyDiamondWindow.SendUserItemsData(
            88, itemIdBuy < 0 ? 0 : itemIdBuy, (int)place,
            buildingCategory, restTime, maxTime, itemNo,
            diamondNum, SaveData.instance.data.diamondPoint);
    }
}
