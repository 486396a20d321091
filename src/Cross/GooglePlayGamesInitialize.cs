/*
 * Links the game to Google Play Games. The first enabled instance subscribes to login and logout
 * events and logs in again when an earlier login was saved, and every later instance destroys
 * itself. Once logged in, stroke and food counts from CatManager unlock achievements within two
 * ranges of the achievement enum, and PostScore sends both counts to leaderboards. The saved key
 * is 1 after a login, -1 after a successful logout, and 0 when never set. Every public method
 * returns early when the manager is not in use or no user is logged in.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace Cross
{
    /// <summary>
    /// GooglePlayGameServiceの管理クラス
    /// </summary>
    public class GooglePlayGamesInitialize : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Only the value 1 triggers the automatic login in OnEnable.
        /// </summary>
        public const string GooglePlayGamesLoginKey = "GooglePlayGamesInitialize.GooglePlayGameLoginKey";//Googleサービスログイン

        /// <summary>
        /// Static, so it outlives this object. Only the first enabled instance subscribes, which
        /// keeps the handlers from being registered twice.
        /// </summary>
        private static bool init = true;//初回フラグ

        #region 実績
        const GooglePlayGamesAchievementIdName firstAchieveStroke = GooglePlayGamesAchievementIdName.achievementPlease10StrokeTheHamster;//撫でた回数の実績の開始値
        const GooglePlayGamesAchievementIdName lastAchieveStroke = GooglePlayGamesAchievementIdName.achievementPlease3000000StrokeTheHamster;//撫でた回数の実績の終了値

        const GooglePlayGamesAchievementIdName firstAchieveEat = GooglePlayGamesAchievementIdName.achievementPlease3GiveFoodToTheHamster;//餌の数の実績の開始値
        const GooglePlayGamesAchievementIdName lastAchieveEat = GooglePlayGamesAchievementIdName.achievementPlease30000GiveFoodToTheHamster;//餌の数の実績の終了値
        #endregion

        private void OnEnable()
        {
            if (GooglePlayGamesManager.NotUse) return;

            if (init)
            {
                init = false;
                GooglePlayGamesManager.LoginInit += LoginInit;
                GooglePlayGamesManager.LogoutEvent += Logout;

                if (PlayerPrefs.GetInt(GooglePlayGamesLoginKey, 0) == 1)
                {
                    // Passes no callback here; the outcome arrives through the subscribed
                    // LoginInit.
                    GooglePlayGamesManager.Login(null);
                }

            }
            else
            {
                //データ引き継ぎ感染を受けた後に戻ってくると二重化するので防止
                GameObjectCustom.Destroy(gameObject);
            }
        }


        private void LoginInit(bool result)
        {
            if (GooglePlayGamesManager.NotUse) return;

            // Checks IsLoggedIn instead of the result argument, and saves 1 and pushes
            // achievements only once login is confirmed.
            if (GooglePlayGamesManager.IsLoggedIn)
            {
                UpdateStatus();

                PlayerPrefs.SetInt(GooglePlayGamesLoginKey, 1);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// ログアウト
        /// </summary>
        private void Logout(bool result)
        {
            if (GooglePlayGamesManager.NotUse) return;
            // A failed logout leaves the key as it was, so the next OnEnable may still log in
            // automatically.
            if (result)
            {
                PlayerPrefs.SetInt(GooglePlayGamesLoginKey, -1);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// 実績を更新
        /// </summary>
        public static void UpdateStatus()
        {
            if (GooglePlayGamesManager.NotUse) return;
            if (!GooglePlayGamesManager.IsLoggedIn) return;

            CheckAchieveStroke();
            CheckAchieveEat();
        }

        /// <summary>
        /// 撫でた回数の実績を更新
        /// </summary>
        public static void CheckAchieveStroke()
        {
            if (GooglePlayGamesManager.NotUse) return;
            if (!GooglePlayGamesManager.IsLoggedIn) return;
            // The range test uses enum order, so every value between the first and last stroke
            // entries counts as a stroke achievement. GetValue gives each threshold, and already
            // reached achievements are unlocked again on every check.
            foreach (GooglePlayGamesAchievementIdName e in System.Enum.GetValues(typeof(GooglePlayGamesAchievementIdName)))
            {
                if (firstAchieveStroke > e) continue;
                if (lastAchieveStroke < e) continue;

                if (CatManager.StrokeNum >= GooglePlayGamesManager.GooglePlayGamesAchievementId.GetValue(e))
                {
                    GooglePlayGamesManager.UnlockAchievement(e);
                }
            }
        }

        /// <summary>
        /// エサの与えた回数の更新
        /// </summary>
        public static void CheckAchieveEat()
        {
            if (GooglePlayGamesManager.NotUse) return;
            if (!GooglePlayGamesManager.IsLoggedIn) return;
            foreach (GooglePlayGamesAchievementIdName e in System.Enum.GetValues(typeof(GooglePlayGamesAchievementIdName)))
            {
                // The same range scan for food achievements, compared against CatManager.EatNum.
                if (firstAchieveEat > e) continue;
                if (lastAchieveEat < e) continue;

                if (CatManager.EatNum >= GooglePlayGamesManager.GooglePlayGamesAchievementId.GetValue(e))
                {
                    GooglePlayGamesManager.UnlockAchievement(e);
                }
            }
        }

        public static void PostScore()
        {
            if (GooglePlayGamesManager.NotUse) return;
            if (!GooglePlayGamesManager.IsLoggedIn) return;

            //撫ででたポイント
            if (CatManager.StrokeNum > 0)
            {
                // Only positive counts are posted, and each count goes to its own leaderboard.
                GooglePlayGamesManager.PostScore(GooglePlayGamesLeaderboardId.Stroke, CatManager.StrokeNum);
            }
            if (CatManager.EatNum > 0)
            {
                GooglePlayGamesManager.PostScore(GooglePlayGamesLeaderboardId.Food, CatManager.EatNum);
            }
        }

    }
}
