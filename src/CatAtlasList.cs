/*
 * Maps a category number to one atlas in an ordered list, with eight category numbers sharing each
 * atlas and category 10 always taking the last atlas. Building lookups return the shop atlas
 * whatever the id.
 */
using System.Collections.Generic;
using UnityEngine;

//拡張パックのアトラスを使う番号を取得する
public class CatAtlasList : MonoBehaviour
{
    /// <summary>
    /// カテゴリに割り当てるアトラスの tex 枚数.
    /// </summary>
    private const int AtlasInCatNum = 8;
    private const int buildingCount = 300;

    // カテゴリを増やしたので、検索がより早くなるように、arrays縛りを止めて、List にした.

    /// <summary>
    /// カテゴリ別のアトラスのリスト.
    /// </summary>
    public List<UIAtlas> catAtlasList = new List<UIAtlas>();
    public UIAtlas shopAtlas;
    public UISprite normalSprite;
    public UIAtlas itemAtlas;
    public UIAtlas backgroundAtlas;
    public UIAtlas animetionAtlas;
    public UIAtlas collectionAtlas;
    public UIAtlas shop2Atlas;

    public UIAtlas GetAtlas(int catNo)
    {
        if (catAtlasList == null || catAtlasList.Count <= 0)
        {
            return null;
        }
        //DLメニューでのみ catNo が 拡張カテゴリ.
        if (catNo == 10)
        {
            return catAtlasList[catAtlasList.Count - 1];
        }

        // Shift to zero-based, then group by eight. For example, 1–8 give index 0, 9–16 give 1,
        // and 17 gives 2. Because C# integer division truncates, 0 gives -1/8 = 0, while -8 gives
        // -9/8 = -1. Negative results and results past the list end fall back to the first atlas.
        catNo -= 1;
        catNo /= AtlasInCatNum;

        if (catNo < 0 || catNo >= catAtlasList.Count)
        {
            return catAtlasList[0];
        }

        return catAtlasList[catNo];
    }

    /// <summary>
    /// ゲーム中の、アイテム名から、アトラスを返す. id から atlas を返してもいいかと.
    /// </summary>
    public UIAtlas GetBuildingAtlas(int itemId)
    {
        return shopAtlas;
    }
};
