/*
 * Fetches the device's announcements from the server, sorts them and fills a pooled list of
 * NewsItem rows, then decides whether to open the list window. Clicking a row sends a read mark to
 * the server unless the item is already read, and then fills the detail window from that item.
 * _connect and _currentNewsItem each block a second request while one is pending. The static
 * InitializeOpen flag means only the first fetch is gated on unread items or the saved always-open
 * setting.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using System;

public class NewsManager : MonoBehaviour {

    [SerializeField]
    MessageWindow _listWindow;
    [SerializeField]
    UIGrid _uiGrid;
    [SerializeField]
    NewsItem _newsItembase;
    [SerializeField]
    GameObject _noNewsObject;
    [SerializeField]
    GameObject _checkMarkObject;
    [SerializeField]
    MessageWindow _detailWindow;
    [SerializeField]
    UILabel _titleLabel;
    [SerializeField]
    UILabel _textLabel;
    [SerializeField]
    GameObject _updateButton;
    [SerializeField]
    GameObject _defaultImage;
    [SerializeField]
    GameObject[] _imageObjects;

    /// <summary>
    /// Row pool kept across fetches; a row is hidden rather than destroyed when a later fetch
    /// returns fewer items.
    /// </summary>
    List<NewsItem> _newsItemList = new List<NewsItem>();
    NewsItem _currentNewsItem;

    /// <summary>
    /// Set while the news request is pending so repeated Open calls are ignored; cleared on both
    /// success and failure.
    /// </summary>
    bool _connect;
    /// <summary>
    /// Saved as an int: any stored value other than 1 reads as false.
    /// </summary>
    bool IsAlwaysOpen {
        get {
            return SaveData.instance.data.alwaysOpenNews == 1;
        }
        set {
            SaveData.instance.data.alwaysOpenNews = value ? 1 : 0;
        }
    }

    const string NewsDeviceId = "deviceId";
    const string NewsMstId    = "mstId";

    /// <summary>
    /// Static, so it is shared by every instance; once any fetch has finished or failed, later
    /// fetches always open the list.
    /// </summary>
    public static bool InitializeOpen;

    public void Open() {
        if(_connect) {
            return;
        }
        _connect = true;

        JsonManager.Create (
            URL.GetNews,
            GetNewsSuccess,
            (r) => { 
                // A failed fetch still sets InitializeOpen, so the next successful fetch opens the
                // list unconditionally.
                _connect = false; InitializeOpen = true;
            },
            null,
            NewsDeviceId, Global.deviceId
        ).Start();
    }

    void GetNewsSuccess(JsonOperation jo) {
        _connect = false;

        NewsJson news = jo.GetJson<NewsJson>();

        int i = 0;
        bool isAllRead = true;

        if(news != null && news.news != null && 0 < news.news.Count) {
            _newsItembase.gameObject.SetActive(true);

            // Orders by sort descending, then id descending: sort 2 comes before sort 1, and with
            // equal sort, id 9 comes before id 4.
            news.news.Sort(
                (a, b) => a.sort == b.sort ?
                          a.id == b.id ? 0: (a.id < b.id ? 1 : -1)
                          : (a.sort < b.sort ? 1 : -1)
            );

            for(int j = 0, jmax = news.news.Count; j < jmax; j++) {
                if(news.news[j] == null) {
                    continue;
                }

                // Clones the template under the template's parent only when the pool has fewer
                // rows than the entries placed so far.
                if (_newsItemList.Count <= i) {
                    NewsItem item = UnityEngine.Object.Instantiate(_newsItembase);
                    item.transform.SetParent(_newsItembase.transform.parent, false);
                    _newsItemList.Add(item);
                }

                // すべて既読か
                if(!_newsItemList[i].Initialize(news.news[j])) {
                    isAllRead = false;
                }
                _newsItemList[i].gameObject.SetActive(true);
                i++;
            }

            // Hides the template so it never appears as a list entry itself.
            _newsItembase.gameObject.SetActive(false);
        }

        // Hides leftover pooled rows from an earlier, longer result; i counts only the non-null
        // entries that were placed.
        for(int j = i, jmax = _newsItemList.Count; j < jmax; j++) {
            _newsItemList[j].gameObject.SetActive(false);
        }

        _noNewsObject.SetActive(i == 0);
        _uiGrid.Reposition();

        _checkMarkObject.SetActive(!IsAlwaysOpen);

        // On the first fetch the list opens only if some item's Initialize returned false or
        // always-open is set.
        if(InitializeOpen) {
            _listWindow.openFlag = true;
        } else {
            if(!isAllRead || IsAlwaysOpen) {
                _listWindow.openFlag = true;
            }
        }
        InitializeOpen = true;
    }

    public void ClickCheckBox() {
        IsAlwaysOpen = !IsAlwaysOpen;
        _checkMarkObject.SetActive(!IsAlwaysOpen);
    }

    /// <summary>
    /// _currentNewsItem acts as a lock: clicks are ignored until OpenDetail or the read-request
    /// failure clears it.
    /// </summary>
    public void ClickItem(NewsItem newsItem) {
        if(_currentNewsItem != null) {
            return;
        }

        _currentNewsItem = newsItem;

        if(_currentNewsItem.newsDto.isRead == 1) {
            OpenDetail();
            return;
        }

        JsonManager.Create(
            URL.SetRead,
            SetReadSuccess,
            (r) => { _currentNewsItem = null; },
            null,
            NewsDeviceId, Global.deviceId,
            NewsMstId, _currentNewsItem.newsDto.id.ToString()
        ).Start();
    }

    /// <summary>
    /// Updates the local DTO and refreshes the row so it shows as read without fetching again.
    /// </summary>
    void SetReadSuccess(JsonOperation jo) {
        _currentNewsItem.newsDto.isRead = 1;
        _currentNewsItem.Initialize(_currentNewsItem.newsDto);

        OpenDetail();
    }

    void OpenDetail() {
        _titleLabel.text = LocalizationCustom.GetLanguage(LocalizationCustom.LocalizeType.Normal) == "Japanese" ? _currentNewsItem.newsDto.titleJp : _currentNewsItem.newsDto.titleEn;
        _textLabel.text = LocalizationCustom.GetLanguage(LocalizationCustom.LocalizeType.Normal) == "Japanese" ? _currentNewsItem.newsDto.textJp : _currentNewsItem.newsDto.textEn;

        // Turns the two-character sequence backslash-n in server text into real line breaks.
        _textLabel.text = _textLabel.text.Replace("\\n", "\n");

        // The button is shown only when updateVer is greater than 37.
        _updateButton.SetActive(_currentNewsItem.newsDto.updateVer > 37);

        bool flag = false;

        // imageId counts from 1: imageId 2 shows _imageObjects[1]. If no slot matches or that slot
        // is null, flag stays false and the default image is shown.
        if(_currentNewsItem.newsDto.imageId > 0) {
            for(int i = 0, imax = _imageObjects.Length; i < imax; i++) {
                if(_imageObjects[i] == null) {
                    continue;
                }
                _imageObjects[i].SetActive(i == _currentNewsItem.newsDto.imageId - 1);
                if(_imageObjects[i].activeSelf) {
                    flag = true;
                }
            }
        } else {
            for(int i = 0, imax = _imageObjects.Length; i < imax; i++) {
                if(_imageObjects[i] == null) {
                    continue;
                }
                _imageObjects[i].SetActive(false);
            }
        }

        _defaultImage.SetActive(!flag);
        _detailWindow.openFlag = true;

        // Releases the click lock set in ClickItem.
        _currentNewsItem = null;
    }

    public void OpenStore() {
        Application.OpenURL(URL.StoreURL);
    }

    [Serializable]
    public class NewsDto {
        public int id;
        public int active;
        public int sort;
        public string titleJp;
        public string titleEn;
        public string textJp;
        public string textEn;
        public int imageId;
        public int updateVer;
        public int isRead;
    }

    [Serializable]
    public class NewsJson {
        public List<NewsDto> news;
    }
}
