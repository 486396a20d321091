/*
 * Central table of server endpoint strings, exposed as static read-only properties that build
 * their string on each read. Most entries append a path to AWSMain, so changing that one property
 * moves all of them together. GetMstProduct comes from a Purchase method given the name
 * GetMstProduct, and AssetBundle builds on FileServer. The entries from InsertUserScore to the end
 * are bare paths with no host, which the caller must join with a base. StoreURL is a store link,
 * not an API endpoint.
 */
namespace ObveZa.MonoBehaviour.WWW.Json
{
    /// <summary>
    /// URL
    /// </summary>
    ///
    public static class URL
    {
        /// <summary>
        /// Main AWS(本番）
        /// </summary>
        public static string AWSMain
        {
            get
            {
                // Every entry built as AWSMain plus a path calls this getter on each read, so
                // changing this one string retargets all of them. The bare-path entries further
                // down do not use it.
                return "https://game-api.example/";
            }
        }

        /// <summary>
        /// ストア用URL
        /// </summary>
        public static string StoreURL
        {
            get
            {
                // A market scheme link, which Android resolves to a store listing by package id.
                // It is not joined to any server base.
                return "market://details?id=com.obveza.hamsterrestaurant";
            }
        }

        /// <summary>
        /// ユーザステータス更新
        /// </summary>
        public static string UpdateUserStatus
        {
            get
            {
                // Worked example: reading this concatenates the AWSMain string and
                // /user/updateUserStatus into one absolute URL, with no query string added.
                return AWSMain + "/user/updateUserStatus";
            }
        }

        /// <summary>
        /// ユーザログイン情報登録
        /// </summary>
        public static string InsertUserLogin
        {
            get
            {
                // First of the AWSMain-based /history/ entries. Segment casing is kept exactly as
                // written, because the string is used unchanged.
                return AWSMain + "/history/insertUserLogin";
            }
        }

        /// <summary>
        /// ユーザアクションログ登録
        /// </summary>
        public static string InsertUserAction
        {
            get
            {
                // Four action-log entries share the /history/ prefix and differ only by suffix:
                // none, 2, 2_2 and _2. Each property name carries the same suffix as its path.
                return AWSMain + "/history/insertUserAction";
            }
        }

        /// <summary>
        /// ユーザアクションログ登録2
        /// </summary>
        public static string InsertUserAction2
        {
            get
            {
                // Suffix 2 with no underscore, a different path from InsertUserAction_2 further
                // down.
                return AWSMain + "/history/insertUserAction2";
            }
        }


        /// <summary>
        /// ユーザアクションログ登録2_2
        /// </summary>
        public static string InsertUserAction2_2
        {
            get
            {
                // Suffix 2_2 appears in both the property name and the path.
                return AWSMain + "/history/insertUserAction2_2";
            }
        }

        /// <summary>
        /// ユーザアクションログ
        /// </summary>
        public static string InsertUserAction_2
        {
            get
            {
                // Underscore before the 2 here. This name and InsertUserAction2 map to two
                // different paths.
                return AWSMain + "/history/insertUserAction_2";
            }
        }

        /// <summary>
        /// 広告ステータスロード
        /// </summary>
        public static string LoadAdStatus
        {
            get
            {
                // Ad status entries live under /user/; this path carries no id segment.
                return AWSMain + "/user/loadAdStatus";
            }
        }

        /// <summary>
        /// 指定IDの広告ステータスロード
        /// </summary>
        public static string LoadAdStatusById
        {
            get
            {
                // Same /user/ prefix as LoadAdStatus. No id is part of the returned string.
                return AWSMain + "/user/loadAdStatusById";
            }
        }

        /// <summary>
        /// 報酬受取可否ロード
        /// </summary>
        public static string LoadIncentiveFlgResource
        {
            get
            {
                // Another /user/ read. Property name and path action name match word for word.
                return AWSMain + "/user/loadIncentiveFlgResource";
            }
        }

        /// <summary>
        /// 各種フラグ取得
        /// </summary>
        public static string UtilFlags
        {
            get
            {
                // Property name and path differ: UtilFlags maps to /user/checkUtil, so searching
                // for the property name will not find the path.
                return AWSMain + "/user/checkUtil";
            }
        }

        /// <summary>
        /// 所持アイテム更新
        /// </summary>
        public static string InsertUserItems
        {
            get
            {
                // Item updates go through /history/, not /user/, alongside the login and
                // action-log entries.
                return AWSMain + "/history/insertUserItems";
            }
        }

        /// <summary>
        /// プレゼント一覧取得
        /// </summary>
        public static string RequestPresentList
        {
            get
            {
                // The three present entries map one to one onto /user/ paths with the same names
                // in lower camel case.
                return AWSMain + "/user/requestPresentList";
            }
        }

        /// <summary>
        /// プレゼント履歴取得
        /// </summary>
        public static string RequestPresentHistory
        {
            get
            {
                // Same /user/requestPresent stem as its neighbours, ending in History.
                return AWSMain + "/user/requestPresentHistory";
            }
        }

        /// <summary>
        /// プレゼント一覧取得
        /// </summary>
        public static string RequestPresentItem
        {
            get
            {
                // Same stem again, ending in Item. Only the last word separates the three paths.
                return AWSMain + "/user/requestPresentItem";
            }
        }

        /// <summary>
        /// ユーザステータス取得(紐付け前)
        /// </summary>
        public static string LoadUserStatusJoin
        {
            get
            {
                // Join status pair: the load goes to /user/loadUserStatusJoin and the update to
                // /user/updateJoinStatus.
                return AWSMain + "/user/loadUserStatusJoin";
            }
        }

        /// <summary>
        /// ユーザステータス更新(紐付け後)
        /// </summary>
        public static string UpdateJoinStatus
        {
            get
            {
                // The update path drops the word User that the load path keeps.
                return AWSMain + "/user/updateJoinStatus";
            }
        }

        /// <summary>
        /// 引き継ぎ情報の取得
        /// </summary>
        public static string DeviceLoadChangeCode
        {
            get
            {
                // The two device-change entries are the only ones under /device/. Their property
                // names add a Device prefix that the paths do not have.
                return AWSMain + "/device/loadChangeCode";
            }
        }

        /// <summary>
        /// 旧端末でゲーム進行情報を消す
        /// </summary>
        public static string DeviceExecuteDeviceChange
        {
            get
            {
                // Second /device/ path. The action name executeDeviceChange is the property name
                // without its first word.
                return AWSMain + "/device/executeDeviceChange";
            }
        }

        /// <summary>
        /// 商品情報取得
        /// </summary>
        public static string LoadProductInfo
        {
            get
            {
                // Product data comes from /user/ here; GetMstProduct further down uses a different
                // base.
                return AWSMain + "/user/loadProductInfo";
            }
        }

        /// <summary>
        /// お知らせ種類
        /// </summary>
        public static string LoadAdReferrerType
        {
            get
            {
                // The only entry under the /referrer/ prefix, built on AWSMain like its
                // neighbours.
                return AWSMain + "/referrer/loadAdReferrerType";
            }
        }

        /// <summary>
        /// 大きな家バトルスコア更新
        /// </summary>
        public static string UpdateUserScore2
        {
            get
            {
                // AWSMain-based /battle/ entries with a 2 suffix. The other /battle/ paths further
                // down are bare and need a base from the caller.
                return AWSMain + "/battle/updateUserScore2";
            }
        }

        /// <summary>
        /// 大きな家バトルランク取得
        /// </summary>
        public static string LoadUserRank2
        {
            get
            {
                // Pairs with UpdateUserScore2 under the same prefix and the same 2 suffix.
                return AWSMain + "/battle/loadUserRank2";
            }
        }

        /// <summary>
        /// ガチャガチャラインナップ
        /// </summary>
        public static string LoadGaccaList
        {
            get
            {
                // The path uses the spelling loadGaccaList, matching the property name exactly.
                return AWSMain + "/user/loadGaccaList";
            }
        }

        // <summary>
        /// 特別販売
        /// </summary>
        public static string LoadMstSale
        {
            get
            {
                // The property name has no suffix, but the path ends in loadMstSale2, so the
                // server action name differs from the member name.
                return AWSMain + "/user/loadMstSale2";
            }
        }

        // <summary>
        /// ポスト受信确认
        /// </summary>
        public static string CheckPost
        {
            get
            {
                // The /Post/ group starts here. It uses a capitalised segment and PascalCase
                // actions, unlike the lower-case /user/ and /history/ paths above, and each string
                // is used with exactly this casing.
                return AWSMain + "/Post/CheckPost";
            }
        }

        // <summary>
        /// リクエスト受信确认
        /// </summary>
        public static string CheckRequest
        {
            get
            {
                // Second of the three Check entries under /Post/.
                return AWSMain + "/Post/CheckRequest";
            }
        }

        // <summary>
        /// プレゼント受信确认
        /// </summary>
        public static string CheckLetter
        {
            get
            {
                // Third Check entry. All three differ only in the word after Check.
                return AWSMain + "/Post/CheckLetter";
            }
        }

        // <summary>
        /// 依頼を送信
        /// </summary>
        public static string InsertRequest
        {
            get
            {
                // The insert, list and execute entries for requests share the /Post/ prefix with
                // the three Check entries above.
                return AWSMain + "/Post/InsertRequest";
            }
        }

        // <summary>
        /// 依頼リスト取得
        /// </summary>
        public static string GetRequestList
        {
            get
            {
                // List read under /Post/, beside InsertRequest and ExecuteRequest.
                return AWSMain + "/Post/GetRequestList";
            }
        }

        // <summary>
        /// 依頼リスト更新
        /// </summary>
        public static string ExecuteRequest
        {
            get
            {
                // Last /Post/ entry; the action name matches the property name.
                return AWSMain + "/Post/ExecuteRequest";
            }
        }

        // <summary>
        /// アイコン情報を設定する
        /// </summary>
        public static string SetIconId
        {
            get
            {
                // Profile setters use /User/ with a capital U, a different segment from the
                // lower-case /user/ used by earlier entries.
                return AWSMain + "/User/SetIconId";
            }
        }

        // <summary>
        /// 自己紹介文を設定する
        /// </summary>
        public static string SetComment
        {
            get
            {
                // Same capitalised /User/ segment as SetIconId.
                return AWSMain + "/User/SetComment";
            }
        }

        // <summary>
        /// お友だち機能オープン
        /// </summary>
        public static string OpenFriend
        {
            get
            {
                // Start of the largest group: all under /Friend/, with PascalCase action names
                // matching the property names.
                return AWSMain + "/Friend/OpenFriend";
            }
        }

        // <summary>
        /// お友だちリスト
        /// </summary>
        public static string GetFriendList
        {
            get
            {
                // Each /Friend/ getter returns AWSMain followed by /Friend/ and the property name.
                return AWSMain + "/Friend/GetFriendList";
            }
        }

        // <summary>
        /// お友だち追加
        /// </summary>
        public static string AddFriend
        {
            get
            {
                return AWSMain + "/Friend/AddFriend";
            }
        }

        // <summary>
        /// おすすめのお友だち
        /// </summary>
        public static string GetRecommendedFriend
        {
            get
            {
                // Recommendation and search use separate /Friend/ paths.
                return AWSMain + "/Friend/GetRecommendedFriend";
            }
        }

        // <summary>
        /// ユーザ検索
        /// </summary>
        public static string SearchFriend
        {
            get
            {
                return AWSMain + "/Friend/SearchFriend";
            }
        }

        // <summary>
        /// レストランショップデータ
        /// </summary>
        public static string LoadMstFriendShop
        {
            get
            {
                // Shop data and purchase form a /Friend/ pair: load is LoadMstFriendShop, buy is
                // BuyFriendShop.
                return AWSMain + "/Friend/LoadMstFriendShop";
            }
        }

        // <summary>
        /// レストランショップ購入
        /// </summary>
        public static string BuyFriendShop
        {
            get
            {
                return AWSMain + "/Friend/BuyFriendShop";
            }
        }

        // <summary>
        /// あそびに来ました
        /// </summary>
        public static string VisitFriend
        {
            get
            {
                // Visit-related actions share /Friend/ with the shop and list entries.
                return AWSMain + "/Friend/VisitFriend";
            }
        }

        // <summary>
        /// 無料なでなで
        /// </summary>
        public static string StrokeAnimal
        {
            get
            {
                return AWSMain + "/Friend/StrokeAnimal";
            }
        }

        // <summary>
        /// 周遊中は誰かのレストランに行く
        /// </summary>
        public static string CheckVisitedUser
        {
            get
            {
                // Action name and property name match exactly, as with the other /Friend/ entries.
                return AWSMain + "/Friend/CheckVisitedUser";
            }
        }

        // <summary>
        /// 出張データ
        /// </summary>
        public static string FGetCityData
        {
            get
            {
                // The property carries an extra F prefix that the path does not: FGetCityData maps
                // to /Friend/GetCityData.
                return AWSMain + "/Friend/GetCityData";
            }
        }

        // <summary>
        /// 出張履歴
        /// </summary>
        public static string GetVisitedHistory
        {
            get
            {
                // History read under /Friend/, unrelated to the /history/ prefix near the top.
                return AWSMain + "/Friend/GetVisitedHistory";
            }
        }

        // <summary>
        /// レストランのいいね！データ
        /// </summary>
        public static string GetVoteData
        {
            get
            {
                // Vote data read; VoteFloor and ResetVoteFloor below write to the same area.
                return AWSMain + "/Friend/GetVoteData";
            }
        }

        // <summary>
        /// レストランのいいね！
        /// </summary>
        public static string VoteFloor
        {
            get
            {
                return AWSMain + "/Friend/VoteFloor";
            }
        }

        // <summary>
        /// フロアのいいね！ねリセット
        /// </summary>
        public static string ResetVoteFloor
        {
            get
            {
                // Reset path reuses the VoteFloor stem with a Reset prefix.
                return AWSMain + "/Friend/ResetVoteFloor";
            }
        }

        // <summary>
        /// スタンプを送る
        /// </summary>
        public static string SendStamp
        {
            get
            {
                // SendStamp and SendStamp2 further down are separate paths; the 2 is part of the
                // action name.
                return AWSMain + "/Friend/SendStamp";
            }
        }

        // <summary>
        /// スタンプデータ
        /// </summary>
        public static string GetStampData
        {
            get
            {
                // Stamp data read, next to the stamp send path.
                return AWSMain + "/Friend/GetStampData";
            }
        }

        // <summary>
        /// 出張中の動物データ
        /// </summary>
        public static string GetVisitor
        {
            get
            {
                // Visitor read. FinishVisitor and FinishRestaurantOrder below are separate write
                // paths.
                return AWSMain + "/Friend/GetVisitor";
            }
        }

        // <summary>
        /// 出張中の動物のごはん
        /// </summary>
        public static string FinishVisitor
        {
            get
            {
                return AWSMain + "/Friend/FinishVisitor";
            }
        }

        // <summary>
        /// 出張中の動物のごはん2
        /// </summary>
        public static string FinishRestaurantOrder
        {
            get
            {
                // A different action from FinishVisitor despite the similar description; choose by
                // path name.
                return AWSMain + "/Friend/FinishRestaurantOrder";
            }
        }

        // <summary>
        /// お知らせ
        /// </summary>
        public static string GetNews
        {
            get
            {
                // News entries sit under their own /News/ prefix.
                return AWSMain + "/News/GetNews";
            }
        }

        // <summary>
        /// 既読
        /// </summary>
        public static string SetRead
        {
            get
            {
                // Paired with GetNews under the same prefix.
                return AWSMain + "/News/SetRead";
            }
        }

        // <summary>
        /// 企画展セール
        /// </summary>
        public static string GetExhibitionSale
        {
            get
            {
                // Exhibition sale pair under /ExhibitionSale/. The insert path adds History to its
                // action name.
                return AWSMain + "/ExhibitionSale/GetExhibitionSale";
            }
        }

        // <summary>
        /// 企画展セール購入
        /// </summary>
        public static string InsertHistoryExhibitionSale
        {
            get
            {
                return AWSMain + "/ExhibitionSale/InsertHistoryExhibitionSale";
            }
        }

        // <summary>
        /// オファー用
        /// </summary>
        public static string GetMstProduct
        {
            get
            {
                // The only entry built from neither AWSMain nor FileServer. It returns whatever
                // Purchase yields for the name GetMstProduct, so its host is set outside this
                // class.
                return JALNEDOR.Url.Purchase("GetMstProduct");
            }
        }

        // <summary>
        /// ファイル鯖
        /// </summary>
        public static string FileServer
        {
            get
            {
                // Second base, for static files. It ends in a slash after the folder, so
                // AssetBundle appends its folder without a leading slash.
                return "https://files.example/HamsterRestaurant/";
            }
        }

        // <summary>
        /// ショールーム
        /// </summary>
        public static string GetShowroomData
        {
            get
            {
                // Showroom and Babyroom entries use AWSMain again, each with its own PascalCase
                // prefix.
                return AWSMain + "/Showroom/GetShowroomData";
            }
        }

        // <summary>
        /// 赤ちゃん子育て開始
        /// </summary>
        public static string StartNewBaby
        {
            get
            {
                // Start of the two /Babyroom/ paths.
                return AWSMain + "/Babyroom/StartNewBaby";
            }
        }

        // <summary>
        /// 赤ちゃん子育て完了
        /// </summary>
        public static string FinishBabyCare
        {
            get
            {
                // Second /Babyroom/ path, paired with StartNewBaby.
                return AWSMain + "/Babyroom/FinishBabyCare";
            }
        }

        // <summary>
        /// 強制クラッシュ確認
        /// </summary>
        public static string SendCrashLog
        {
            get
            {
                // Uses /User/ with a capital U, like SetIconId and SetComment.
                return AWSMain + "/User/SendCrashLog";
            }
        }

        // <summary>
        /// スタンプショップのデータ
        /// </summary>
        public static string GetStampShop
        {
            get
            {
                // Stamp shop entries stay under /Friend/ with the other stamp paths.
                return AWSMain + "/Friend/GetStampShop";
            }
        }

        // <summary>
        /// スタンプを購入
        /// </summary>
        public static string BuyStampShop
        {
            get
            {
                // Purchase path for the stamp shop, paired with GetStampShop.
                return AWSMain + "/Friend/BuyStampShop";
            }
        }

        // <summary>
        /// スタンプ、ふきだし追加
        /// </summary>
        public static string SendStamp2
        {
            get
            {
                // A distinct action from SendStamp; the 2 is part of the path.
                return AWSMain + "/Friend/SendStamp2";
            }
        }

        /// <summary>
        /// アセットバンドル
        /// </summary>
        public static string AssetBundle
        {
            get
            {
                // Worked example: FileServer followed by AssetBundles/Android/, a folder that ends
                // in a slash so a bundle file name can be appended directly. The Android segment
                // is fixed here.
                return FileServer + "AssetBundles/Android/";
            }
        }

        /// <summary>
        /// バトルスコア登録
        /// </summary>
        public static string InsertUserScore
        {
            get
            {
                // From here to the end every entry is a bare path with no host. The caller must
                // put a base in front, because on its own this is not an absolute URL.
                return "/battle/insertUserScore";
            }
        }

        /// <summary>
        /// バトル日時取得
        /// </summary>
        public static string LoadDateTime
        {
            get
            {
                // Timing and ranking paths share the lower-case /battle/ prefix with
                // InsertUserScore.
                return "/battle/loadDateTime";
            }
        }

        /// <summary>
        /// バトルランキング情報取得
        /// </summary>
        public static string LoadRankingList
        {
            get
            {
                // Bare /battle/ path for a ranking list.
                return "/battle/loadRankingList";
            }
        }

        /// <summary>
        /// スターランキング情報取得
        /// </summary>
        public static string LoadStarRankingList
        {
            get
            {
                // Another bare /battle/ ranking path; only the Star word differs from
                // LoadRankingList.
                return "/battle/loadStarRankingList";
            }
        }

        /// <summary>
        /// バージョンアップ対処
        /// </summary>
        public static string UpdateFurnitureStatus
        {
            get
            {
                // Bare /user/ path, like the rest of this section.
                return "/user/updateFurnitureStatus";
            }
        }

        /// <summary>
        /// デコレーション情報更新
        /// </summary>
        public static string UpdateDecorationStatus
        {
            get
            {
                // The property name ends in Status, but the path is /user/updateUserDecoration.
                return "/user/updateUserDecoration";
            }
        }

        /// <summary>
        /// 大きな家：定時間ログをとる
        /// </summary>
        public static string UpdateUserOuchiInfo
        {
            get
            {
                // The house entries use /friend/ in lower case, a different segment from the
                // capitalised /Friend/ of the AWSMain entries above.
                return "/friend/updateUserOuchiInfo";
            }
        }

        /// <summary>
        /// 大きな家情報取得
        /// </summary>
        public static string LoadUserOuchiInfo
        {
            get
            {
                // Same lower-case /friend/ segment as UpdateUserOuchiInfo.
                return "/friend/loadUserOuchiInfo";
            }
        }

        /// <summary>
        /// 大きな家リスト取得
        /// </summary>
        public static string LoadOuchiUserList
        {
            get
            {
                // Third house path under /friend/.
                return "/friend/loadOuchiUserList";
            }
        }

        /// <summary>
        /// 第三回イベント現在のイベント取得
        /// </summary>
        public static string LoadCurrentEvent
        {
            get
            {
                // In this /battle/ group three actions start with a capital L, while
                // insertEventUserScore is lower case. The strings are used exactly as written.
                return "/battle/LoadCurrentEvent";
            }
        }

        /// <summary>
        /// 第三回イベント報酬取得
        /// </summary>
        public static string LoadEventRewards
        {
            get
            {
                return "/battle/LoadEventRewards";
            }
        }

        /// <summary>
        /// 第三回イベントイベントランキング取得
        /// </summary>
        public static string LoadEventUserRank
        {
            get
            {
                // Capitalised action name, like LoadCurrentEvent and LoadEventRewards.
                return "/battle/LoadEventUserRank";
            }
        }

        /// <summary>
        /// 第三回イベント
        /// </summary>
        public static string InsertEventUserScore
        {
            get
            {
                // Lower-case action name, unlike the three Load entries just above.
                return "/battle/insertEventUserScore";
            }
        }

        /// <summary>
        /// ゲーム部屋修改专用イベント情報取得
        /// </summary>
        public static string WLoadEventInfo
        {
            get
            {
                // The /battle_w/ group uses the action names loadEventInfo, loadEventRewards,
                // loadEventUserRank and insertUserScore, plus loadDateTime. Only the prefix
                // segment tells the event groups apart.
                return "/battle_w/loadEventInfo";
            }
        }

        /// <summary>
        /// ゲーム部屋修改专用イベント報酬取得
        /// </summary>
        public static string WLoadEventRewards
        {
            get
            {
                // Same action name as the /battle_3/ and /battle_r/ reward paths.
                return "/battle_w/loadEventRewards";
            }
        }

        /// <summary>
        /// ゲーム部屋修改专用ランキング取得
        /// </summary>
        public static string WLoadEventUserRank
        {
            get
            {
                // Same action name as the /battle_3/ and /battle_r/ ranking paths.
                return "/battle_w/loadEventUserRank";
            }
        }

        /// <summary>
        /// ゲーム部屋修改专用イベントスコア送信
        /// </summary>
        public static string WInsertUserScore
        {
            get
            {
                // The action name matches the bare /battle/insertUserScore; only the prefix
                // differs.
                return "/battle_w/insertUserScore";
            }
        }

        /// <summary>
        /// ゲーム部屋修改专用イベント日時取得
        /// </summary>
        public static string WLoadDateTime
        {
            get
            {
                // A /battle_w/ version of the bare /battle/loadDateTime path.
                return "/battle_w/loadDateTime";
            }
        }

        /// <summary>
        /// バトルバッジランキング情報取得
        /// </summary>
        public static string LoadBadgeRankingList
        {
            get
            {
                // Bare /battle/ ranking path, like LoadRankingList.
                return "/battle/loadBadgeRankingList";
            }
        }

        /// <summary>
        /// 第四回イベント現在のイベント取得
        /// </summary>
        public static string BLoadEventInfo
        {
            get
            {
                // The same four action names again under /battle_3/, picked by the B prefix on the
                // property names.
                return "/battle_3/loadEventInfo";
            }
        }

        /// <summary>
        /// 第四回イベント報酬取得
        /// </summary>
        public static string BLoadEventRewards
        {
            get
            {
                // Second of the four /battle_3/ paths.
                return "/battle_3/loadEventRewards";
            }
        }

        /// <summary>
        /// 第四回イベントイベントランキング取得
        /// </summary>
        public static string BLoadEventUserRank
        {
            get
            {
                // Third /battle_3/ path.
                return "/battle_3/loadEventUserRank";
            }
        }

        /// <summary>
        /// 第四回イベント
        /// </summary>
        public static string BInsertUserScore
        {
            get
            {
                // Score path for /battle_3/.
                return "/battle_3/insertUserScore";
            }
        }

        /// <summary>
        /// バトルなでなでランキング情報取得
        /// </summary>
        public static string LoadNadeEsaRank
        {
            get
            {
                // Bare /battle/ ranking path, beside the other ranking lists.
                return "/battle/loadNadeEsaRank";
            }
        }

        /// <summary>
        /// FB連携
        /// </summary>
        public static string InsertFacebook
        {
            get
            {
                // The two Facebook entries are the only ones under /facebook/.
                return "/facebook/insertFacebook";
            }
        }

        /// <summary>
        /// FB連携更新
        /// </summary>
        public static string UpdateFacebookUser
        {
            get
            {
                // Second /facebook/ path; the action name matches the property name.
                return "/facebook/updateFacebookUser";
            }
        }

        /// <summary>
        /// FBフレンド取得
        /// </summary>
        public static string GetFBAlreadyInvitedIds
        {
            get
            {
                // Names differ: GetFBAlreadyInvitedIds maps to /user/getFBInvitedFriendIdList.
                return "/user/getFBInvitedFriendIdList";
            }
        }

        /// <summary>
        /// FB招待送信数
        /// </summary>
        public static string InsertFBInvitation
        {
            get
            {
                // InsertFBInvitation maps to /user/insertUserFBInvitation, with User added in the
                // path.
                return "/user/insertUserFBInvitation";
            }
        }

        /// <summary>
        /// プッシュ連携
        /// </summary>
        public static string InsertDeviceToken
        {
            get
            {
                // The property says Insert, but the path is /user/updateDeviceTokenStatus.
                return "/user/updateDeviceTokenStatus";
            }
        }


        /// <summary>
        /// ゲームNG5
        /// </summary>
        public static string CheckNgPurchase
        {
            get
            {
                // Maps to the short path /user/check_ng, which shares no wording with the property
                // name.
                return "/user/check_ng";
            }
        }

        /// <summary>
        /// Asusゴールド課金対応
        /// </summary>
        public static string InsertUserPurchase
        {
            get
            {
                // A bare /history/ path, unlike the AWSMain-based /history/ entries near the top.
                return "/history/insertUserPurchase";
            }
        }

        /// <summary>
        /// アドネットワーク移行
        /// </summary>
        public static string GetAdId
        {
            get
            {
                // Bare /user/ path whose action name matches the property name.
                return "/user/getAdId";
            }
        }


        /// <summary>
        /// フォトシール５
        /// </summary>
        public static string LoadWheelGameList
        {
            get
            {
                // Bare /user/ path.
                return "/user/loadWheelGameList";
            }
        }

        /// <summary>
        /// 1.17.0対応
        /// </summary>
        public static string UpdateUserCollection
        {
            get
            {
                // Bare /user/ path for collection updates.
                return "/user/updateUserCollection";
            }
        }


        /// <summary>
        /// 1.17.0対応 服を着る
        /// </summary>
        public static string UpdateDressStatus
        {
            get
            {
                // Bare /user/ path whose action name matches the property name.
                return "/user/updateDressStatus";
            }
        }


        /// <summary>
        /// 1.17.0対応 招待コードと報酬の一覧を取得
        /// </summary>
        public static string SubmitInviteCode
        {
            get
            {
                // SubmitInviteCode and LoadInviteRewardList are bare /user/ paths whose action
                // names match their property names.
                return "/user/submitInviteCode";
            }
        }

        /// <summary>
        /// 1.17.0対応 招待コードを入力して報酬を取る
        /// </summary>
        public static string LoadInviteRewardList
        {
            get
            {
                // Second of the invite paths under /user/.
                return "/user/loadInviteRewardList";
            }
        }

        /// <summary>
        /// 1.18.0対応 レースの情報取得
        /// </summary>
        public static string LoadCurrentRace
        {
            get
            {
                // LoadCurrentRace maps to /battle_r/loadEventInfo, the action name the /battle_w/
                // and /battle_3/ groups also use.
                return "/battle_r/loadEventInfo";
            }
        }

        /// <summary>
        /// 1.18.0対応 レースの報酬情報取得
        /// </summary>
        public static string LoadRaceRewards
        {
            get
            {
                // The race group reuses loadEventRewards under its own /battle_r/ prefix.
                return "/battle_r/loadEventRewards";
            }
        }

        /// <summary>
        /// 1.18.0対応 レースのスコアランキング情報取得
        /// </summary>
        public static string LoadRaceUserRank
        {
            get
            {
                // Same loadEventUserRank action as the other event groups.
                return "/battle_r/loadEventUserRank";
            }
        }

        /// <summary>
        /// 1.18.0対応 スコア送信
        /// </summary>
        public static string InsertRaceUserScore
        {
            get
            {
                // Same insertUserScore action as the other event groups, prefixed with /battle_r/.
                return "/battle_r/insertUserScore";
            }
        }

        /// <summary>
        /// 1.18.0対応 交流シールステージのコース一覧情報
        /// </summary>
        public static string LosdPostingStageList
        {
            get
            {
                return "/user/losdPostingStageList";
            }
        }

        /// <summary>
        /// 1.18.0対応 交流シールステージのコースをスタートした
        /// </summary>
        public static string InsertPostingStage
        {
            get
            {
                // Stage start and result share the /user/ prefix with the stage list; insert and
                // update are separate paths.
                return "/user/insertPostingStage";
            }
        }

        /// <summary>
        /// 1.18.0対応 交流シールステージのコースリザルト
        /// </summary>
        public static string UpdatePostingStage
        {
            get
            {
                // Update path paired with InsertPostingStage.
                return "/user/updatePostingStage";
            }
        }



        /// <summary>
        /// 1.19.0対応 自ギルド情報
        /// </summary>
        public static string GuildMy
        {
            get
            {
                // Guild entries use the /guild_2/ prefix with short action names. Some do not
                // spell out the property name: GuildMList maps to mlist and GuildPic to pic.
                return "/guild_2/my";
            }
        }

        /// <summary>
        /// 1.19.0対応 リーグ情報
        /// </summary>
        public static string GuildLeague
        {
            get
            {
                // Bare /guild_2/ path; the action name is the property name without Guild, in
                // lower case.
                return "/guild_2/league";
            }
        }

        /// <summary>
        /// 1.19.0対応 トップ情報
        /// </summary>
        public static string GuildTop
        {
            get
            {
                // Same pattern: Guild dropped, remainder lower-cased.
                return "/guild_2/top";
            }
        }

        /// <summary>
        /// 1.19.0対応 ギルド詳細情報
        /// </summary>
        public static string GuildGuild
        {
            get
            {
                return "/guild_2/guild";
            }
        }

        /// <summary>
        /// 1.19.0対応 ギルドリスト情報
        /// </summary>
        public static string GuildList
        {
            get
            {
                // Same pattern for list.
                return "/guild_2/list";
            }
        }

        /// <summary>
        /// 1.19.0対応 ギルドメンバーリスト情報
        /// </summary>
        public static string GuildMList
        {
            get
            {
                return "/guild_2/mlist";
            }
        }

        /// <summary>
        /// 1.19.0対応 ギルドメンバー詳細情報
        /// </summary>
        public static string GuildPic
        {
            get
            {
                return "/guild_2/pic";
            }
        }

        /// <summary>
        /// 1.19.0対応 ギルド作成
        /// </summary>
        public static string GuildGen
        {
            get
            {
                // GuildGen, GuildDel, GuildInj, GuildWtd and GuildIng map to three-letter actions
                // formed by dropping Guild and lower-casing the rest.
                return "/guild_2/gen";
            }
        }

        /// <summary>
        /// 1.19.0対応 ギルド削除（解散）
        /// </summary>
        public static string GuildDel
        {
            get
            {
                return "/guild_2/del";
            }
        }

        /// <summary>
        /// 1.19.0対応 ギルド参加
        /// </summary>
        public static string GuildInj
        {
            get
            {
                return "/guild_2/inj";
            }
        }

        /// <summary>
        /// 1.19.0対応 ギルド脱退
        /// </summary>
        public static string GuildWtd
        {
            get
            {
                return "/guild_2/wtd";
            }
        }

        /// <summary>
        /// 1.19.0対応 ギルド設定変更
        /// </summary>
        public static string GuildIng
        {
            get
            {
                return "/guild_2/ing";
            }
        }

        /// <summary>
        /// 1.19.0対応 ギルドランキング
        /// </summary>
        public static string GuildRank
        {
            get
            {
                return "/guild_2/rank";
            }
        }

        /// <summary>
        /// 1.19.0対応 イベント時間
        /// </summary>
        public static string GuildEvInfo
        {
            get
            {
                // Uses the mixed-case action evInfo, not the loadEventInfo name of the battle
                // groups.
                return "/guild_2/evInfo";
            }
        }

        /// <summary>
        /// 1.19.0対応 個人 ランク報酬
        /// </summary>
        public static string GuildLoadEventRewards
        {
            get
            {
                // The guild group also carries loadEventRewards and loadEventUserRank, the action
                // names the battle groups use, under its own prefix.
                return "/guild_2/loadEventRewards";
            }
        }

        /// <summary>
        /// 1.19.0対応 個人 ユーザーランク報酬
        /// </summary>
        public static string GuildLoadEventUserRank
        {
            get
            {
                return "/guild_2/loadEventUserRank";
            }
        }

        /// <summary>
        /// 1.19.0対応 ギルドスコア送信
        /// </summary>
        public static string GuildSendScore
        {
            get
            {
                // Last entry. Guild score submission uses sendScore, not the insertUserScore name
                // of the battle and race groups.
                return "/guild_2/sendScore";
            }
        }
    }
}
