/*
 * Asks the player for a store review and remembers the answer in one of two DiamondShop flags.
 * OpenReviewWindow stores the link and whether the request came from a harvest. OpenURL grants one
 * gem, saves and opens the link, while Later and No only close the window. SetLaterNo writes the
 * answer to the flag chosen by the stored harvest value.
 */
using UnityEngine;

public class ReviewWindow : MonoBehaviour
{

    [SerializeField]
    private MessageWindow messageWindow;

    [SerializeField]
    private UILabel message;

    private string url = string.Empty;

    private bool harvest;

    public void OpenReviewWindow(string url, string messageText, bool harvest)
    {
        if (messageWindow == null)
        {
            return;
        }
        this.url = url;
        messageWindow.openFlag = true;
        if (message != null)
        {
            message.text = messageText;
        }
        this.harvest = harvest;
    }

    public void OpenURL()
    {
        // With no link stored, nothing happens and the window stays open.
        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        SaveData.instance.data.diamondPoint++;
        SaveData.instance.Save();
        Application.OpenURL(url);
        // Reviewing counts the same as No and sets the flag to true.
        SetLaterNo(true);
    }

    public void Later()
    {
        SetLaterNo(false);
    }

    public void No()
    {
        SetLaterNo(true);
    }

    void SetLaterNo(bool no)
    {
        if (messageWindow != null)
        {
            messageWindow.openFlag = false;
        }

        if (harvest)
        {
            DiamondShop.ReviewHarvestNo = no;
        }
        else
        {
            DiamondShop.ReviewLevelNo = no;
        }
    }
}
