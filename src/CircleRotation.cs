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

    public bool onlyMode;
    public int onlyIndex = -1;
    private Vector3 pos;
    private float sin;
    private float cos;
    private float value;
    private bool drag;
    private bool autoComplete;
    private bool targetCheck;
    private float targetAngle;
    private float movePower;
    private List<CircleRotationItem> itemSotrList = new List<CircleRotationItem>();
    public static List<MonoBehaviour> InvalidObjectList = new List<MonoBehaviour>();

    [SerializeField]
    private bool autoMove = true;

    [SerializeField]
    private float forgiveAngle = 0.1f;

    private List<float> targetList = new List<float>();
    private int setAngleFromIndex = -1;

    private void Update()
    {
        if (this.itemList == null || this.itemList.Count <= 0)
        {
            return;
        }
        int num = 0;
        int num2 = -1;
        for (int i = 0; i < this.itemList.Count; i++)
        {
            if (!(this.itemList[i].sprite == null) && ((Component)this.itemList[i].sprite).gameObject.activeSelf && !(this.itemList[i].panel == null))
            {
                num++;
                num2 = i;
            }
        }
        if (num <= 0)
        {
            return;
        }
        if (num == 1)
        {
            this.onlyMode = true;
            this.onlyIndex = num2;
        }
        if (this.setAngleFromIndex != -1)
        {
            for (int j = this.itemList.Count - 1; j >= 0; j--)
            {
                if (this.itemList[j].sprite == null || !((Component)this.itemList[j].sprite).gameObject.activeSelf || this.itemList[j].panel == null)
                {
                    if (this.setAngleFromIndex > j)
                    {
                        this.setAngleFromIndex--;
                    }
                    else if (this.setAngleFromIndex == j)
                    {
                        this.setAngleFromIndex = -1;
                    }
                }
            }
            this.SetAngleFromIndex(num);
            this.setAngleFromIndex = -1;
        }
        if (this.onlyMode && this.onlyIndex >= 0 && this.itemList != null && this.itemList.Count > this.onlyIndex)
        {
            for (int k = 0; k < this.itemList.Count; k++)
            {
                if (!(this.itemList[k].sprite == null) && !(this.itemList[k].panel == null) && !(this.itemList[k].scaleObject == null))
                {
                    if (this.onlyIndex != k)
                    {
                        ((Component)this.itemList[k].panel).gameObject.SetActive(false);
                    }
                    else
                    {
                        ((Component)this.itemList[k].panel).gameObject.SetActive(true);
                        this.sin = Mathf.Sin(0f);
                        this.cos = Mathf.Cos(0f);
                        this.Calc(k, this.sin, this.cos);
                    }
                    this.itemList[k].index = k;
                }
            }
            return;
        }
        this.itemSotrList.Clear();
        int num3 = 0;
        for (int l = 0; l < this.itemList.Count; l++)
        {
            if (!(this.itemList[l].sprite == null) && !(this.itemList[l].panel == null))
            {
                if (((Component)this.itemList[l].sprite).gameObject.activeSelf)
                {
                    ((Component)this.itemList[l].panel).gameObject.SetActive(true);
                }
                else
                {
                    continue;
                }
                this.sin = Mathf.Sin(6.2831855f * ((float)num3 / (float)num) + this.angle);
                this.cos = Mathf.Cos(6.2831855f * ((float)num3 / (float)num) + this.angle);
                this.Calc(l, this.sin, this.cos);
                this.itemList[l].index = l;
                this.itemSotrList.Add(this.itemList[l]);
                num3++;
            }
        }
        if (depthComparison == null)
        {
            depthComparison = delegate(CircleRotationItem a, CircleRotationItem b)
            {
                Vector3 localPosition = b.panel.transform.localPosition;
                return (int)localPosition.z - (int)a.panel.transform.localPosition.z;
            };
        }
        this.itemSotrList.Sort(depthComparison);
        for (int m = 0; m < this.itemSotrList.Count; m++)
        {
            if (!(this.itemSotrList[m].panel == null))
            {
                this.itemSotrList[m].panel.depth = m - this.itemSotrList.Count;
            }
        }
        if (!this.drag && this.autoMove && !this.autoComplete)
        {
            if (!this.targetCheck)
            {
                this.targetCheck = true;
                float num4 = 6.2831855f / (float)num;
                float num5 = 99999f;
                float num6 = 99999f;
                int num7 = 0;
                this.targetList.Clear();
                for (int n = 0; n < num * 2 + 1; n++)
                {
                    this.targetList.Add(num4 * (float)(n - num));
                }
                for (int num8 = 0; num8 < this.targetList.Count; num8++)
                {
                    num6 = Mathf.Abs(this.angle - this.targetList[num8]);
                    if (num5 > num6)
                    {
                        num5 = num6;
                        num7 = num8;
                        this.targetAngle = this.targetList[num8];
                    }
                }
                if (Mathf.Abs(num5) > num4 * this.forgiveAngle)
                {
                    if (this.angle - this.targetAngle > 0f && this.movePower > 0f)
                    {
                        this.targetAngle = this.targetList[(num7 + 1) % this.targetList.Count];
                    }
                    else if (this.angle - this.targetAngle < 0f && this.movePower < 0f)
                    {
                        this.targetAngle = this.targetList[(num7 - 1 + this.targetList.Count) % this.targetList.Count];
                    }
                }
            }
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

    private void Calc(int i, float sin, float cos)
    {
        this.value = (cos + 1f) / 2f;
        this.pos.x = this.width * sin;
        this.pos.y = -this.height * cos;
        this.pos.z = -this.width * cos;
        ((Component)this.itemList[i].panel).transform.localPosition = this.pos;
        if (this.scale)
        {
            float num = this.value * this.scaleScale;
            if (num > 1f)
            {
                num = 1f;
            }
            else if (num < this.scaleMin)
            {
                num = this.scaleMin;
            }
            this.itemList[i].scaleObject.transform.localScale = Vector3.one * num;
        }
        if (this.gray)
        {
            float num2 = this.value * this.grayScale;
            if (num2 < this.grayMin)
            {
                num2 = this.grayMin;
            }
            this.itemList[i].sprite.color = new Color(num2, num2, num2);
        }
        if (this.alpha)
        {
            float num3 = this.value * this.alphaScale;
            if (num3 < this.alphaMin)
            {
                num3 = this.alphaMin;
            }
            this.itemList[i].sprite.alpha = num3;
        }
        if (this.frontDisp && this.itemList[i].frontDisp != null)
        {
            float num4 = this.value * this.frontAlphaScale - this.frontAlphaMinus;
            if (num4 < this.frontAlphaMin)
            {
                num4 = this.frontAlphaMin;
            }
            this.itemList[i].frontDisp.alpha = num4;
        }
    }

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
        this.angle += delta.x * this.speed;
        this.movePower += delta.x * this.speed;
        this.AngleCheck();
    }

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

    public void SetAngleFromIndexLater(int index)
    {
        this.setAngleFromIndex = index;
    }

    public void SetAngleFromIndex(int itemCount)
    {
        if (itemCount <= this.setAngleFromIndex || this.setAngleFromIndex < 0)
        {
            return;
        }
        float num = 6.2831855f / (float)itemCount;
        this.angle = num * (float)(-(float)this.setAngleFromIndex);
    }

    private static Comparison<CircleRotationItem> depthComparison;
}
