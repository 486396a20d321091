/*
 * AdManager is a singleton component that holds the ad table the game reads. Awake seeds the table
 * from a copy cached in PlayerPrefs, or from a default table. Start then requests a fresh table
 * through JsonManager and saves it back to the cache. Judge finds a row by setting id, with
 * region-specific override ids, and picks a state index at random using that row's weights. Ad
 * controllers register themselves in a static list. Per-ad events that arrive as a string id are
 * forwarded to the controller whose Id matches.
 */
namespace Cross.Android.Ad
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class AdManager : Singleton<AdManager>
	{
		private const bool UpdateAdTable = false;

		public const string OldAdTableKey = "Cross.AdManager.OldAdTableKey";

		/// <summary>
		/// This list is static, so it is shared by every AdManager. RegisterAdController fills it,
		/// and CloseAll and GetAdController walk it.
		/// </summary>
		private static List<AdController> adController = new List<AdController>();

		/// <summary>
		/// This is the lazy cache behind OldAdTable. The setter writes only PlayerPrefs and never
		/// updates this field, so within one run the getter keeps returning the first table it
		/// built.
		/// </summary>
		private static AdTable oldAdTable = null;

		/// <summary>
		/// Judge, GetAdStatus and AdEnabled read this table. Awake seeds it from the cache, and
		/// LoadAdTable replaces it with the server response.
		/// </summary>
		public static AdTable AdTable { get; private set; }

		public static AdManager.AdInfomation AdInfomationData {
			get {
				// Returns null when no instance exists; Instance also logs a message in that case.
				return AdManager.Instance == null ? null : AdManager.Instance.adInfomation;
			}
		}

		public static GameObject GameObject {
			get {
				return AdManager.Instance == null ? null : AdManager.Instance.gameObject;
			}
		}

		/// <summary>
		/// 広告情報がロードされたかどうか
		/// </summary>
		/// <value><c>true</c> if is loaded; otherwise, <c>false</c>.</value>
		public static bool IsLoaded {
			get {
				// Awake assigns the cached or default table before any request is made, so this is
				// normally already true before the server replies.
				return AdManager.AdTable != null;
			}
		}

		/// <summary>
		/// 広告情報がロードされたタイミングで処理したい内容
		/// </summary>
		/// <value>The start execute.</value>
		public static Action<AdTable> StartExecute { get; set; }

		/// <summary>
		/// サーバーへの接続があったかどうか(実行後に判定)
		/// </summary>
		/// <value><c>true</c> if is connect; otherwise, <c>false</c>.</value>
		public static bool IsConnect { get; set; }

		#region Internal-Logic

		/// <summary>
		/// Raises the validate event.
		/// </summary>
		private void OnValidate()
		{
			if (this.adInfomation != null) {
				this.adInfomation.OnValidate();
			}
		}

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override bool Awake()
		{
			// The base returns true for a destroyed duplicate or a repeat call, so only the
			// instance that was just registered seeds AdTable.
			if (base.Awake()) {
				return true;
			}

			AdManager.AdTable = AdManager.OldAdTable;

			return false;
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start()
		{
			// StartExecute is cleared after its single call, so it runs once. A callback assigned
			// after loading finishes is not called from here.
			AdManager.LoadAdTable((adTable) => {
				if (AdManager.StartExecute != null) {
					AdManager.StartExecute(adTable);
					AdManager.StartExecute = null;
				}
			});
		}

		#endregion
		#region Static-Utility

		/// <summary>
		/// Countryコードを取得します
		/// </summary>
		public static string CountryCode
		{
			get { return Utility.CountryCode; }
		}
		
		#endregion
		#region Static-Logic

		public static AdTable OldAdTable {
			get {
				if (AdManager.oldAdTable == null) {
					var adTableString = PlayerPrefs.GetString(AdManager.OldAdTableKey, string.Empty);
					
					// When nothing has been saved, the getter falls back to the default table.
					if (string.IsNullOrEmpty(adTableString)) {
						AdManager.oldAdTable = new AdTableDefault();

					} else {
						// Each row is twelve comma-separated fields: id, active, state01 to
						// state05, then string01 to string05. This matches the order the setter
						// writes.
						var adTableStrings = adTableString.Split(new string[1] { ","}, StringSplitOptions.None);
						if (adTableStrings == null || adTableStrings.Length <= 0) {
							return null;
						}
						
						AdManager.oldAdTable = new AdTable();
						// Integer division drops a trailing partial row. For example, 25 fields
						// give 2 rows and the 25th field is ignored.
						AdManager.oldAdTable.List = new AdTable.Status[adTableStrings.Length / 12];
						
						var setter = 0;
						for (int i = 0, imax = AdManager.oldAdTable.List.Length; i < imax; ++i) {
							var id = 0;
							var active = 0;
							var state01 = 0;
							var state02 = 0;
							var state03 = 0;
							var state04 = 0;
							var state05 = 0;
							var string01 = string.Empty;
							var string02 = string.Empty;
							var string03 = string.Empty;
							var string04 = string.Empty;
							var string05 = string.Empty;
							
							if (adTableStrings.Length <= setter) {	break;	}
							// int.TryParse sets the out value to 0 when the text is not a number,
							// so a malformed field becomes 0 rather than throwing.
							int.TryParse(adTableStrings[setter], out id);
							++setter;
							
							if (adTableStrings.Length <= setter) {	break;	}
							int.TryParse(adTableStrings[setter], out active);
							++setter;
							
							if (adTableStrings.Length <= setter) {	break;	}
							int.TryParse(adTableStrings[setter], out state01);
							++setter;
							
							if (adTableStrings.Length <= setter) {	break;	}
							int.TryParse(adTableStrings[setter], out state02);
							++setter;
							
							if (adTableStrings.Length <= setter) {	break;	}
							int.TryParse(adTableStrings[setter], out state03);
							++setter;
							
							if (adTableStrings.Length <= setter) {	break;	}
							int.TryParse(adTableStrings[setter], out state04);
							++setter;
							
							if (adTableStrings.Length <= setter) {	break;	}
							int.TryParse(adTableStrings[setter], out state05);
							++setter;
							
							if (adTableStrings.Length <= setter) {	break;	}
							string01 = adTableStrings[setter];
							++setter;
							
							if (adTableStrings.Length <= setter) {	break;	}
							string02 = adTableStrings[setter];
							++setter;
							
							if (adTableStrings.Length <= setter) {	break;	}
							string03 = adTableStrings[setter];
							++setter;
							
							if (adTableStrings.Length <= setter) {	break;	}
							string04 = adTableStrings[setter];
							++setter;
							
							if (adTableStrings.Length <= setter) {	break;	}
							string05 = adTableStrings[setter];
							++setter;
						
							AdManager.oldAdTable.List[i] =
								new AdTable.Status(id, active, state01, state02, state03, state04, state05, string01, string02, string03, string04, string05);
						}
					}
				}
				
				return AdManager.oldAdTable;
			}
			
			set {
				var adTable = value;
				
				// A null or empty table stores an empty string. A later read, once the cache field
				// is empty, turns that into the default table.
				if (adTable == null || adTable.List == null || adTable.List.Length <= 0) {
					PlayerPrefs.SetString(AdManager.OldAdTableKey, string.Empty);
					PlayerPrefs.Save();
					return;
				}
				
				var adTableString = string.Empty;
				for (int i = 0, imax = adTable.List.Length; i < imax; ++i) {
					var adStatus = adTable.List[i];
					// Null rows are skipped, so they leave no fields in the string.
					if (adStatus == null) {
						continue;
					}
					
					adTableString = adTableString + adStatus.id.ToString() + ",";
					adTableString = adTableString + adStatus.active.ToString() + ",";
					// Only state01 to state05 are written, so a table read back from the cache has
					// state06 to state10 at zero.
					adTableString = adTableString + adStatus.state01.ToString() + ",";
					adTableString = adTableString + adStatus.state02.ToString() + ",";
					adTableString = adTableString + adStatus.state03.ToString() + ",";
					adTableString = adTableString + adStatus.state04.ToString() + ",";
					adTableString = adTableString + adStatus.state05.ToString() + ",";
					adTableString = adTableString + adStatus.string01 + ",";
					adTableString = adTableString + adStatus.string02 + ",";
					adTableString = adTableString + adStatus.string03 + ",";
					adTableString = adTableString + adStatus.string04 + ",";
					adTableString = adTableString + adStatus.string05 + ",";
				}
				
				// Removes the trailing comma left after the last field.
				adTableString = adTableString.Remove(adTableString.Length - 1, 1);
				PlayerPrefs.SetString(AdManager.OldAdTableKey, adTableString);
				
				PlayerPrefs.Save();
			}
		}

		public static void LoadAdTable(Action<AdTable> result)
		{
			// On success, the response is parsed into AdTable. IsConnect is set from the result,
			// and the result is written to the PlayerPrefs cache.
			var success = new Action<JsonOperation>((jm) => {
				if (jm == null) {
					AdManager.IsConnect = false;
					return;
				}

				try {
					// If GetJson throws, AdTable keeps its earlier value (normally the table from
					// Awake), and the IsConnect line below judges that value.
					AdManager.AdTable = jm.GetJson<AdTable>();
				} catch {}

				AdManager.IsConnect = AdManager.AdTable != null;

				try {
					// A null parse result clears the stored string. Any exception from the setter
					// is swallowed here.
					AdManager.OldAdTable = AdManager.AdTable;
				} catch {}
			});

			// On failure, the cached table is used only when none is loaded, so a table set by
			// Awake is left in place.
			var failure = new Action<JsonOperation>((jm) => {
				if (AdManager.AdTable == null) {
					AdManager.IsConnect = false;
					AdManager.AdTable = AdManager.OldAdTable;
				}
			});
			
			AdManager.LoadAdTable(
				success, 
				failure, 
				new Action<JsonOperation>((jm) => {
				// This repeats the fallback for the case where success returned early on a null
				// operation, then passes whatever table is current to result.
				if (AdManager.AdTable == null) {
					AdManager.IsConnect = false;
					AdManager.AdTable = AdManager.OldAdTable;
				}
				if (result != null) {
					result(AdManager.AdTable);
				}
			}));
		}
		
		public static void LoadAdTable(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			var json =
				JsonManager.Create(Url.LoadAdTable,
					success,
					failure,
					@finally,
					"a",
					"a");
			// When Create returns null, Start is skipped and no request begins from this method.
			if (json == null) {
				return;
			}
			
			json.Start();
		}
		
		/// <summary>
		/// 広告の表示が可能かどうかを判定します
		/// </summary>
		public static void Judge(AdSetting setting, Action<int, AdTable.Status> result)
		{
			AdManager.Judge((int)setting, result);
		}
		
		/// <summary>
		/// 広告の表示が可能かどうかを判定します
		/// </summary>
		public static void Judge(int setting, Action<int, AdTable.Status> result)
		{
			// Result codes: 0 means no ad, and the row is null when no matching row exists. A code
			// from 1 to 10 names the state whose weight won the roll.
			var id = setting;
			if (AdManager.AdTable == null || AdManager.AdTable.List == null) {
				result(0, null);
				return;
			}
	
			AdTable.Status status = null;
			// The base lookup matches the setting id exactly; the first matching row wins.
			for (int i = 0, imax = AdManager.AdTable.List.Length; i < imax; ++i) {
				if (AdManager.AdTable.List[i] == null) {
					continue;
				}

				if (AdManager.AdTable.List[i].id == id) {
					status = AdManager.AdTable.List[i];
					break;
				}
			}
			
			// Outside Japan, a row with id plus 1000 replaces the base row. For example, setting 5
			// looks for 1005. If no such row exists, the row already found is kept.
			if (!Utility.Japanese) {
				for (int i = 0, imax = AdManager.AdTable.List.Length; i < imax; ++i) {
					if (AdManager.AdTable.List[i] == null) {
						continue;
					}

					if (AdManager.AdTable.List[i].id == id + 1000) {
						status = AdManager.AdTable.List[i];
						break;
					}
				}
			}
			
			// This runs after the loop above, and tw is also not Japanese. So for setting 5, a
			// 2005 row beats 1005, which beats 5.
			if (Utility.CountryCode.ToLower() == "tw") {
				for (int i = 0, imax = AdManager.AdTable.List.Length; i < imax; ++i) {
					if (AdManager.AdTable.List[i] == null) {
						continue;
					}

					if (AdManager.AdTable.List[i].id == id + 2000 ) {
						status = AdManager.AdTable.List[i];
						break;
					}
				}
			}

			if (status == null) {
				result(0, null);
				return;
			}
			
			// An inactive row still returns the row with code 0, so the caller can read its
			// fields.
			if (status.active == 0) {
				result(0, status);
				return;
			}
			
			// Each positive weight is rolled against what is left of 100. With state01 30 and
			// state02 20, the first roll hits with 30/100. Otherwise last becomes 70, and the
			// second roll hits with 20/70 of the remaining 70%, which is 20% overall. When the
			// positive weights total at most 100, index n is returned with probability staten/100.
			var last = 100;
			if (status.state01 > 0) {
				if (UnityEngine.Random.Range(0, last) < status.state01) {
					result(1, status);
					return;
				}
				
				last -= status.state01;
			}
			
			if (status.state02 > 0) {
				if (UnityEngine.Random.Range(0, last) < status.state02) {
					result(2, status);
					return;
				}
				
				last -= status.state02;
			}
			
			if (status.state03 > 0) {
				if (UnityEngine.Random.Range(0, last) < status.state03) {
					result(3, status);
					return;
				}
				
				last -= status.state03;
			}
			
			if (status.state04 > 0) {
				if (UnityEngine.Random.Range(0, last) < status.state04) {
					result(4, status);
					return;
				}
				
				last -= status.state04;
			}
			
			if (status.state05 > 0) {
				if (UnityEngine.Random.Range(0, last) < status.state05) {
					result(5, status);
					return;
				}
				
				last -= status.state05;
			}
			
			if (status.state06 > 0) {
				if (UnityEngine.Random.Range(0, last) < status.state06) {
					result(6, status);
					return;
				}
				
				last -= status.state06;
			}
			
			if (status.state07 > 0) {
				if (UnityEngine.Random.Range(0, last) < status.state07) {
					result(7, status);
					return;
				}
				
				last -= status.state07;
			}
			
			if (status.state08 > 0) {
				if (UnityEngine.Random.Range(0, last) < status.state08) {
					result(8, status);
					return;
				}
				
				last -= status.state08;
			}
			
			if (status.state09 > 0) {
				if (UnityEngine.Random.Range(0, last) < status.state09) {
					result(9, status);
					return;
				}
				
				last -= status.state09;
			}
			
			if (status.state10 > 0) {
				if (UnityEngine.Random.Range(0, last) < status.state10) {
					result(10, status);
					return;
				}
				
				last -= status.state10;
			}
			
			// No weighted state was picked, so the row is reported with code 0.
			result(0, status);
		}

		/// <summary>
		/// AdControllerに登録します
		/// </summary>
		public static void RegisterAdController(AdController adController)
		{
			if (adController == null) {
				return;
			}
			
			if (AdManager.adController == null) {
				AdManager.adController = new List<AdController>();
			}
			
			var controllers = AdManager.adController;
			// Walking backward lets RemoveAt drop null entries without skipping the ones not yet
			// checked. Finding the same controller returns at once, so entries below it are not
			// pruned on this call.
			for (int i = controllers.Count - 1; 0 <= i; --i) {
				if (controllers[i] == null) {
					controllers.RemoveAt(i);
					
				} else if(controllers[i] == adController) {
					return;
				}
			}

			// Each controller instance appears at most once, because an existing entry causes the
			// early return above.
			controllers.Add(adController);
		}
		
		/// <summary>
		/// 8の字掲示等、開いたままの広告コントロールを全て閉じます
		/// </summary>
		public static void CloseAll()
		{
			if (AdManager.adController == null || AdManager.adController.Count <= 0) {
				return;
			}

			// Close is called on every non-null registered controller, whatever state it is in.
			for (int i = 0, imax = AdManager.adController.Count; i < imax; ++i) {
				if (AdManager.adController[i] == null) {
					continue;
				}
				
				AdManager.adController[i].Close();
			}
		}
		
		/// <summary>
		/// Each event method finds a controller by string id and forwards the matching call. An
		/// unknown id is ignored.
		/// </summary>
		public void OnLoadStart(string id)
		{
			var ad = this.GetAdController(id);
			if (ad == null) {	return;	}
			ad.OnLoadStart();
		}
		
		public void OnLoadSuccess(string id)
		{
			var ad = this.GetAdController(id);
			if (ad == null) {	return;	}
			ad.OnLoadSuccess();
		}
		
		public void OnLoadFailure(string id)
		{
			var ad = this.GetAdController(id);
			if (ad == null) {	return;	}
			ad.OnLoadFailure();
		}
		
		public void OnShowStart(string id)
		{
			var ad = this.GetAdController(id);
			if (ad == null) {	return;	}
			ad.OnShowStart();
		}
		
		public void OnShowSuccess(string id)
		{
			var ad = this.GetAdController(id);
			if (ad == null) {	return;	}
			ad.OnShowSuccess();
		}
		
		public void OnShowFailure(string id)
		{
			var ad = this.GetAdController(id);
			if (ad == null) {	return;	}
			ad.OnShowFailure();
		}
		
		public void OnCloseStart(string id)
		{
			var ad = this.GetAdController(id);
			if (ad == null) {	return;	}
			ad.OnCloseStart();
		}
		
		public void OnCloseSuccess(string id)
		{
			var ad = this.GetAdController(id);
			if (ad == null) {	return;	}
			ad.OnCloseSuccess();
		}
		
		public void OnCloseFailure(string id)
		{
			var ad = this.GetAdController(id);
			if (ad == null) {	return;	}
			ad.OnCloseFailure();
		}
		
		public void OnClickAd(string id)
		{
			var ad = this.GetAdController(id);
			if (ad == null) {	return;	}
			ad.OnClickAd();
		}
		
		public void OnLeaveApplication(string id)
		{
			var ad = this.GetAdController(id);
			if (ad == null) {	return;	}
			ad.OnLeaveApplication();
		}
		
		public void OnReturnFromAd(string id)
		{
			var ad = this.GetAdController(id);
			if (ad == null) {	return;	}
			ad.OnReturnFromAd();
		}

		#endregion
		#region Static-Utility

		protected AdController GetAdController(string id)
		{
			if (AdManager.adController == null) {
				return null;
			}
			
			for (int i = 0, imax = AdManager.adController.Count; i < imax; ++i) {
				if (AdManager.adController[i] == null) {
					continue;
				}
				
				// The first registered controller with a matching Id wins, if several share one.
				if (AdManager.adController[i].Id == id) {
					return AdManager.adController[i];
				}
			}
			
			return null;
		}

		public static AdTable.Status GetAdStatus(AdSetting adSetting)
		{
			return AdManager.GetAdStatus((int)adSetting);
		}
		
		public static AdTable.Status GetAdStatus(int index)
		{
			// This looks a row up by array position, not by id, unlike Judge and AdEnabled. An
			// index past the end returns null.
			if (AdManager.AdTable == null || AdManager.AdTable.List == null || AdManager.AdTable.List.Length <= index) {
				return null;
			}
			
			return AdManager.AdTable.List[index];
		}

		public static bool AdEnabled(AdSetting setting)
		{
			if (AdTable == null || AdTable.List == null) {
				return false;
			}
			
			for (int i = 0, imax = AdTable.List.Length; i < imax; ++i) {
				if (AdTable.List[i] == null) {
					continue;
				}

				if (AdTable.List[i].id == (int)setting) {
					// Only an active value of exactly 1 counts here, while Judge treats any
					// nonzero active value as enabled.
					if (AdTable.List[i].active == 1) {
						return true;
					}
				}
			}
			
			return false;
		}

		#endregion
		#region Internal-Members

		/// <summary>
		/// Per-network configuration set in the inspector. It is read through AdInfomationData and
		/// checked by OnValidate.
		/// </summary>
		[SerializeField]
		private AdInfomation adInfomation;

		#endregion

		#region Inner

		/// <summary>
		/// Serializable groups of ids and keys, one nested class per ad network and format, each
		/// edited in the inspector.
		/// </summary>
		[Serializable]
		public class AdInfomation
		{
			public Mediation mediation = new Mediation();

			public AdMob adMob = new AdMob();

			public Nend nend = new Nend();

			public Aster aster = new Aster();

			public GameFeat gameFeat = new GameFeat();

			public DirectTap directTap = new DirectTap();

			public AppliPromotion appliPromotion = new AppliPromotion();

			public InMobi inMobi = new InMobi();

			public iMobile imobile = new iMobile();

			public Zucks zucks = new Zucks();

			/// <summary>
			/// AdManager.OnValidate calls this; it passes validation on to the GameFeat block when
			/// that block is present.
			/// </summary>
			public void OnValidate()
			{
				if (this.gameFeat != null) {
					this.gameFeat.OnValidate();
				}
			}
			
			[Serializable]
			public class Mediation
			{
				public Banner banner = new Banner();
				
				public Interstitial interstitial = new Interstitial();
				
				[Serializable]
				public class Banner
				{
					public string adUnitId = string.Empty;
				}
				
				[Serializable]
				public class Interstitial
				{
					public string adUnitId = string.Empty;
				}
			}

			[Serializable]
			public class AdMob
			{
				public Interstitial interstitial = new Interstitial();

				public Dialog dialog = new Dialog();

				[Serializable]
				public class Interstitial
				{
					public string adUnitId = string.Empty;
				}
				
				[Serializable]
				public class Dialog
				{
					public string adUnitId = string.Empty;
					public Size size = Size.MediumRectangle;
				}
				
				public enum Size {
					Banner,
					MediumRectangle,
					FullBanner,
					Leaderboad,
					SmartBanner,
				}
			}
			
			[Serializable]
			public class Nend
			{
				public Banner banner = new Banner();
				
				public Interstitial interstitial = new Interstitial();
				
				public Icon icon = new Icon();
				
				public Dialog dialog = new Dialog();
				
				[Serializable]
				public class Banner
				{
					public string apiKey;
					public int spotID;
				}
				
				[Serializable]
				public class Interstitial
				{
					public string apiKey;
					public int spotID;
				}
				
				[Serializable]
				public class Icon
				{
					public string apiKey;
					public int spotID;
				}
				
				[Serializable]
				public class Dialog
				{
					public string apiKey;
					public int spotID;
				}
			}
			
			[Serializable]
			public class Aster
			{
				public Icon icon = new Icon();
				
				[Serializable]
				public class Icon
				{
					public string mediaCode = string.Empty;
				}
			}

			[Serializable]
			public class GameFeat
			{
				[SerializeField]
				private TextAsset androidManifest;
				[SerializeField]
				private string    siteId = string.Empty;

				public Icon icon = new Icon();

				public void OnValidate()
				{
				}

				[Serializable]
				public class Icon
				{
					public int span = 30;
				}
			}
			
			[Serializable]
			public class DirectTap
			{
				public Icon icon = new Icon();
				
				[Serializable]
				public class Icon
				{
					public string appCode;
				}
			}
			
			[Serializable]
			public class AppliPromotion
			{
				public Interstitial interstitial = new Interstitial();
				
				[Serializable]
				public class Interstitial
				{
					public string androidAppKey;
				}
			}
			
			[Serializable]
			public class InMobi
			{
				public Banner banner = new Banner();
				
				[Serializable]
				public class Banner
				{
					public string appId;
				}
			}
			
			[Serializable]
			public class iMobile
			{
				public Interstitial interstitial = new Interstitial();
				
				[Serializable]
				public class Interstitial
				{
					public string publisherID;
					public string mediaId;
					public string spotId;
				}
			}
			
			[Serializable]
			public class Zucks
			{
				public Interstitial interstitial = new Interstitial();
				
				[Serializable]
				public class Interstitial
				{
					public string mediaId;
				}
			}
		}

		#endregion
	}
}
