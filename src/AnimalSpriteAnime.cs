/*
 * Cycles a sprite animation for one animal. Every changeTime seconds Update moves to the next
 * entry of animeNoList, wrapping to the start, and SetSprite asks a lazily created loader for the
 * frame of the current animal and entry. For example, a three-entry list with the default 0.25 s
 * shows four frames a second and loops every 0.75 s. SetAnimalNo switches animal and restarts at
 * the first entry. While levelUpCheck is set, the renderer's object is hidden whenever the city
 * level-up window reports itself active.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalSpriteAnime : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private List<int> animeNoList = new List<int>();

    [SerializeField]
    private float changeTime = 0.25f;
    private int index = 0;
    private float changeTimer = 0.0f;

    private int animalNo = 1;

    private CatManager.SpriteLoader _spriteLoader;

    [SerializeField]
    private bool levelUpCheck = true;

    public void SetAnimalNo(int animalNo)
    {
        // Restarting at entry 0 keeps the index valid if the new animal's frames are taken from
        // the same list.
        index = 0;
        this.animalNo = animalNo;
        SetSprite();
    }

    void Update()
    {
        changeTimer += Time.deltaTime;
        if (changeTimer >= changeTime)
        {
            changeTimer = 0.0f;
            index++;

            // Wraps the frame index; with an empty list it stays 0 and SetSprite returns early.
            if (index >= animeNoList.Count)
            {
                index = 0;
            }
            SetSprite();
        }

        if (levelUpCheck)
        {
            // Both singletons are checked because this can run before the window manager exists.
            if (CageWindowManager.Instance != null && CageWindowManager.Instance.cityLevelUpManager != null)
            {
                spriteRenderer.gameObject.SetActive(!CageWindowManager.Instance.cityLevelUpManager.GetWindowActive());
            }
        }
    }

    void SetSprite()
    {
        if(index >= animeNoList.Count)
        {
            return;
        }

        // Created once on first use and then reused for every frame and animal change.
        if (_spriteLoader == null)
        {
            _spriteLoader = new CatManager.SpriteLoader(ObveZa.MonoBehaviour.WWW.Json.URL.AssetBundle, 2, spriteRenderer);
        }
        _spriteLoader.Load(animalNo, animeNoList[index]);
    }
}
