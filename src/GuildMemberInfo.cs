using UnityEngine;

public class GuildMemberInfo : MonoBehaviour {
    /// <summary>
    /// ビジットマネージャー
    /// </summary>
    [SerializeField]
    VisitManager visitManager;
    /// <summary>
    /// ランクラベル
    /// </summary>
    [SerializeField]
    UILabel rankLabel;
    /// <summary>
    /// レベルラベル
    /// </summary>
    [SerializeField]
    UILabel levelLabel;
    /// <summary>
    /// 名前ラベル
    /// </summary>
    [SerializeField]
    UILabel nameLabel;
    /// <summary>
    /// 追加点数ラベル
    /// </summary>
    [SerializeField]
    UILabel plusPointLabel;
    /// <summary>
    /// ポイントラベル
    /// </summary>
    [SerializeField]
    UILabel pointLabel;
    /// <summary>
    /// ビジットスプライト
    /// </summary>
    [SerializeField]
    UISprite visitSprite;
    /// <summary>
    /// 退会スプライト
    /// </summary>
    [SerializeField]
    UISprite leaveSprite;
    /// <summary>
    /// 除名スプライト
    /// </summary>
    [SerializeField]
    UISprite expulsionSprite;
    /// <summary>
    /// ギルド加入日時用
    /// </summary>
    [SerializeField]
    UILabel insertDatetimeLabel;
    /// <summary>
    /// id
    /// </summary>
    public int id = -1;
    /// <summary>
    /// 自身判定フラグ
    /// </summary>
    public bool mySelf = false;
    /// <summary>
    /// ギルド長フラグ
    /// </summary>
    public bool myGuild = false;
    /// <summary>
    /// マスターId
    /// </summary>
    public int masterId = -1;
    /// <summary>
    /// 順位
    /// </summary>
    public int rank = 0;
    /// <summary>
    /// レベル
    /// </summary>
    public int level = 0;
    /// <summary>
    /// 名前
    /// </summary>
    public string name = string.Empty;
    /// <summary>
    /// 追加点数
    /// </summary>
    public int plusPoint = 0;
    /// <summary>
    /// 点数
    /// </summary>
    public int point = 0;
    /// <summary>
    /// ギルド加入日時
    /// </summary>
    public string insertDatetime = string.Empty;

    /// <summary>
    /// 毎回のアップデート
    /// </summary>
	void Update () {
        if (SaveData.instance != null && SaveData.instance.data != null)
        {
            mySelf = SaveData.instance.data.user_id == id;
            myGuild = SaveData.instance.data.user_id == masterId;
        }

        if (rankLabel != null)
        {
                rankLabel.text = rank > 0 ?  rank + LocalizationCustom.Get("145",LocalizationCustom.LocalizeType.Normal) : string.Empty;
        }
        if (levelLabel != null)
        {
            levelLabel.text = string.Empty + level;
        }
        if (nameLabel != null)
        {
            nameLabel.text = name;
        }
        if (plusPointLabel != null)
        {
            plusPointLabel.text = string.Empty + plusPoint;
        }
        if (pointLabel != null)
        {
            pointLabel.text = string.Empty + point;
        }
        if (visitSprite != null)
        {
            visitSprite.gameObject.SetActive(!mySelf);
        }
        if (leaveSprite != null)
        {
            leaveSprite.gameObject.SetActive(mySelf);
        }
        if (expulsionSprite != null)
        {
            expulsionSprite.gameObject.SetActive(myGuild && !mySelf);
        }

        if (insertDatetimeLabel != null)
        {
            insertDatetimeLabel.text = insertDatetime;
        }
	}

    /// <summary>
    /// 飼育小屋に移動
    /// </summary>
    private void Visit()
    {
        if (visitManager == null)
        {
            return;
        }

        VisitManager.FriendName = name;
        visitManager.SetVisitCage(id);
    }

}
