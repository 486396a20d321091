/*
 * Lets the player pick a pet to send to a piece of furniture. Start publishes the instance and
 * hides the window root. Open shows the window for a given furniture, centres the camera on it and
 * fills a pooled list of pet buttons. Each pet that already has a matching cooking entry in the
 * run-order list is marked. Pressing a button stores the pet and opens the confirmation, and
 * StartCare closes both windows. The type-based MoveCamera and Open overloads find a kitchen by
 * building category.
 */
using System.Collections.Generic;
using UnityEngine;


//家具にいるキャラを選択して世話をしに行かせる

public class CareSelectWindow : MonoBehaviour
{
    public static CareSelectWindow Instance;
    [SerializeField]
    private GameObject activeFalseObject;
    [SerializeField]
    private MessageWindow animalSelectWindow;
    [SerializeField]
    private MessageWindow confirmationWindow;
    [SerializeField]
    private CareSelectButton careSelectButtonBase;
    [SerializeField]
    private UIGrid scrollGrid;
    [SerializeField]
    private UISprite buildingSprite;
    private FurnitureManager furnitureManager;
    public UIScrollView uIScrollView;
    [SerializeField]
    private Camera fieldCamera;
    List<CareSelectButton> careSelectButtonList = new List<CareSelectButton>();

    Tbl_User_Item selectCat;

    void Start()
    {
        // Instance is set here, so other scripts cannot reach it before this object's Start has
        // run.
        Instance = this;
        activeFalseObject.SetActive(false);
        careSelectButtonBase.gameObject.SetActive(false);
    }

    //調理場にカメラを動かす処理
    //チュートリアル用
    public void MoveCamera(int type)
    {
        FurnitureManager fm = null;
        List<FurnitureManager> kitchens = CreateFurniture.kitchenList;

        for (int i = 0, max = kitchens.Count; i < max; i++)
        {
            if (kitchens[i].mstBuilding.category == type)
            {
                // The first kitchen of the type is always taken, then replaced by any later one
                // with createNo 0. So the last idle kitchen wins, or the first kitchen of the type
                // if none is idle.
                if (kitchens[i].buildingItem.createNo == 0 ||
                    fm == null)
                {
                    fm = kitchens[i];
                }
            }
        }

        if (fm != null)
        {
            if (fieldCamera != null)
            {
                fieldCamera.transform.SetLocalPosition(fm.transform.localPosition);
            }
            FurnitureManager.touchEventDownFurniture = fm;
        }
    }


    //世話をしに行く駅庫で選択するウインドウを開く
    //調理場チュートリアル用
    public void Open(int type)
    {
        List<FurnitureManager> kitchens = CreateFurniture.kitchenList;

        for (int i = 0, max = kitchens.Count; i < max; i++)
        {
            // Opens the first kitchen of the type that has createNo 0 and no remaining restTime.
            // If none qualifies, nothing opens.
            if (kitchens[i].mstBuilding.category == type &&
                kitchens[i].buildingItem.createNo == 0 &&
                kitchens[i].buildingItem.restTime <= 0)
            {
                Open(kitchens[i]);
                return;
            }
        }
    }

    public void Open(FurnitureManager furnitureManager)
    {
        if (activeFalseObject != null)
        {
            activeFalseObject.SetActive(true);
        }
        this.furnitureManager = furnitureManager;
        SetInfo();
    }

    public void CloseFinish()
    {
        if (activeFalseObject != null)
        {
            activeFalseObject.SetActive(false);
        }
    }

    private void SetInfo()
    {
        //キャラ選択ウインドウを開きたい
        animalSelectWindow.openFlag = true;
        buildingSprite.spriteName = furnitureManager.GetSpriteName(false);

        ////チャレンジモードは家具画像が二つので変更
        buildingSprite.atlas = MainManager.instance.catAtlasList.GetBuildingAtlas(furnitureManager.mstBuilding.id);

        if (furnitureManager != null && fieldCamera != null)
        {
            fieldCamera.transform.SetLocalPosition(furnitureManager.transform.localPosition);
        }

        //キャラに料理をさせる時、猫ハウスの中にもいる場合はクリア条件にする

        List<Tbl_User_Item> cats = CageManager.GetCageCats(0);

        // Run-order entries are read through state02 to state06 below to flag pets.
        List<Tbl_User_Item> runOrderList = SaveData.instance.GetRunOrderList();

        for (int i = 0, max = cats.Count; i < max; i++)
        {
            if (careSelectButtonList.Count <= i)
            {
                CareSelectButton careSelectButton = Instantiate(careSelectButtonBase);
                careSelectButton.transform.SetParent(careSelectButtonBase.transform.parent, false);
                careSelectButton.transform.SetLocalScale(1f);
                careSelectButton.clickAction = SelectCat;
                careSelectButtonList.Add(careSelectButton);
            }

            bool catRunOrder = false;
            for (int ii = 0, iiMax = runOrderList.Count; ii < iiMax; ii++)
            {
                //料理作成中か、料理の種類が猫とあっているか
                if (runOrderList[ii].state03 != (int)SaveData.RestaurantOrder.MoveState.Recipe ||
                    runOrderList[ii].state04 != furnitureManager.mstBuilding.category)
                {
                    continue;
                }
                //クールタイム中の猫のIDと、選考番号が合っていたらtrue
                if (runOrderList[ii].state02 == cats[i].item_id &&
                    runOrderList[ii].state05 > runOrderList[ii].state06)
                {
                    catRunOrder = true;
                    break;
                }
            }

            careSelectButtonList[i].SetInfo(cats[i], catRunOrder);

            careSelectButtonList[i].gameObject.SetActive(true);
        }

        // Buttons from an earlier, longer list are hidden before the grid is repositioned.
        for (int i = cats.Count, max = careSelectButtonList.Count; i < max; i++)
        {
            careSelectButtonList[i].gameObject.SetActive(false);
        }

        scrollGrid.Reposition();
    }

    //選択したキャラを世話させる家具の所に行かせる
    public void SelectCat(Tbl_User_Item catData)
    {
        selectCat = catData;

        confirmationWindow.openFlag = true;
    }

    //世話をさせにいくボタンを押すと呼ばれる
    public void StartCare()
    {
        // Closes the two windows. The stored pet stays in selectCat until the next selection.
        animalSelectWindow.openFlag = false;
        confirmationWindow.openFlag = false;

        //選んだキャラを家具の所に行かせて世話をさせる
        if (selectCat == null || furnitureManager == null || furnitureManager.stationaryMove == null || furnitureManager.stationaryMove.cageManager == null)
        {
            return;
        }
        CatManager catManager = furnitureManager.stationaryMove.cageManager.GetCatManager(selectCat.item_id, selectCat.state03);
        if (catManager == null || catManager.careFlag)
        {
            return;
        }
        catManager.StartCare(furnitureManager);
        careCatList.Add(catManager);
        OrderManager.OrderAddProgress(OrderManager.OrderType.Care, furnitureManager.mstBuilding.category, 1, false, selectCat.item_id);
    }

    //世話をしているキャラ
    List<CatManager> careCatList = new List<CatManager>();

    //家具をタップすると、そこで世話をしているキャラが世話を終えて戻る
    public bool FinishCare(FurnitureManager furniture)
    {
        for (int i = careCatList.Count - 1; i >= 0; i--)
        {
            CatManager catManager = careCatList[i];
            if (catManager == null || !catManager.careFlag)
            {
                careCatList.RemoveAt(i);
                continue;
            }
            if (furniture.animationParent != null && catManager.transform.parent == furniture.animationParent.transform)
            {
                careCatList.RemoveAt(i);
                catManager.FinishCare(furniture);
                return true;
            }
        }
        return false;
    }
}
