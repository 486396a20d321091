/*
 * Holds one guild's data in public fields and copies it into whichever UI labels are assigned,
 * once per frame. Changes to the fields by other code show up on the next frame. Two parameterless
 * methods pass the guild id as a string to the guild manager, which opens the guild's details or
 * its member list.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildInfo : MonoBehaviour {
   /// <summary>
   /// Both actions return early while this is unassigned.
   /// </summary>
   [SerializeField] private GuildManager guildManager;
    [SerializeField] private UILabel rankLabel;
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UILabel expLabel;
    [SerializeField] private UILabel pointLabel;
    [SerializeField] private UILabel membersLabel;
    [SerializeField] private UILabel nadeNeededLabel;
    [SerializeField] private UILabel insertDatetimeLabel;

    /// <summary>
    /// Until set, the actions send "-1".
    /// </summary>
    public int id = -1;
    public int rank = 0;
    public string name = string.Empty;
    public int exp = 0;
    public int point = 0;
    public int masterId = 0;
    public int members = 0;
    public int nadeNeeded = 0;
    public string insertDatetime = string.Empty;

    /// <summary>
    /// Each label is optional; unassigned ones are skipped.
    /// </summary>
    void Update()
    {
        if (rankLabel != null) {
            // Rank zero or below shows blank; rank 3 shows "3" followed by the localized text for
            // key "145".
            rankLabel.text = rank <= 0 ? string.Empty : rank.ToString() + LocalizationCustom.Get("145", LocalizationCustom.LocalizeType.Normal);
        }
        if (nameLabel != null) {
            nameLabel.text = name.ToString();
        }
        if (expLabel != null) {
            expLabel.text = exp.ToString();
        }
        if (pointLabel != null) {
            pointLabel.text = point.ToString();
        }
        if (membersLabel != null) {
            membersLabel.text = members.ToString();
        }
        if (nadeNeededLabel != null) {
            nadeNeededLabel.text = nadeNeeded.ToString();
        }
        if (insertDatetimeLabel != null) {
            // Shown exactly as stored, with no date formatting.
            insertDatetimeLabel.text = insertDatetime;
        }
    }

    /// <summary> ギルド詳細 </summary>
    public void GuildInj()
    {
        if (guildManager == null) return;
        guildManager.GuildInj(id.ToString());
    }

    /// <summary> ギルドメンバー一覧表示 </summary>
    public void GuildMList()
    {
        if (guildManager == null) return;
        guildManager.GuildMemberList(id.ToString());
    }
}
