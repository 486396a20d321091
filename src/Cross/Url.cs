namespace Cross {
	public class Url {
		/// <summary>
		/// 広告テーブルの取得URL
		/// </summary>
		public static string LoadAdTable {
			get {
				return ObveZa.MonoBehaviour.WWW.Json.URL.AWSMain + "/ad/loadAdTable";
			}
		}

		/// <summary>
		/// ユーザーの登録URL
		/// </summary>
		public static string UserRegister {
			get {
				return Main + "/user/register";
			}
		}

		/// <summary>
		/// ユーザーのログインURL
		/// </summary>
		public static string UserLogin {
			get {
				return Main + "/user/login";
			}
		}

		/// <summary>
		/// ユーザー名の更新URL
		/// </summary>
		public static string UpdateUserName {
			get {
				return Main + "/user/updateUserName";
			}
		}

		/// <summary>
		/// ユーザー項目の更新URL01
		/// </summary>
		public static string UpdateInt01 {
			get {
				return Main + "/user/updateInt01";
			}
		}

		/// <summary>
		/// ユーザー項目の更新URL02
		/// </summary>
		public static string UpdateInt02 {
			get {
				return Main + "/user/updateInt02";
			}
		}

		/// <summary>
		/// ユーザー項目の更新URL03
		/// </summary>
		public static string UpdateInt03 {
			get {
				return Main + "/user/updateInt03";
			}
		}

		/// <summary>
		/// ユーザー項目の更新URL04
		/// </summary>
		public static string UpdateInt04 {
			get {
				return Main + "/user/updateInt04";
			}
		}

		/// <summary>
		/// ユーザー項目の更新URL05
		/// </summary>
		public static string UpdateInt05 {
			get {
				return Main + "/user/updateInt05";
			}
		}

		/// <summary>
		/// ユーザー項目の更新URL06
		/// </summary>
		public static string UpdateInt06 {
			get {
				return Main + "/user/updateInt06";
			}
		}

		/// <summary>
		/// ユーザー項目の更新URL07
		/// </summary>
		public static string UpdateInt07 {
			get {
				return Main + "/user/updateInt07";
			}
		}

		/// <summary>
		/// ユーザー項目の更新URL08
		/// </summary>
		public static string UpdateInt08 {
			get {
				return Main + "/user/updateInt08";
			}
		}

		/// <summary>
		/// ユーザー項目の更新URL09
		/// </summary>
		public static string UpdateInt09 {
			get {
				return Main + "/user/updateInt09";
			}
		}
		
		/// <summary>
		/// ユーザー項目の更新URL10
		/// </summary>
		public static string UpdateInt10 {
			get {
				return Main + "/user/updateInt10";
			}
		}

		/// <summary>
		/// 共通履歴の追加URL
		/// </summary>
		public static string InsertCommonHistory {
			get {
				return Main + "/history/insertCommonHistory";
			}
		}

		/// <summary>
		/// ステージ履歴の開始
		/// </summary>
		public static string AddStageHistoryPlay {
			get {
				return Main + "/history/addStageHistoryPlay";
			}
		}

		/// <summary>
		/// ステージ履歴の終了
		/// </summary>
		public static string UpdateStageHistoryContinue {
			get {
				return Main + "/history/updateStageHistoryContinue";
			}
		}

		/// <summary>
		/// ユーザー日次履歴追加
		/// </summary>
		public static string UpdateUserDailyHistory {
			get {
				return Main + "/history/updateUserDailyHistory";
			}
		}

		/// <summary>
		/// ライン投稿
		/// </summary>
		public static string SendMessage {
			get {
				return "/line/sendMessage";
			}
		}

		/// <summary>
		/// ツイート
		/// </summary>
		public static string Tweet {
			get {
				return "/twitter/tweet";
			}
		}

		/// <summary>
		/// メインアドレス
		/// </summary>
		public static string Main {
			get {
				return "";
			}
		}
	}
}
