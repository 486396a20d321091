/*
 * Shows the unlock window for a cat skill, charges coins for it, and shows or hides a hint balloon
 * until the player has a cat skill unlocked. OpenUnlockWindow copies the tapped icon's state into
 * the window's own icon and records the price and the tapped icon. Unlock relies on those values,
 * so OpenUnlockWindow must run before it. When coins run short, Unlock opens the coin shop
 * instead.
 */
using UnityEngine;
using PlayerPrefsExtension;

public class CatSkillUnlockWindow : MonoBehaviour {

#region Public Property

   /// <summary>
   /// Persisted in PlayerPrefs as 1 or 0; the setter only ever writes 1, so setting false through
   /// this property leaves the stored value unchanged.
   /// </summary>
   public bool SaveSkillCatTap
   {
      get
      {
         return PlayerPrefs.GetInt (SaveSkillCatTapKey, 0) == 1;
      }
      set
      {
         if (value) {
            PlayerPrefs.SetInt (SaveSkillCatTapKey, 1);
         }
      }
   }
#endregion

   public MessageWindow unlockWindow;

   public MessageWindow coinShopWindow;

   public CatIcon unlockCatIcon;

   public UILabel coinValueLabel;

   int unlockValue;

   CatIcon selectCatIcon;

   const string SaveSkillCatTapKey = "SaveSkillCatTapKey";
   public GameObject baloon;

   void Update(){
      // Once the skill cat chosen by CatSkillSelectWindow is unlocked (state07 above zero), the
      // flag is stored and the balloon is hidden from then on.
      if (CatSkillSelectWindow.UseCat != null && CatSkillSelectWindow.UseCat.state07 > 0 && !SaveSkillCatTap) {
         SaveSkillCatTap = true;
      }

      if (baloon != null) {
         baloon.SetActive (!SaveSkillCatTap);
      }
   }

   /// <summary>
   /// Mirrors the tapped icon's master data, record, catManager settings, name and sprite states
   /// onto unlockCatIcon, then opens the window with the price taken from the cat's skill_value.
   /// </summary>
   public void OpenUnlockWindow(CatIcon catIcon){
      unlockCatIcon.mstCat = catIcon.mstCat;
      unlockCatIcon.item = catIcon.item;

      unlockCatIcon.catManager.catNo = catIcon.catManager.catNo;
      unlockCatIcon.catManager.identityNo = catIcon.catManager.identityNo;
      unlockCatIcon.catManager.scale = catIcon.catManager.scale;
      unlockCatIcon.catManager.nonWall = true;
      unlockCatIcon.catManager.iconFlag = true;

      unlockCatIcon.catManager.ChangeAtlas (unlockCatIcon.catManager.catNo, unlockCatIcon.catManager.identityNo);

      unlockCatIcon.nameLabel.text = catIcon.nameLabel.text;

      unlockCatIcon.babySprite.gameObject.SetActive (catIcon.babySprite.gameObject.activeSelf);

      unlockCatIcon.loveSprite.gameObject.SetActive (catIcon.loveSprite.gameObject.activeSelf);

      unlockWindow.text = LocalizationCustom.Get ("252", LocalizationCustom.LocalizeType.Normal);

      unlockWindow.openFlag = true;

      // The price falls back to 0 when the icon has no master data.
      unlockValue = 0;
      if (catIcon.mstCat != null) {
         unlockValue += catIcon.mstCat.skill_value;
      }

      coinValueLabel.text = "x" + unlockValue;

      selectCatIcon = catIcon;
   }

   public void Unlock(){
      // Not enough coins opens the coin shop and leaves the unlock window open; the price is
      // checked but not taken.
      if (SaveData.instance.data.coinNum < unlockValue) {
         coinShopWindow.openFlag = true;
      } else {
         SaveData.instance.data.coinNum -= unlockValue;

         SaveData.instance.oRMAccess.UnlockSkill (
            ORMAccess.CategoryType.Cat,
            unlockCatIcon.item.item_id,
            unlockCatIcon.item.state03);

         // state07 = 1 marks the skill as unlocked on the selected icon's record, which the
         // selection window and balloon read.
         selectCatIcon.item.state07 = 1;

         SaveData.instance.Save ();

         int skillId = 0;
         int skillScoreId = 0;
         if (selectCatIcon != null && selectCatIcon.mstCat != null) {
            skillId = selectCatIcon.mstCat.skill_id;
            skillScoreId = selectCatIcon.mstCat.skill_score_id;
         }

         // Reports the spend with coin totals before and after, e.g. 500 coins and a price of 120
         // leave 380 and report 500 and 380.
         BuyDiamondWindow.SendUserItemsData (
            (int)DefinitionConsumption.ConsumptionCategory.Cat,
            (int)DefinitionConsumption.ConsumptionName.CatSkillUnlock,
            0,
            selectCatIcon.mstCat != null ? selectCatIcon.mstCat.id : 0,
            skillId,
            skillScoreId,
            unlockValue,
            SaveData.instance.data.coinNum + unlockValue,
            SaveData.instance.data.coinNum);
         unlockWindow.openFlag = false;
      }
   }
}
