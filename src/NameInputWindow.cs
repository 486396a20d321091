/*
 * Runs the name-entry window for the player's own name, a cat's name or a guild name, chosen by
 * the Open, OpenCatName and OpenGuildName entry points. Each entry point sets nameWork to the
 * current name and sets the mode flags, and InitText reads those flags to pick the title and
 * placeholder. SaveUserName compares the input with nameWork and, when it differs, writes it to
 * the matching store. During the city tutorial the window fills in a random name and, once closed,
 * moves on to the initial animal selection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using PlayerPrefsExtension;

public class NameInputWindow : MonoBehaviour {

#region Public Property

   /// <summary>
   /// 名前入力済みかどうか（true:入力済, false:未入力）
   /// </summary>
   public static bool AlreadyNameInputFlag {
      get {
         // PlayerPrefsの名前入力済みFLGが 0 で、
         // アプリ側で名前入力済みであれば、PlayerPrefsの状態を1に変更しておく.
         if (SaveData.instance != null
             && SaveData.instance.data != null
             && !string.IsNullOrEmpty(SaveData.instance.data.userName)
             && PlayerPrefs.GetInt(AlreadyNameInputFlag_SaveKey, 0) == 0) {
            PlayerPrefs.SetInt(AlreadyNameInputFlag_SaveKey, 1);
         }

         return PlayerPrefs.GetInt(AlreadyNameInputFlag_SaveKey, 0) == 1;
      }
      // The setter is empty; the flag is only changed through PlayerPrefs, in this getter and in
      // SaveUserName.
      private set { }
   }
#endregion

   public UIInput inputName;

   public MessageWindow window;

   public UILabel titleText;

   public bool catNameFlag;

   public bool babyCatNameFlag;

   [SerializeField]
   bool guildNameFlag;

   [SerializeField]
   GuildManager guildManager;

   public HelpManager catHelpManager;

   /// <summary>
   /// Name shown when the window opened; SaveUserName treats an unchanged input as nothing to save.
   /// </summary>
   string nameWork;


   const string AlreadyNameInputFlag_SaveKey = "AlreadyNameInputFlag";

   int catNo = -1;
   int identityNo = -1;


   /// <summary>
   /// ClickRandom joins one entry from a first list with one from the matching second list, giving
   /// up to 100 combinations per language.
   /// </summary>
   string[] name1Jp = { "ハムハム", "ハムスター", "ハム", "はむはむ", "ひまわり", "ハムレス", "ハムちゃん", "もふもふ", "わくわく", "はむ" };

   string[] name2Jp = { "のお家", "ひろば", "広場", "のおにわ", "村", "ランド", "レストラン", "パーク", "ライフ", "らいふ" };

   string[] name1En = { "cute", "ham", "kawaii", "love", "eat", "hamham", "Ham", "yummy ", "cute", "wonder" };

   string[] name2En = { " life", " park", " room", " Park", " cute", " love", " home", " land", " Land", " farm" };

   [SerializeField]
   GameObject iconObject;
   [SerializeField]
   GameObject iconLabelObject;
   [SerializeField]
   GameObject nameObject;
   [SerializeField]
   GameObject randomObject;
   [SerializeField]
   InitialAnimalWindow _initialAnimalWindow;

   [SerializeField]
   UISprite favoriteIcon;


   public void Start(){
      nameWork = string.Empty;

      inputName.text = nameWork;

      InitText();
   }

   void Update()
   {
      UpdateFavoriteAnimal();
   }

   void SaveUserName(){

      // Empty input is rejected outright for player and guild names.
      if (!catNameFlag && inputName.text == string.Empty) {
         return;
      }

      // Input made only of half-width or full-width spaces is rejected; an empty value also lands
      // here, because the loop never runs and spaceFlag stays true.
      bool spaceFlag = true;
      for (int i = 0, max = inputName.value.Length; i < max; i++) {
         if (inputName.value [i] != ' ' && inputName.value[i] != '　') {
            spaceFlag = false;
            break;
         }
      }
      if (spaceFlag) {
         return;
      }

      window.Close();

      // An unchanged name saves nothing; when naming a baby cat, the scene is still reloaded with
      // the cat selection window set to open.
      if (nameWork == inputName.text)
      {
         if (babyCatNameFlag) {
            CatSelectWindow.CatSelectOpenFlag = true;
            SceneManager2.instance.Load (SceneManager.GetActiveScene().name);
         }
         return;
      }

      // Guild names go to the guild manager only and skip the save below.
      if (guildNameFlag) {
         if (guildManager != null) {
            guildManager.GuildGen (inputName.text);
         }
      }
      else
      {
         // A player name also refreshes the user status and marks the name as entered in
         // PlayerPrefs, which AlreadyNameInputFlag reads.
         if (!catNameFlag) {
            SaveData.instance.data.userName = inputName.text;

            MainManager.instance.InitUserStatus();

            // PlayerPrefsを名前入力済にしておく.
            PlayerPrefs.SetInt(AlreadyNameInputFlag_SaveKey, 1);
         }
         else{
            SaveData.instance.oRMAccess.UpdateName (
               ORMAccess.CategoryType.Cat,
               catNo,
               identityNo,
               inputName.text);
         }

         SaveData.instance.Save();

         if (babyCatNameFlag) {
            CatSelectWindow.CatSelectOpenFlag = true;
            SceneManager2.instance.Load (SceneManager.GetActiveScene().name);
         }
      }
   }

   /// <summary>
   /// Picks the placeholder and title texts for the current mode: player name, with a different
   /// title when catFlag is set outside guild mode, or cat name, with a different title for baby
   /// cats.
   /// </summary>
   void InitText(){
      if (!catNameFlag) {
         inputName.defaultText = LocalizationCustom.Get ("472", LocalizationCustom.LocalizeType.Normal);
         if (MainManager.instance.catFlag && !guildNameFlag) {
            titleText.text = LocalizationCustom.Get ("473", LocalizationCustom.LocalizeType.Normal);
         } else {
            titleText.text = LocalizationCustom.Get ("474", LocalizationCustom.LocalizeType.Normal);
         }
      } else {
         inputName.defaultText = LocalizationCustom.Get ("475", LocalizationCustom.LocalizeType.Normal);
         if (babyCatNameFlag) {
            titleText.text = LocalizationCustom.Get ("476", LocalizationCustom.LocalizeType.Normal);
         } else {
            titleText.text = LocalizationCustom.Get ("477", LocalizationCustom.LocalizeType.Normal);
         }
      }
   }


   public void Open(){
      // Player-name mode, opened with the current user name.
      this.transform.SetLocalPositionZ (-150f);

      nameWork = SaveData.instance.data.userName;
      inputName.text = nameWork;
      catNameFlag = false;
      InitText();

      window.Open ();
      window.closeFinishMethodList.Clear();

      // In the tutorial, closing the window triggers Tutorial and a random name is filled in. The
      // icon is hidden, the name field moves to y 0, and the random button is shown.
      if (CityTutorial.Tutorial) {
         window.closeFinishMethodList.Add (new CallMethod (this.gameObject, "Tutorial"));
         ClickRandom ();
      }
      iconObject.SetActive (!CityTutorial.Tutorial);
      nameObject.transform.SetLocalPositionY (CityTutorial.Tutorial ? 0 : 80);
      randomObject.SetActive (CityTutorial.Tutorial);
   }

   /// <summary>
   /// Cat-name mode; the catNo and identityNo stored here are used by SaveUserName and by the
   /// favorite icon.
   /// </summary>
   public void OpenCatName(int catNo, int identityNo){
      this.transform.SetLocalPositionZ (-200f);
      Tbl_User_Item tbl_cat = SaveData.instance.oRMAccess.GetDataItemOne (ORMAccess.CategoryType.Cat, catNo, identityNo);

      nameWork = tbl_cat.name;
      this.catNo = catNo;
      this.identityNo = identityNo;

      catNameFlag = true;
      inputName.text = nameWork;
      InitText();

      if (iconLabelObject != null) {
         iconLabelObject.SetActive (false);
      }
      randomObject.SetActive (false);
      window.Open ();
   }

   public void OpenGuildName(){
      nameWork = string.Empty;

      inputName.text = nameWork;
      InitText();
      window.Open ();
   }

   /// <summary>
   /// Opens the initial animal selection and clears the close callbacks so this runs once.
   /// </summary>
   void Tutorial(){
      _initialAnimalWindow.OpenSelect();
      window.closeFinishMethodList.Clear();
   }

   /// <summary>
   /// Called each frame so the icon follows the current mode: the player's favorite animal, or the
   /// cat being named.
   /// </summary>
   void UpdateFavoriteAnimal()
   {
      if(favoriteIcon == null)
      {
         return;
      }

      if(!catNameFlag)
      {
         // Sprite names follow the pattern chara_<id>_1, e.g. id 3 gives "chara_3_1".
         favoriteIcon.spriteName = "chara_" + SaveData.instance.data.favoriteAnimalId + "_1";
      }
      else
      {
         favoriteIcon.spriteName = "chara_" + catNo + "_1";
      }
   }

   /// <summary>
   /// The Japanese lists are used only when the language is "Japanese"; any other language uses the
   /// English lists.
   /// </summary>
   public void ClickRandom(){
      bool jp = LocalizationCustom.GetLanguage (LocalizationCustom.LocalizeType.Normal) == "Japanese";
      string[] name1 = !jp ? name1En : name1Jp;
      string[] name2 = !jp ? name2En : name2Jp;
      string nameText = name1 [UnityEngine.Random.Range (0, name1.Length)]
                        + name2 [UnityEngine.Random.Range (0, name2.Length)];

      // Draws again until the name differs from the current input, so each click visibly changes
      // the name.
      while (nameText == inputName.value) {
         nameText = name1 [UnityEngine.Random.Range (0, name1.Length)]
         + name2 [UnityEngine.Random.Range (0, name2.Length)];      
      }

      inputName.value = nameText;

   }
}
