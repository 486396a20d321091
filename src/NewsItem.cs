/*
 * Shows one news entry's title, toggles its read or unread marker, and hands clicks to the
 * NewsManager with the item itself.
 */
using UnityEngine;

/// <summary>
/// ニュースアイテム.
/// </summary>
public class NewsItem : MonoBehaviour
{
    [SerializeField]
    private NewsManager _newsManager;

    [SerializeField]
    private UILabel _titleLabel;

    [SerializeField]
    private GameObject _readObject;

    [SerializeField]
    private GameObject _unreadObject;

    public NewsManager.NewsDto newsDto { get; private set; }

    public bool Initialize(NewsManager.NewsDto newsDto)
    {
        this.newsDto = newsDto;
        // The Japanese title is used only when the language string is exactly "Japanese"; any
        // other language gets the English title.
        this._titleLabel.text = LocalizationCustom.GetLanguage(LocalizationCustom.LocalizeType.Normal) ==
                                "Japanese"
            ? newsDto.titleJp
            : newsDto.titleEn;
        // Only the value 1 counts as read; the return value lets the caller tell whether this
        // entry is read.
        var isRead = newsDto.isRead == 1;
        _readObject.SetActive(isRead);
        _unreadObject.SetActive(!isRead);
        return isRead;
    }

    /// <summary>
    /// クリック.
    /// </summary>
    public void Click()
    {
        this._newsManager.ClickItem(this);
    }
}
