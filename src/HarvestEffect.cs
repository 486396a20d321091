/*
 * Runs a pool of sprite items that either fly from a start point to a coin or box target or rise
 * straight up, staggered and tweened with iTween. Start publishes the singleton, hides the
 * template item, and clones it into itemList. SetHarvestEffect takes inactive items from that
 * list, sets their sprite, atlas, label and finish action, and starts move and scale tweens whose
 * move completion calls EffectEnd on the item. If it finds no inactive item, it grows the pool by
 * HarvestNum and tries again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HarvestEffect : MonoBehaviour {


    public enum EffectType
    {
        Box,
        Coin,
        Up
    }

    /// <summary>
    /// With the template added in Start, the pool starts with 100 items.
    /// </summary>
    const int CreateNum = 99;
    /// <summary>
    /// Caps how many items one call launches, and is also the number of clones added when the pool
    /// runs dry.
    /// </summary>
    const int HarvestNum = 10;
    public static HarvestEffect Instance;
    public const float TweenTime = 0.5f;
    public const float NumOnlyTweenTime = 1f;
    const float DelayTime = 0.05f;
    const float XRand = 30;
    const float YRand = 0;
    const float XPosRand = 10;
    const float YPosRand = 10;
    const float YPosUp = 50;

    [SerializeField] HarvestEffectItem itemBase;
    [SerializeField] GameObject coinObject;
    [SerializeField] GameObject boxObject;
    [SerializeField] GameObject debugObject;
    [SerializeField] List<HarvestEffectItem> itemList = new List<HarvestEffectItem>();


    void Start()
    {
        // Instance is assigned before the template check, so it is set even when no template is
        // wired.
        Instance = this;

        if (itemBase == null)
        {
            return;
        }

        // The hidden template also goes into the pool, so it can be used like any clone.
        itemBase.gameObject.SetActive(false);
        itemList.Add(itemBase);

        Create(CreateNum);
    }

    public void Create(int createNum)
    {
        HarvestEffectItem item = null;
        for (int i = 0, j = createNum; i < j; i++)
        {
            item = Instantiate(itemBase);
            // The parent is set before the local values are copied, so scale, rotation and
            // position are taken relative to the template's own parent.
            item.transform.parent = itemBase.transform.parent;
            item.transform.localScale = itemBase.transform.localScale;
            item.transform.localEulerAngles = itemBase.transform.localEulerAngles;
            item.transform.localPosition = itemBase.transform.localPosition;
            itemList.Add(item);
        }
    }

    /// <summary>
    /// Launches one rising item that shows "+dispNum" with a one-second tween. It passes numOnly as
    /// false, which keeps SetHarvestEffect from calling back into this method.
    /// </summary>
    public void SetHarvestEffectNumOnly(Vector3 startPos, Vector3 startScl, int dispNum)
    {
        string spriteName = "";
        SetHarvestEffect(num: 1,
                         moveEaseType: iTween.EaseType.linear,
                         scaleEaseType: iTween.EaseType.easeOutBack,
                         effectType: HarvestEffect.EffectType.Up,
                         startPos: startPos,
                         startScl: startScl,
                         spriteName: spriteName,
                         dispNum: dispNum,
                         numOnly: false,
                         finishAction: null,
                         coinNum: 0,
                         tweenTime: 1f,
                         atlasName: "");
    }

    public bool SetHarvestEffect(int num, iTween.EaseType moveEaseType, iTween.EaseType scaleEaseType, EffectType effectType,
                                 Vector3 startPos, Vector3 startScl, string spriteName, int dispNum, bool numOnly, Action finishAction, int coinNum,
                                 float tweenTime = 0.5f, string atlasName = "")
    {

        // Clamps the count to 1 through 10, so 25 becomes 10 and 0 or -3 becomes 1.
        if (num > HarvestNum)
        {
            num = HarvestNum;
        }

        if (num <= 0)
        {
            num = 1;
        }

        GameObject obj = null;
        // Up has no target object, so obj stays null and the path is built below instead.
        switch (effectType)
        {
            case HarvestEffect.EffectType.Box:
                obj = boxObject;
                break;
            case HarvestEffect.EffectType.Coin:
                obj = coinObject;
                break;
            default:
                break;
        }

        // Any other atlasName, including the empty default, uses the atlas of normalSprite.
        UIAtlas atlas = null;
        if (atlasName == "Shop")
        {
            atlas = MainManager.instance.catAtlasList.shopAtlas;
        }
        else if (atlasName == "Shop_2")
        {
            atlas = MainManager.instance.catAtlasList.shop2Atlas;
        }
        else if (atlasName == "Item")
        {
            atlas = MainManager.instance.catAtlasList.itemAtlas;
        }
        else
        {
            atlas = MainManager.instance.catAtlasList.normalSprite.atlas;
        }

        // un counts the items launched so far. It sets the stagger delay of un times 0.05 seconds
        // (the third item starts 0.1 seconds late), and only the first item gets the label and
        // coinNum.
        int un = 0;
        for (int i = 0, j = itemList.Count; i < j; i++)
        {
            // Active items are still in use, so only inactive, non-null entries are taken.
            if (itemList[i] == null || itemList[i].gameObject.activeSelf)
            {
                continue;
            }

            itemList[i].gameObject.transform.position = startPos;
            if (effectType == HarvestEffect.EffectType.Box || effectType == HarvestEffect.EffectType.Coin)
            {
                // Box and Coin items start scattered by up to 10 local units on each axis.
                itemList[i].gameObject.transform.localPosition += new Vector3(UnityEngine.Random.Range(-XPosRand, XPosRand), UnityEngine.Random.Range(-YPosRand, YPosRand), 0);
            }

            itemList[i].sprite.gameObject.transform.localScale = startScl;
            itemList[i].sprite.atlas = atlas;
            itemList[i].sprite.spriteName = spriteName;
            itemList[i].finishAction = finishAction;
            itemList[i].gameObject.SetActive(true);
            if (!numOnly && dispNum > 0 && un == 0)
            {
                itemList[i].num.gameObject.SetActive(true);
                itemList[i].num.text = "+" + dispNum;
            }
            else
            {
                itemList[i].num.gameObject.SetActive(false);
            }

            Vector3[] vector3s = new Vector3[2];
            if (obj != null)
            {
                // The path has two points: the midpoint toward the target, shifted in x by up to
                // 30 × 0.0025 = 0.075 world units (YRand is 0, so there is no y shift), and then
                // the target itself.
                vector3s[0] = ((obj.transform.position + itemList[i].gameObject.transform.position) / 2) + new Vector3(UnityEngine.Random.Range(-XRand, XRand)*0.0025f, UnityEngine.Random.Range(-YRand, YRand)*0.0025f, 0);
                vector3s[1] = obj.transform.position;
            }
            else
            {
                if (effectType == HarvestEffect.EffectType.Up)
                {
                    // Up items rise 50 × 0.05 / 20 = 0.125 world units, passing through the
                    // halfway point.
                    var endPos = itemList[i].gameObject.transform.position + new Vector3(0.0f, YPosUp * 0.05f / 20, 0f);
                    vector3s[0] = (endPos + itemList[i].gameObject.transform.position) / 2;
                    vector3s[1] = endPos;
                }
                else
                {
                    vector3s[0] = new Vector3();
                    vector3s[1] = new Vector3();
                }
            }

            iTween.MoveTo(itemList[i].gameObject, iTween.Hash("path", vector3s, "time", tweenTime, "delay", un * DelayTime, "easetype", moveEaseType, "oncompletetarget", itemList[i].gameObject, "oncomplete", "EffectEnd"));
            // The sprite scales from startScl to one and finishes 0.1 seconds before the move.
            iTween.ScaleTo(itemList[i].sprite.gameObject, iTween.Hash("scale", Vector3.one, "islocal", true, "time", tweenTime - 0.1f, "delay", un * DelayTime, "easetype", scaleEaseType));

            if (un == 0)
            {
                itemList[i].coinNum = coinNum;
            }

            un++;
            num--;
            // Returns true once the requested count is launched. With numOnly set, it also
            // launches a separate rising label item.
            if (num <= 0)
            {
                if (numOnly)
                {
                    SetHarvestEffectNumOnly(startPos, startScl, dispNum);
                }
                return true;
            }

        }

        // Only a pass that launched nothing grows the pool and retries with the clamped count. A
        // pass that launched some items but not all returns false.
        if (un == 0)
        {
            Create(HarvestNum);

            return SetHarvestEffect(num, moveEaseType, scaleEaseType, effectType, startPos, startScl, spriteName, dispNum, numOnly, finishAction, coinNum, tweenTime, atlasName);
        }

        return false;
    }

}
