/*
 * Displays one stamp in a list or shop cell. InitializeList instantiates the stamp's prefab under
 * stampParent with its animations disabled. InitializeShop takes the first stamp ID from the shop
 * entry's comma-separated list and reuses InitializeList for the visuals. It then sets the
 * currency icon, price and sold-out state. Click reports id to clickAction.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スタンプ1つに対するクラス
/// </summary>
public class StampItem : MonoBehaviour
{
    [SerializeField]
    GameObject stampParent;

    [SerializeField]
    GameObject checkMark;

    [SerializeField]
    GameObject animationObject;

    public System.Action<int> clickAction;

    int stampId;

    [SerializeField]
    UISprite moneyTypeSprite;

    [SerializeField]
    UILabel moneyLabel;

    [SerializeField]
    GameObject soldOutObject;

    [SerializeField]
    BoxCollider buttonCollider;

    public int id { get; private set; }

    /// <summary>
    /// リスト用のIDからスタンプ表示を設定する関数
    /// </summary>
    public bool InitializeList(StampShopWindow.StampDto stampDto)
    {
        // Entries with needVer above 37 are rejected the same way as null ones.
        if (stampDto == null || stampDto.needVer > 37)
        {
            return false;
        }

        // Repeated calls with the same stamp id return true without rebuilding the prefab.
        if (stampId == stampDto.id)
        {
            //既に初期化済みなら何もしない
            return true;
        }
        stampId = stampDto.id;
        id = stampDto.id;

        //1つスタンプを作成
        if (!CreateStamp(id))
        {
            return false;
        }

        //アニメーション系のスクリプトを切る
        Cross.NGUISpriteSimpleAnimation[] simpleAnime = stampParent.GetComponentsInChildren<Cross.NGUISpriteSimpleAnimation>(true);
        if (simpleAnime != null)
        {
            for (int i = 0, max = simpleAnime.Length; i < max; ++i)
            {
                simpleAnime[i].enabled = false;
            }
        }
        Animator[] animeCompos = stampParent.GetComponentsInChildren<Animator>(true);
        if (animeCompos != null)
        {
            for (int i = 0, max = animeCompos.Length; i < max; ++i)
            {
                animeCompos[i].enabled = false;
            }
        }
        animationObject.SetActive(stampDto.animation != 0);
        return true;
    }

    /// <summary>
    /// ショップID用の初期化。
    /// こっちはけっこういろいろ覗く必要あり
    /// </summary>
    public bool InitializeShop(StampShopWindow.StampShopDto stampShopDto)
    {
        // moneyType must be 0, 1 or 2, matching the three sprite names below.
        if (stampShopDto == null || stampShopDto.needVer > 37 ||
            stampShopDto.moneyType > 2 || stampShopDto.moneyType < 0)
        {
            return false;
        }

        //ショップDTOからスタンプDTOを参照できるっぽいので、スタンプ表示は引用する
        id = stampShopDto.id;
        List<int> stampIdList = ConvertToIntList(stampShopDto.stampId);
        // An empty or wholly non-numeric stampId string yields an empty list and fails here.
        if (stampIdList == null || stampIdList.Count == 0)
        {
            return false;
        }

        // Only the first listed stamp is displayed, so "12,15" shows stamp 12.
        if (!InitializeList(StampShopWindow.GetStampDto(stampIdList[0])))
        {
            return false;
        }

        // InitializeList overwrote id with the stamp's id, so the shop entry's id is restored here
        // and is what Click reports.
        id = stampShopDto.id;

        //欠けてた情報（上＋お値段）を追加で設定
        switch (stampShopDto.moneyType)
        {
            case 0:
                moneyTypeSprite.spriteName = "coin";
                break;
            case 1:
                moneyTypeSprite.spriteName = "diamond";
                break;
            case 2:
                moneyTypeSprite.spriteName = "coin_omedeto";
                break;
            default:
                break;
        }
        moneyLabel.text = stampShopDto.money.ToString();

        if (soldOutObject != null)
        {
            // isBuy 1 shows the sold-out overlay. The collider is enabled only for isBuy 0, so any
            // other value leaves the cell unclickable.
            soldOutObject.SetActive(stampShopDto.isBuy == 1);
        }
        if (buttonCollider != null)
        {
            buttonCollider.enabled = stampShopDto.isBuy == 0;
        }

        return true;
    }

    bool CreateStamp(int stampid)
    {
        //子は一旦全員削除
        for (int i = stampParent.transform.childCount - 1; i >= 0; --i)
        {
            // Old children are destroyed first so a reused cell does not keep its previous stamp.
            DestroyObject(stampParent.transform.GetChild(i).gameObject);
        }

        //スクリプト側からの参照でしか使ってないリソースなので、AssetManagerは使ってない
        GameObject prefab = StampShopWindow.LoadStampObject(stampid);
        if (prefab == null)
        {
            return false;
        }

        GameObject stamp = Instantiate(prefab) as GameObject;
        // Passing false keeps the prefab's local position, rotation and scale under the new
        // parent.
        stamp.transform.SetParent(stampParent.transform, false);
        return true;
    }

    /// <summary>
    /// チェックマークのアクティブ状態を設定（選択時に設定する用）
    /// </summary>
    public void SetCheck(bool active)
    {
        if (checkMark != null)
        {
            checkMark.SetActive(active);
        }
    }

    /// <summary>
    /// クリック処理でコールバックを呼ぶ。
    /// あとは外子側で何か処理してもらう
    /// </summary>
    public void Click()
    {
        if (clickAction != null)
        {
            clickAction(id);
        }
    }

    /// <summary>
    /// Splits on commas and keeps only the parts that parse as int, skipping the rest, so "3,x,7"
    /// gives 3 and 7.
    /// </summary>
    List<int> ConvertToIntList(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return new List<int>();
        }

        string[] stampStrArr = str.Split(',');
        List<int> intList = new List<int>();
        for (int i = 0, max = stampStrArr.Length; i < max; ++i)
        {
            int id = 0;
            if (int.TryParse(stampStrArr[i], out id))
            {
                intList.Add(id);
            }
        }

        return intList;
    }
}
