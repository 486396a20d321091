/*
 * Shows one cat entry from a user item record as a selectable button and reports the record back
 * to a caller-supplied callback when the button is clicked. SetInfo fills the sprite, lock, baby
 * icon and order flag and keeps the record that Click later passes on.
 */
using UnityEngine;
using Extensions;

public class CareSelectButton : MonoBehaviour {

    [SerializeField]
    UISprite catSprite;

    [SerializeField]
    GameObject orderFlag;

    [SerializeField]
    GameObject lockObject;

    [SerializeField]
    UISprite babyIcon;

    [SerializeField]
    BoxCollider buttonCollider;

    Tbl_User_Item catData;

    public System.Action<Tbl_User_Item> clickAction;

    public void SetInfo(Tbl_User_Item catData, bool isOrder) 
    {
        catSprite.spriteName = CatManager.GetImageNameNGUI(catData.item_id);

        // A locked entry shows the lock overlay and also has its collider turned off, so it cannot
        // be clicked at all.
        bool isLock = SaveData.instance.CheckRunKitchen(catData.item_id, catData.state03);
        lockObject.SetActive(isLock);
        buttonCollider.enabled = !isLock;

        float size = 1f;
        if (babyIcon != null)
        {
            babyIcon.gameObject.SetActive(catData.state05 > 0);
            if (babyIcon.gameObject.activeSelf)
            {
                // A state05 of 1 picks one icon at full size. Any other positive value picks the
                // other icon and shrinks the cat sprite to 0.7.
                if(catData.state05==1){
                    babyIcon.spriteName = "BabyRoom_Icon2";
                }else{
                    babyIcon.spriteName = "BabyRoom_Icon";

                    size = 0.7f;
                }
            }
        }
        catSprite.transform.SetLocalScale(size);

        orderFlag.SetActive(isOrder);

        // The record is kept for Click. Before the first SetInfo, Click passes null to the
        // callback.
        this.catData = catData;                                         
    }

    public void Click()
    {
        if(clickAction != null){
            clickAction(catData);
        }
    }


}
