/*
 * Chooses which love-maxed cage cat supplies the cat skill, shows that skill's cooldown on a
 * button, and builds a single-column list of cat icons for the selection window. Start calls
 * CheckLoveMax once and stores the result in the static UseCat, which Update reads every frame to
 * tint the button and print the remaining time. The chosen cat is remembered across sessions in
 * PlayerPrefs as an item_id and state03 pair, which CheckLoveMax both reads and rewrites. Open
 * builds the icons once through CreateCatIcon, which hands each matching cage cat to
 * CheckAddCatIconList for filtering and cloning from catIconBase.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerPrefsExtension;

public class CatSkillSelectWindow : MonoBehaviour {

#region Public Property

    /// <summary>
    /// Item id of the remembered skill cat, or -1 when nothing has been stored yet.
    /// </summary>
    public int SaveSkillCatNo
    {
        get
        {
            return PlayerPrefs.GetInt(SaveSkillCatNoKey, -1);
        }
        set
        {
            PlayerPrefs.SetInt(SaveSkillCatNoKey, value);
        }
    }

    /// <summary>
    /// Identity (state03) of the remembered skill cat, or -1 when unset; a cat counts as remembered
    /// only when both this and SaveSkillCatNo match it.
    /// </summary>
    public int SaveSkillCatIdentity
    {
        get
        {
            return PlayerPrefs.GetInt(SaveSkillCatIdentityKey, -1);
        }
        set
        {
            PlayerPrefs.SetInt(SaveSkillCatIdentityKey, value);
        }
    }
#endregion

   bool use;

   public CatIcon catIconBase;

   public MessageWindow catSelectWindow;

   public GameObject catSkillObject;

   public CatManager catSkillButton;

   /// <summary>
   /// Set by the first CreateCatIcon call, so later calls keep the existing icons instead of
   /// cloning a second set.
   /// </summary>
   bool create = false;

   public List<CatIcon> catIconList = new List<CatIcon> ();

   /// <summary>
   /// Static so other windows can read the current skill cat; Start clears it before choosing
   /// again.
   /// </summary>
   public static Tbl_User_Item UseCat;

   /// <summary>
   /// When true, both the skill-cat choice and the icon list only take cats whose love is maxed.
   /// </summary>
   bool loveMaxOnly = true;

   public bool coolTime;

   public UILabel restTimeLabel;



   int cageNo;



   const string SaveSkillCatNoKey = "SaveSkillCatNoKey";

   const string SaveSkillCatIdentityKey = "SaveSkillCatIdentityKey";

   /// <summary>
   /// Icons per row; with 1, catIconList.Count / Row equals the icon index, so each icon takes its
   /// own row.
   /// </summary>
   const int Row = 1;

   const float DistanceX = 0.0f;

   const float DistanceY = 140;

   Vector3 pos;

   Vector3 scl;

   void Start(){
      // Cleared first so a cat chosen in an earlier scene is not kept when no cat qualifies now.
      UseCat = null;

      Tbl_User_Item item = null;
      // The cage is searched only when at least ten stage entries exist and use is set; otherwise
      // item stays null and the skill button and object are hidden.
      if (SaveData.instance.data.stageStars.Count >= 10 && use) {
         item = CheckLoveMax ();
      }

      if (item == null) {
         catSkillButton.gameObject.SetActive (false);
         catSkillObject.gameObject.SetActive (false);
      } else {
         UseCat = item;
         catSkillButton.SetCat (item, true);
      }
   }

   void Open(){
      CreateCatIcon ();

      catSelectWindow.openFlag = true;
   }

   void Update(){
      if (catSkillButton == null || UseCat == null) {
         return;
      }

      catSelectWindow.text = LocalizationCustom.Get ("319", LocalizationCustom.LocalizeType.Normal);

      // Seconds left on the skill cooldown; any value above zero means the skill is still cooling
      // down.
      float skillCoolTime = 0f;
      if (UseCat != null) {
         skillCoolTime = SaveData.instance.GetSkillCoolTime (UseCat.item_id, UseCat.state03);
         coolTime = skillCoolTime > 0f ? true : false;
      } else {
         coolTime = false;
      }

      // Full opacity only when the skill is off cooldown and state07 is positive; otherwise the
      // sprite is drawn at half alpha.
      catSkillButton.catSprite.color = new Color (1f, 1f, 1f, (!coolTime && UseCat.state07 > 0) ? 1f : 0.5f);

      // Builds hh:mm:ss from seconds, e.g. 3725 gives 3725/3600 = 1 → "01", 62 % 60 = 2 → "02",
      // 3725 % 60 = 5 → "05", so "01:02:05".
      string calcRestTime = ((int)(skillCoolTime / 60 / 60)).ToString ("00")
                          + ":" + ((int)(skillCoolTime / 60) % 60).ToString ("00")
                          + ":" + ((int)skillCoolTime % 60).ToString ("00");
      restTimeLabel.text = coolTime ? calcRestTime : string.Empty;
   }


   /// <summary>
   /// Returns the cage cat to use, in this order: the remembered cat if it is still in the filtered
   /// list, else the first cat with state07 above zero, else the first non-null cat, else null. The
   /// last two cases overwrite the remembered pair so the same cat is picked next time.
   /// </summary>
   Tbl_User_Item CheckLoveMax(){
      List<Tbl_User_Item> datas = CageManager.GetCageCats (cageNo);
      List<Tbl_User_Item> loveMaxCatList = new List<Tbl_User_Item> ();

      Mst_Cat mstCat = null;
      if (loveMaxOnly) {
         int i = 0, max = datas.Count;
         for (; i < max; i++) {
            if (datas [i] == null) {
               continue;
            }

            // Cats whose use_flag marks them as deleted are left out of the choice.
            if (datas[i] != null && datas[i].use_flag == (int)CatManager.IconType.Delete) {
               continue;
            }

            mstCat = SaveData.instance.SearchCat (datas [i].item_id);

            if (CatManager.CheckLoveMax (datas [i].state01, datas [i].state02,
               datas [i].item_id, datas [i].state03, mstCat.need_stroke, mstCat.need_eat)) {

               loveMaxCatList.Add (datas [i]);
            }
         }
      } else {
         loveMaxCatList = datas;
      }

      // The remembered pair only counts when both halves were stored; a match returns without
      // rewriting PlayerPrefs.
      if (SaveSkillCatNo != -1 && SaveSkillCatIdentity != -1) {
         int i = 0, max = loveMaxCatList.Count;
         for (; i < max; i++) {
            if (loveMaxCatList [i] == null) {
               continue;
            }
            if (loveMaxCatList [i].item_id == SaveSkillCatNo && loveMaxCatList [i].state03 == SaveSkillCatIdentity) {
               return loveMaxCatList [i];
            }
         }
      }

      int k = 0, count = loveMaxCatList.Count;
      for (; k < count; k++) {
         if (loveMaxCatList[k] == null) {
            continue;
         }
         if (loveMaxCatList[k].state07 > 0) {
            SaveSkillCatNo = loveMaxCatList [k].item_id;
            SaveSkillCatIdentity = loveMaxCatList [k].state03;
            return loveMaxCatList [k];
         }
      }

      int j = 0, count1 = loveMaxCatList.Count;
      for (; j < count1; j++) {
         if (loveMaxCatList[j] == null) {
            continue;
         }
         SaveSkillCatNo = loveMaxCatList [j].item_id;
         SaveSkillCatIdentity = loveMaxCatList [j].state03;
         return loveMaxCatList [j];
      }

      return null;
   }

   public void CreateCatIcon(){
      if (create) {
         return;
      }

      // Set before building so a second call returns early even if this one adds no icons.
      create = true;

      catIconList.Clear ();

      CatIcon copy = null;

      float iconStartX = 0f;

      float iconStartY = catIconBase.transform.localPosition.y;

      // The template is shown while cloning and hidden again at the end, so only the clones stay
      // visible.
      catIconBase.gameObject.SetActive (true);

      List<Tbl_User_Item> datas = CageManager.GetCageCats (cageNo);

      Tbl_User_Item tbl_cat = null;

      bool openFlag = false;

      // Walks cat numbers 1 to CatMax, so icons are ordered by cat number rather than by cage
      // order; each cage entry with that item_id gets its own icon.
      int i = 0, max = CatManager.CatMax;
      for (; i < max; i++) {
         openFlag = false;

         tbl_cat = null;

         int j = 0, count = datas.Count;
         for (; j < count; j++) {
            if (datas[j] == null) {
               continue;
            }
            if (datas[j].item_id == i + 1) {
               tbl_cat = datas[j];

               openFlag = true;

               CheckAddCatIconList (copy, tbl_cat, i + 1, openFlag, iconStartX, iconStartY);
            }
         }
      }

      catIconBase.gameObject.SetActive (false);
   }

   /// <summary>
   /// Clones catIconBase for one cage cat and appends it to catIconList, unless the cat is deleted,
   /// fails the master-data stage check, or isn't love-maxed while loveMaxOnly is set.
   /// </summary>
   void CheckAddCatIconList(CatIcon copy, Tbl_User_Item tbl_cat, int catNo, bool openFlag, float iconStartX, float iconStartY){
      bool add = true;

      int stageNo = -1;

      Mst_Cat mstCat = null;

      if (tbl_cat != null && tbl_cat.use_flag == (int)CatManager.IconType.Delete){
         return;
      }

      // Finds the master row whose id equals catNo; a stage_no of -1 rejects the cat only when
      // openFlag is false.
      int i = 0, count = SaveData.instance.mst_catList.Count;
      for (; i < count; i++){
         if (SaveData.instance.mst_catList [i].id == catNo){
            if (SaveData.instance.mst_catList [i].stage_no == -1 && !openFlag){
               add = false;
            } else {
               add = true;
            }
            stageNo = SaveData.instance.mst_catList [i].stage_no;
            mstCat = SaveData.instance.mst_catList [i];
            break;
         }
      }

      if (!add) {
         return;
      }

      if (loveMaxOnly && !CatManager.CheckLoveMax(
         tbl_cat.state01, tbl_cat.state02, tbl_cat.item_id, tbl_cat.state03, mstCat.need_stroke, mstCat.need_eat)) {
         return;
      }

      // Name, parent, scale and rotation are copied from the template so the clone sits in the
      // same container and looks the same.
      copy = Instantiate (catIconBase) as CatIcon;

      copy.transform.name = "CatIcon" + catNo;

      copy.transform.parent = catIconBase.transform.parent;

      copy.transform.localScale = catIconBase.transform.localScale;

      copy.transform.localEulerAngles = catIconBase.transform.localEulerAngles;



      pos = catIconBase.transform.localPosition;

      // Rows stack downward from the template's y, e.g. the third icon (Count 2) sits at
      // iconStartY - 140 * 2 = iconStartY - 280.
      pos.y = iconStartY - DistanceY * (catIconList.Count / Row);

      copy.transform.localPosition = pos;

      copy.catManager.catNo = catNo;

      copy.catManager.iconFlag = true;




      copy.nameLabel.text = string.Empty;

      // Cat-specific data is filled only for an open icon; otherwise the icon keeps an empty name.
      if (openFlag){
         copy.catManager.identityNo = tbl_cat.state03;

         copy.transform.name += "_" + copy.catManager.identityNo;

         // state04 is treated as a percentage scale, e.g. 50 gives 0.5; zero or negative values
         // leave the icon's scale as it is.
         if (tbl_cat.state04 > 0) {
            copy.catManager.scale = (float)tbl_cat.state04 / 100f;
         }

         copy.useFlag = tbl_cat.use_flag;

         copy.nameLabel.text = tbl_cat.name;

         // A nonzero state04 below 100 marks the cat as a baby and shows the baby sprite.
         if (tbl_cat.state04 != 0 && tbl_cat.state04 < 100){
            copy.babySprite.gameObject.SetActive (true);
         }

         if (CatManager.CheckLoveMax (tbl_cat.state01, tbl_cat.state02,
            tbl_cat.item_id, tbl_cat.state03, mstCat.need_stroke, mstCat.need_eat)) {
            copy.loveSprite.gameObject.SetActive (true);

            copy.loveMaxLabel.gameObject.SetActive (true);
         } else {
            copy.loveMaxLabel.gameObject.SetActive (false);
         }

         // The love meter fill comes from the same stroke and eat counts used by the love-max
         // check.
         copy.loveMeterSprite.fillAmount = CatManager.CheckLoveFillAmount (
            tbl_cat.state01, tbl_cat.state02, tbl_cat.item_id, tbl_cat.state03, mstCat.need_stroke, mstCat.need_eat);

         copy.item = tbl_cat;

         copy.mstCat = mstCat;
      }

      copy.gameObject.SetActive (true);

      catIconList.Add (copy);
   }
}
