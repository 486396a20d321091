/*
 * Hides this object once Google Play Games reports a login, either by polling in Update or from
 * the login callback, and ignores further clicks while a login is pending.
 */
using UnityEngine;

namespace Cross
{
    /// <summary>
    /// 起動時に表示されるログインボタンの表示/非表示を管理するコンポーネント.
    /// </summary>
    public class GooglePlayGamesLoginButton : MonoBehaviour
    {
        private bool login;

        void Update()
        {
            if(GooglePlayGamesManager.IsLoggedIn)
            {
                gameObject.SetActive(false);
            }
        }

        void OnClick()
        {
            Login();
        }

        void Login()
        {
            if(login)
            {
                return;
            }
            
            login = true;
            GooglePlayGamesManager.Login(Callback);
        }

        void Callback(bool result)
        {
            // Cleared before the result is checked, so a failed login can be retried with another
            // click.
            login = false;

            if(result)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
