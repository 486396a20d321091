/*
 * Lays out a list of items on an ellipse each frame around one shared rotation angle. Each active
 * item's panel is positioned, panel depths are ordered by z, and items are optionally scaled,
 * grayed and faded by how far forward they sit. OnPress and OnDrag turn the angle. After release
 * with autoMove on, Update eases the angle toward the nearest slot angle, or toward the next slot
 * in the drag direction when the release is far from one. With one active item, only that item is
 * shown, at the front, and dragging is ignored. SetAngleFromIndexLater stores an index that the
 * next Update turns into an angle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CircleRotation : MonoBehaviour
{
    private const float TwoPI = 6.2831855f;

    [SerializeField]
    private List<CircleRotationItem> itemList = new List<CircleRotationItem>();

    [SerializeField]
    private float width = 50f;

    [SerializeField]
    private float height = 15f;

    [SerializeField]
    private float speed = 0.01f;

    [SerializeField]
    private float autoSpeed = 0.05f;

    /// <summary>
    /// Rotation in radians added to every slot's angle; AngleCheck pulls it back by one full turn
    /// once it reaches plus or minus 2π.
    /// </summary>
    [SerializeField]
    private float angle;

    [SerializeField]
    private float scaleScale = 1f;

    [SerializeField]
    private float scaleMin = 0.5f;

    [SerializeField]
    private float grayScale = 1f;

    [SerializeField]
    private float grayMin = 0.5f;

    [SerializeField]
    private float alphaScale = 1f;

    [SerializeField]
    private float alphaMin = 0.5f;

    /// <summary>
    /// Front overlay alpha is value * frontAlphaScale - frontAlphaMinus, so with the defaults it
    /// reaches 1.5 at the front and -0.5 at the back before clamping.
    /// </summary>
    [SerializeField]
    private float frontAlphaScale = 2f;

    [SerializeField]
    private float frontAlphaMinus = 0.5f;

    [SerializeField]
    private bool scale;

    [SerializeField]
    private bool gray;

    [SerializeField]
    private bool alpha;

    [SerializeField]
    private bool frontDisp;

    [SerializeField]
    private float frontAlphaMin;

    /// <summary>
    /// Recomputed by every Update: true exactly when one item counts as active.
    /// </summary>
    public bool onlyMode;
    public int onlyIndex = -1;
    private Vector3 pos;
    private float sin;
    private float cos;
    /// <summary>
    /// (cos + 1) / 2 for the item being placed: 1 at the front slot and 0 at the back.
    /// </summary>
    private float value;
    private bool drag;
    /// <summary>
    /// Set when snapping reaches its target, which stops snapping until the next press clears it.
    /// </summary>
    private bool autoComplete;
    /// <summary>
    /// Makes the snap target get chosen once per release rather than every frame.
    /// </summary>
    private bool targetCheck;
    private float targetAngle;
    /// <summary>
    /// Signed drag total since the last press; its sign picks which neighbouring slot to snap
    /// toward.
    /// </summary>
    private float movePower;
    private List<CircleRotationItem> itemSotrList = new List<CircleRotationItem>();
    /// <summary>
    /// Static, so it is shared by every instance; OnPress disables these behaviours while pressed.
    /// </summary>
    public static List<MonoBehaviour> InvalidObjectList = new List<MonoBehaviour>();

    [SerializeField]
    private bool autoMove = true;

    /// <summary>
    /// Fraction of one slot step within which a release snaps back to the nearest slot instead of
    /// moving on.
    /// </summary>
    [SerializeField]
    private float forgiveAngle = 0.1f;

    private List<float> targetList = new List<float>();
    /// <summary>
    /// -1 means no pending request.
    /// </summary>
    private int setAngleFromIndex = -1;

    private void Update()
    {
        if (this.itemList == null || this.itemList.Count <= 0)
        {
            return;
        }
        // An item counts as active only with a non-null sprite whose GameObject is activeSelf and
        // a non-null panel.
        int activeCount = 0;
        int lastActiveIndex = -1;
        for (int itemIndex = 0; itemIndex < this.itemList.Count; itemIndex++)
        {
            if (!(this.itemList[itemIndex].sprite == null) && this.itemList[itemIndex].sprite.gameObject.activeSelf && !(this.itemList[itemIndex].panel == null))
            {
                activeCount++;
                lastActiveIndex = itemIndex;
            }
        }
        if (activeCount <= 0)
        {
            return;
        }
        if (activeCount == 1)
        {
            this.onlyMode = true;
            this.onlyIndex = lastActiveIndex;
        }
        else
        {
            this.onlyMode = false;
        }
        // The pending index is remapped so it counts active items only: each inactive item before
        // it shifts it down by one, and an inactive item at the index drops the request. Example:
        // items 0 to 3 with item 1 inactive turn index 3 into 2.
        if (this.setAngleFromIndex != -1)
        {
            for (int itemIndex = this.itemList.Count - 1; itemIndex >= 0; itemIndex--)
            {
                if (this.itemList[itemIndex].sprite == null || !this.itemList[itemIndex].sprite.gameObject.activeSelf || this.itemList[itemIndex].panel == null)
                {
                    if (this.setAngleFromIndex > itemIndex)
                    {
                        this.setAngleFromIndex--;
                    }
                    else if (this.setAngleFromIndex == itemIndex)
                    {
                        this.setAngleFromIndex = -1;
                    }
                }
            }
            this.SetAngleFromIndex(activeCount);
            this.setAngleFromIndex = -1;
        }
        // Single-item mode hides the other panels and places the item at angle 0, the front. It
        // also requires scaleObject, which the ring layout below does not.
        if (this.onlyMode && this.onlyIndex >= 0 && this.itemList != null && this.itemList.Count > this.onlyIndex)
        {
            for (int itemIndex = 0; itemIndex < this.itemList.Count; itemIndex++)
            {
                if (!(this.itemList[itemIndex].sprite == null) && !(this.itemList[itemIndex].panel == null) && !(this.itemList[itemIndex].scaleObject == null))
                {
                    if (this.onlyIndex != itemIndex)
                    {
                        this.itemList[itemIndex].panel.gameObject.SetActive(false);
                    }
                    else
                    {
                        this.itemList[itemIndex].panel.gameObject.SetActive(true);
                        this.sin = Mathf.Sin(0f);
                        this.cos = Mathf.Cos(0f);
                        this.Calc(itemIndex, this.sin, this.cos);
                    }
                    this.itemList[itemIndex].index = itemIndex;
                }
            }
            return;
        }
        this.itemSotrList.Clear();
        // slotIndex counts only active items so they spread evenly at 2πk/activeCount + angle.
        // Example: 4 active items at angle 0 sit at 0, π/2, π and 3π/2, and slot 0 is in front.
        int slotIndex = 0;
        for (int itemIndex = 0; itemIndex < this.itemList.Count; itemIndex++)
        {
            if (!(this.itemList[itemIndex].sprite == null) && !(this.itemList[itemIndex].panel == null))
            {
                if (this.itemList[itemIndex].sprite.gameObject.activeSelf)
                {
                    this.itemList[itemIndex].panel.gameObject.SetActive(true);
                }
                else
                {
                    continue;
                }
                this.sin = Mathf.Sin(6.2831855f * ((float)slotIndex / (float)activeCount) + this.angle);
                this.cos = Mathf.Cos(6.2831855f * ((float)slotIndex / (float)activeCount) + this.angle);
                this.Calc(itemIndex, this.sin, this.cos);
                this.itemList[itemIndex].index = itemIndex;
                this.itemSotrList.Add(this.itemList[itemIndex]);
                slotIndex++;
            }
        }
        // Built on first use and cached statically. It sorts by z descending, with z truncated to
        // int, so items whose z differs by less than 1 can compare equal.
        if (depthComparison == null)
        {
            depthComparison = delegate(CircleRotationItem a, CircleRotationItem b)
            {
                Vector3 localPosition = b.panel.transform.localPosition;
                return (int)localPosition.z - (int)a.panel.transform.localPosition.z;
            };
        }
        this.itemSotrList.Sort(depthComparison);
        for (int sortedIndex = 0; sortedIndex < this.itemSotrList.Count; sortedIndex++)
        {
            if (!(this.itemSotrList[sortedIndex].panel == null))
            {
                // Depths run from -Count to -1. Since z = -width * cos, the front item has the
                // lowest z, sorts last and gets -1. Example: 3 items get -3, -2 and -1.
                this.itemSotrList[sortedIndex].panel.depth = sortedIndex - this.itemSotrList.Count;
            }
        }
        if (!this.drag && this.autoMove && !this.autoComplete)
        {
            if (!this.targetCheck)
            {
                this.targetCheck = true;
                float stepAngle = 6.2831855f / (float)activeCount;
                float nearestDistance = 99999f;
                float distance = 99999f;
                int nearestIndex = 0;
                this.targetList.Clear();
                // Candidate targets are the 2n+1 multiples of one step from -2π to 2π. Example: n
                // = 4 gives steps of π/2 and 9 targets.
                for (int targetIndex = 0; targetIndex < activeCount * 2 + 1; targetIndex++)
                {
                    this.targetList.Add(stepAngle * (float)(targetIndex - activeCount));
                }
                for (int targetIndex = 0; targetIndex < this.targetList.Count; targetIndex++)
                {
                    distance = Mathf.Abs(this.angle - this.targetList[targetIndex]);
                    if (nearestDistance > distance)
                    {
                        nearestDistance = distance;
                        nearestIndex = targetIndex;
                        this.targetAngle = this.targetList[targetIndex];
                    }
                }
                // Example: n = 4 and forgiveAngle 0.1 give a threshold of about 0.157. An angle of
                // 0.3 with positive movePower has nearest target 0, which is too far, so the
                // target becomes π/2.
                if (Mathf.Abs(nearestDistance) > stepAngle * this.forgiveAngle)
                {
                    if (this.angle - this.targetAngle > 0f && this.movePower > 0f)
                    {
                        this.targetAngle = this.targetList[(nearestIndex + 1) % this.targetList.Count];
                    }
                    else if (this.angle - this.targetAngle < 0f && this.movePower < 0f)
                    {
                        this.targetAngle = this.targetList[(nearestIndex - 1 + this.targetList.Count) % this.targetList.Count];
                    }
                }
            }
            // Moves autoSpeed per frame and clamps exactly onto the target. Example: a gap of 1.27
            // at 0.05 takes about 26 frames.
            if (this.angle > this.targetAngle)
            {
                this.angle -= this.autoSpeed;
                if (this.angle <= this.targetAngle)
                {
                    this.angle = this.targetAngle;
                    this.autoComplete = true;
                }
            }
            else if (this.angle < this.targetAngle)
            {
                this.angle += this.autoSpeed;
                if (this.angle >= this.targetAngle)
                {
                    this.angle = this.targetAngle;
                    this.autoComplete = true;
                }
            }
            this.AngleCheck();
        }
    }

    /// <summary>
    /// Places item i on the ellipse at x = width * sin, y = -height * cos and z = -width * cos.
    /// Each enabled effect multiplies value by its factor and clamps it to its minimum; scale is
    /// also capped at 1. Example: defaults with cos = 0 give value 0.5, scale 0.5, gray 0.5 and
    /// alpha 0.5.
    /// </summary>
    private void Calc(int i, float sin, float cos)
    {
        this.value = (cos + 1f) / 2f;
        this.pos.x = this.width * sin;
        this.pos.y = -this.height * cos;
        this.pos.z = -this.width * cos;
        this.itemList[i].panel.transform.localPosition = this.pos;
        if (this.scale)
        {
            float itemScale = this.value * this.scaleScale;
            if (itemScale > 1f)
            {
                itemScale = 1f;
            }
            else if (itemScale < this.scaleMin)
            {
                itemScale = this.scaleMin;
            }
            this.itemList[i].scaleObject.transform.localScale = Vector3.one * itemScale;
        }
        if (this.gray)
        {
            float grayLevel = this.value * this.grayScale;
            if (grayLevel < this.grayMin)
            {
                grayLevel = this.grayMin;
            }
            // Color's three-argument constructor sets alpha to 1. The alpha step below runs after
            // this one and writes the sprite's alpha when enabled.
            this.itemList[i].sprite.color = new Color(grayLevel, grayLevel, grayLevel);
        }
        if (this.alpha)
        {
            float itemAlpha = this.value * this.alphaScale;
            if (itemAlpha < this.alphaMin)
            {
                itemAlpha = this.alphaMin;
            }
            this.itemList[i].sprite.alpha = itemAlpha;
        }
        if (this.frontDisp && this.itemList[i].frontDisp != null)
        {
            float frontAlpha = this.value * this.frontAlphaScale - this.frontAlphaMinus;
            if (frontAlpha < this.frontAlphaMin)
            {
                frontAlpha = this.frontAlphaMin;
            }
            this.itemList[i].frontDisp.alpha = frontAlpha;
        }
    }

    /// <summary>
    /// Pressing clears the snap state so the next release chooses a fresh target, and resets
    /// movePower so it measures only this drag.
    /// </summary>
    public void OnPress(bool isDown)
    {
        for (int i = 0; i < CircleRotation.InvalidObjectList.Count; i++)
        {
            if (!(CircleRotation.InvalidObjectList[i] == null))
            {
                CircleRotation.InvalidObjectList[i].enabled = !isDown;
            }
        }
        this.drag = isDown;
        if (isDown)
        {
            this.autoComplete = false;
            this.targetCheck = false;
            this.movePower = 0f;
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if (this.onlyMode)
        {
            return;
        }
        // Horizontal movement only. Example: speed 0.01 and 30 pixels add 0.3 radians.
        this.angle += delta.x * this.speed;
        this.movePower += delta.x * this.speed;
        this.AngleCheck();
    }

    /// <summary>
    /// Wraps by one turn only, which is enough for per-frame changes smaller than 2π.
    /// </summary>
    private void AngleCheck()
    {
        if (this.angle >= 6.2831855f)
        {
            this.angle -= 6.2831855f;
        }
        else if (this.angle <= -6.2831855f)
        {
            this.angle += 6.2831855f;
        }
    }

    private void ChangeAutoMove()
    {
        this.autoMove = !this.autoMove;
    }

    /// <summary>
    /// Deferred to the next Update, which first remaps the index against the inactive items.
    /// </summary>
    public void SetAngleFromIndexLater(int index)
    {
        this.setAngleFromIndex = index;
    }

    /// <summary>
    /// Slot k sits at k * step + angle, so setting angle to -k * step brings it to the front.
    /// Example: itemCount 4 and index 1 give an angle of -π/2. Negative or out-of-range indexes
    /// leave the angle unchanged.
    /// </summary>
    public void SetAngleFromIndex(int itemCount)
    {
        if (itemCount <= this.setAngleFromIndex || this.setAngleFromIndex < 0)
        {
            return;
        }
        float stepAngle = 6.2831855f / (float)itemCount;
        this.angle = stepAngle * (float)(-(float)this.setAngleFromIndex);
    }

    /// <summary>
    /// Shared by all instances and created lazily in Update.
    /// </summary>
    private static Comparison<CircleRotationItem> depthComparison;
}
