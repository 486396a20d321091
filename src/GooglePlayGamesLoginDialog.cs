/*
 * Shows a login prompt, Japanese or other by Utility.Japanese, on the first Start in the process,
 * and only when not logged in and no choice is stored in PlayerPrefs; every later instance
 * destroys itself. The stored key becomes 1 once logged in or after a login attempt and -1 when
 * declined, so the prompt is not shown again.
 */
using Cross;
using Cross.Android;
using UnityEngine;

/// <summary>
/// 起動時にログインを促すダイアログの表示を管理するコンポーネント.
/// </summary>
public class GooglePlayGamesLoginDialog : MonoBehaviour
{
    [SerializeField]
    private AlertDialog.Paramater googlePlayGameLoginDialogJp;
    
    [SerializeField]
    private AlertDialog.Paramater googlePlayGameLoginDialogUs;

    /// <summary>
    /// Static, so it stays false for the rest of the process after the first instance's Start, and
    /// every later instance takes the destroy branch.
    /// </summary>
    private static bool init = true;

    void Start()
    {
        if(GooglePlayGamesManager.IsLoggedIn)
        {
            PlayerPrefs.SetInt("GooglePlayGamesInitialize.GooglePlayGameLoginKey", 1);
            PlayerPrefs.Save();
        }

        if(init)
        {
            init = false;

            if(!GooglePlayGamesManager.IsLoggedIn)
            {
                if(PlayerPrefs.GetInt("GooglePlayGamesInitialize.GooglePlayGameLoginKey", 0) == 0)
                {
                    if(Utility.Japanese)
                    {
                        AlertDialog.Show(googlePlayGameLoginDialogJp);
                    }
                    else
                    {
                        AlertDialog.Show(googlePlayGameLoginDialogUs);
                    }
                }
            }
        }
        else
        {
            GameObjectCustom.Destroy(gameObject);
        }
    }

    void Positive(string value)
    {
        Loading.On();

        GooglePlayGamesManager.Login(delegate(bool result)
        {
            GooglePlayGamesInitialize.UpdateStatus();
            // Stored as 1 whatever the login result, so a failed attempt also stops the prompt
            // from appearing again.
            PlayerPrefs.SetInt("GooglePlayGamesInitialize.GooglePlayGameLoginKey", 1);
            PlayerPrefs.Save();
            Loading.Off();
        });
    }

    void Neutral(string value)
    {
    }

    void Negative(string value)
    {
        PlayerPrefs.SetInt("GooglePlayGamesInitialize.GooglePlayGameLoginKey", -1);
        PlayerPrefs.Save();
    }
}
