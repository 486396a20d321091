/*
 * Tracks the leaves of a clover linked to a Block, flags and breaks them by color, and switches to
 * a finished sprite once every leaf is broken. InitClover must run first. Breaking takes two
 * steps: ColorCheck only flags leaves, then ColorBreak breaks the flagged ones. Update later sees
 * that no leaf is left and counts the clover on the BlockManager.
 */
using UnityEngine;

public class Clover : MonoBehaviour
{
    [SerializeField]
    ParticleSystem parfectParticle;
    [HideInInspector]
    public Block blockRef;
    [HideInInspector]
    public UISprite spriteRef;
    [HideInInspector]
    public BlockManager blockManager;

    public bool broken = false;

    public enum LeafPosition
    {
        Top,
        Right,
        Under,
        Left,
        Max,
    }

    [System.Serializable]
    public class Leaf
    {
        public UISprite sprite;
        public int color;
        public bool breakFlag;
        public bool broken;
    }

    public System.Collections.Generic.List<Leaf> leafList = new System.Collections.Generic.List<Leaf>();


    public void InitClover(int cloverNum, int blockColorNum, UISprite sprite, BlockManager blockManager, Block block)
    {
        if (leafList == null) return;

        for (int i = 0; i < leafList.Count; ++i)
        {
            if (leafList[i] == null) continue;
            if (i >= (int)LeafPosition.Max) break;

            // Leaf colors are 1-based: the int Random.Range excludes its upper bound, so
            // blockColorNum 5 gives colors 1 to 5.
            leafList[i].color = UnityEngine.Random.Range(0, blockColorNum) + 1;
            // Leaves at index cloverNum and above start broken, so cloverNum 2 leaves only Top and
            // Right live.
            leafList[i].broken = cloverNum <= i ? true : false;
            leafList[i].sprite.spriteName = "block_42_" + (leafList[i].broken == false ? leafList[i].color.ToString() : "6");
        }

        // The finished sprite stays hidden until Update finds every leaf broken.
        this.spriteRef = sprite;
        if (this.spriteRef != null)
        {
            this.spriteRef.gameObject.SetActive(false);
            this.spriteRef.spriteName = "block_42_7";
        }
        if (this.parfectParticle != null) this.parfectParticle.gameObject.SetActive(false);
        this.blockManager = blockManager;
        this.blockRef = block;
    }

    void Update()
    {
        // The scan stores its result in broken: it sets the flag to true, and the first live leaf
        // among the first four clears it again. Once the flag stays true, the outer test stops the
        // scan from running again. This way cloverCurrent grows once and the block is retyped
        // once.
        if (this.spriteRef != null && broken == false)
        {
            broken = true;
            for (int i = 0; i < leafList.Count; ++i)
            {
                if (leafList[i] == null) continue;
                if (i >= (int)LeafPosition.Max) break;

                if (leafList[i].broken == false) { broken = false; break; }
            }

            if (broken)
            {
                this.spriteRef.gameObject.SetActive(true);

                if (blockManager != null)
                    blockManager.cloverCurrent++;

                for (int a = 0, b = leafList.Count; a < b; ++a)
                {
                    if (leafList[a] == null) continue;
                    leafList[a].sprite.gameObject.SetActive(false);
                }

                if (blockRef != null)
                {
                    blockRef.SetType(16);
                    blockRef.clover = null;
                }
            }
        }
    }

    /// <summary>
    /// color is 0-based while leaf colors are 1-based, so color 2 matches a leaf of color 3.
    /// allColor flags every unbroken leaf, and with allBreak false only the first match is flagged.
    /// </summary>
    public bool ColorCheck(int color, bool allBreak, bool allColor)
    {
        bool bOut = false;

        if (broken == true || leafList == null || leafList.Count <= 0) return bOut;

        for (int i = 0; i < leafList.Count; ++i)
        {
            if (leafList[i] == null) continue;
            if (leafList[i].broken == true) continue;

            if (leafList[i].color == (color + 1) || (allColor == true))
            {
                leafList[i].breakFlag = true;
                bOut = true;
                if (allBreak == false) return bOut;
            }
        }

        return bOut;
    }

    public void ColorBreak()
    {

        if (broken == true || leafList == null || leafList.Count <= 0) return;

        for (int i = 0; i < leafList.Count; ++i)
        {
            if (leafList[i] == null) continue;

            if(leafList[i].breakFlag)
            {
                if (leafList[i].broken == false)
                {
                    leafList[i].broken = true;
                    leafList[i].sprite.spriteName = "block_42_6";
                }
            }
        }

    }

}
