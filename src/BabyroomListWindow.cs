/*
 * Manages a scrolling list of baby-room rows in two modes that share one pool of row objects.
 * OpenList shows every owned cat plus the current baby, sorted, for display only. OpenNewBaby
 * shows the cats to choose the next baby from, locking species already being fostered. Tapping a
 * row calls SelectNextbaby, which opens a confirmation showing that animal. DecideNextBaby then
 * passes the stored id to the manager and closes both windows. isNextBaby records which mode
 * opened the list, so closing behaves differently in each mode.
 */
using UnityEngine;
using System.Collections.Generic;

//! 生育園リストウィンドウスクリプト
public class BabyroomListWindow : MonoBehaviour {

    //! 生物園管理クラス
	[SerializeField]
    private BabyroomManager babyroomManager;
    //! メッセージクラス
	[SerializeField]
    private MessageWindow listWindow;

    //! 生物園リストアイテム
	[SerializeField]
	private BabyroomListItem babyroomListItemBase;

    //! スクロールビューのGrid
	[SerializeField]
    private UIGrid scrollGrid;

    //! 次の生き物用のオブジェクト
	[SerializeField]
	private GameObject newBabyObject;

	/// <summary>
	/// True while the next-baby selection list is open; ClickClose uses it to leave the scene
	/// instead of just closing the window.
	/// </summary>
	private bool isNextBaby; 

    //! 次の生き物選択時に確認するウインドウ
	[SerializeField]
	private MessageWindow confirmationWindow;
    //! 確認ウインドウのアイコン
	[SerializeField]
	private UISprite selectAnimalSprite;
    //! 確認ウインドウの名前
	[SerializeField]
	private UILabel nameLabel;

	/// <summary>
	/// Row pool kept across openings; it only grows, and rows beyond the current data are hidden
	/// rather than destroyed.
	/// </summary>
	private List<BabyroomListItem> babyroomListItemList = new List<BabyroomListItem>();

	/// <summary>
	/// Holds the id chosen in SelectNextbaby until the confirmation's DecideNextBaby uses it.
	/// </summary>
	private int selectNextBaby; 


	public void OpenList(){
		//所持リストからデータを取得
        List<Tbl_User_Item> animals = new List<Tbl_User_Item>();
        isNextBaby = false;
        animals.AddRange(SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat));
        //赤ちゃんを加える
        if (SaveData.instance.data.babyId > 0)
        {
            // Adds a list entry for the current baby, so it appears with the owned cats.
            animals.Add(new Tbl_User_Item(1, SaveData.instance.data.babyId, 0, 0, 0, 1, 0, -1, 0, 0, 0, 0, 0, string.Empty));
        }
        //ソート
        animals.Sort(delegate (Tbl_User_Item a, Tbl_User_Item b){
             // Orders by item_id, then by state03, both ascending; (3,2), (1,5), (3,1) sorts to
             // (1,5), (3,1), (3,2).
             return (a.item_id < b.item_id) ? -1 : (a.item_id > b.item_id) ? 1 : ((a.state03 < b.state03) ? -1 : ((a.state03 > b.state03) ? 1 : 0));
         });

        //リスト生成
        babyroomListItemBase.gameObject.SetActive(true);
        for (int i = 0, counti = animals.Count; i < counti; i++) {

            // A new row is cloned only when the pool is shorter than the data.
            if (babyroomListItemList.Count <= i) {
                var obj = Instantiate<BabyroomListItem>(babyroomListItemBase);
                obj.transform.SetParent(babyroomListItemBase.transform.parent, false);
                babyroomListItemList.Add(obj);
            }
            babyroomListItemList[i].CreateBabyroomList(animals[i]);
            babyroomListItemList[i].gameObject.SetActive(true);
        }
		// Hides pooled rows left over from an earlier, longer list.
		for (int i = animals.Count, counti = babyroomListItemList.Count; i < counti; i++) {
			babyroomListItemList[i].gameObject.SetActive(false);
		}
        babyroomListItemBase.gameObject.SetActive(false);

        // Lays out the grid again after the set of visible rows has changed.
        scrollGrid.Reposition();
		newBabyObject.SetActive(false);

		listWindow.openFlag = true;
	}

    //!赤ちゃん選択画面
	public void OpenNewBaby(){
		List<Tbl_User_Item> assets = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
        //育成中のみリストから除外する（育成中に赤ちゃんを除外する場合に追加する
        List<int> fosterings = new List<int>();
        isNextBaby = true;
		// Walks backwards so RemoveAt does not shift entries that have not been checked yet.
		for(int i = assets.Count - 1 ; i >= 0 ; i--){
			if(assets[i].state05 > 0){
                fosterings.Add(assets[i].item_id);
                assets.RemoveAt(i);
			}
		}

        babyroomListItemBase.gameObject.SetActive(true);
        for (int i = 0, counti = assets.Count; i < counti; i++)
        {
            if (babyroomListItemList.Count <= i)
            {
                var obj = Instantiate<BabyroomListItem>(babyroomListItemBase);
                obj.transform.SetParent(babyroomListItemBase.transform.parent, false);
                babyroomListItemList.Add(obj);
            }
            // A row is locked when some fostering entry with state05 above 0 has the same item_id.
            // For entries 5 (state05 2), 5 (0) and 7 (0), the remaining 5 is locked and 7 is not.
            babyroomListItemList[i].CreateNextBaby(assets[i], fosterings.Contains(assets[i].item_id));
            babyroomListItemList[i].gameObject.SetActive(true);
        }
        for (int i = assets.Count, counti = babyroomListItemList.Count; i < counti; i++)
        {
            babyroomListItemList[i].gameObject.SetActive(false);
        }
        babyroomListItemBase.gameObject.SetActive(false);

        scrollGrid.Reposition();
		newBabyObject.SetActive(true);
		listWindow.openFlag = true;
	}

    //! 指定の赤ちゃんを選択したときの処理
	public void SelectNextbaby(int animalId){
		selectNextBaby = animalId;
		this.confirmationWindow.openFlag = true;
		selectAnimalSprite.spriteName = CatManager.GetImageNameNGUI(animalId); 
		nameLabel.text = LocalizationCustom.Get(SaveData.instance.SearchCat(animalId).name, LocalizationCustom.LocalizeType.Normal);
	}

    //! 次の赤ちゃん選択
	public void DecideNextBaby(){
		this.babyroomManager.DecideNextBaby(selectNextBaby);
		this.listWindow.openFlag = false;
		this.confirmationWindow.openFlag = false;
	}

    //! リスト閉じるボタン
	public void ClickClose(){
        // In next-baby mode, closing loads the Cage scene instead of only hiding the list.
        if (isNextBaby)
        {
            SceneManager2.instance.Load("Cage");
        }
        else
        {
            this.listWindow.openFlag = false;
        }
	}
}
