/*
 * Sends guild create, join and member-list requests through JsonManager with the device ID, then
 * reports the outcome in a message window. Create and join share ShowResult, which treats a
 * missing reply or a non-zero result code the same as a network failure. The member list fills a
 * pool of copies of a template item, reuses them on later refreshes and hides any left over, then
 * lays out the grid and opens the list window. Every message is chosen in Japanese or English when
 * it is shown, and it is logged even when no window is assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// ギルド（作成・参加・メンバー一覧）のサーバー通信
/// </summary>
public class GuildManager : MonoBehaviour
{
	/// <summary>
	/// 通信結果（作成・参加）
	/// </summary>
	public class GuildResult
	{
		/// <summary>
		/// 結果（0:成功）
		/// </summary>
		public int result;
		/// <summary>
		/// ギルドID
		/// </summary>
		public int guildId;
	}

	/// <summary>
	/// メンバー一覧
	/// </summary>
	public class GuildMemberListJson
	{
		/// <summary>
		/// ギルド長のユーザーID
		/// </summary>
		public int masterId;
		/// <summary>
		/// メンバー
		/// </summary>
		public GuildMember[] memberList;
	}

	/// <summary>
	/// メンバー
	/// </summary>
	public class GuildMember
	{
		/// <summary>
		/// GuildMemberListSuccess copies each of these fields onto one GuildMemberInfo item; null
		/// strings become empty there.
		/// </summary>
		public int userId;
		public int rank;
		public int level;
		public string userName;
		public int plusPoint;
		public int point;
		public string insertDatetime;
	}

	/// <summary>
	/// 結果表示ウィンドウ
	/// </summary>
	[SerializeField]
	private MessageWindow messageWindow;

	/// <summary>
	/// メンバー一覧ウィンドウ
	/// </summary>
	[SerializeField]
	private MessageWindow memberListWindow;

	/// <summary>
	/// メンバー項目の原本
	/// </summary>
	[SerializeField]
	private GuildMemberInfo memberInfoBase;

	/// <summary>
	/// メンバー項目の並び
	/// </summary>
	[SerializeField]
	private UIGrid memberGrid;

	/// <summary>
	/// Pool of copies of memberInfoBase that grows when needed and is kept across refreshes; item i
	/// shows member i.
	/// </summary>
	private List<GuildMemberInfo> memberInfoList = new List<GuildMemberInfo>();

	/// <summary>
	/// ギルド作成
	/// </summary>
	/// <param name="guildName">ギルド名</param>
	public void GuildGen(string guildName)
	{
		// A null or empty name sends nothing and shows no message.
		if (string.IsNullOrEmpty(guildName))
		{
			return;
		}

		// Request parameters follow the callbacks as name/value pairs. The success lambda may
		// still end in the failure message if the reply code is not 0.
		JsonOperation jo = JsonManager.Create(URL.GuildGen,
			(result) => { ShowResult(result, "ギルドを作成しました", "The guild was created."); },
			ConnectFailure,
			null,
			"device_id", Global.deviceId,
			"guild_name", guildName);
		// If Create returns null, no request is sent and nothing is shown.
		if (jo != null)
		{
			jo.Start();
		}
	}

	/// <summary>
	/// ギルド参加
	/// </summary>
	/// <param name="guildId">ギルドID</param>
	public void GuildInj(string guildId)
	{
		// Unlike GuildGen, the ID is sent unchecked as a string.
		JsonOperation jo = JsonManager.Create(URL.GuildInj,
			(result) => { ShowResult(result, "ギルドに参加しました", "You joined the guild."); },
			ConnectFailure,
			null,
			"device_id", Global.deviceId,
			"guild_id", guildId);
		if (jo != null)
		{
			jo.Start();
		}
	}

	/// <summary>
	/// ギルドメンバー一覧表示
	/// </summary>
	/// <param name="guildId">ギルドID</param>
	public void GuildMemberList(string guildId)
	{
		JsonOperation jo = JsonManager.Create(URL.GuildMList,
			GuildMemberListSuccess,
			ConnectFailure,
			null,
			"device_id", Global.deviceId,
			"guild_id", guildId);
		if (jo != null)
		{
			jo.Start();
		}
	}

	/// <summary>
	/// メンバー一覧取得成功
	/// </summary>
	private void GuildMemberListSuccess(JsonOperation jo)
	{
		// A missing reply, a missing list or no template all fall back to the generic
		// communication failure message.
		GuildMemberListJson json = jo.GetJson<GuildMemberListJson>();
		if (json == null || json.memberList == null || memberInfoBase == null)
		{
			ConnectFailure(jo);
			return;
		}

		// The template is active only while copies are made and filled, and it is hidden again at
		// the end, so only the copies are laid out.
		memberInfoBase.gameObject.SetActive(true);
		for (int i = 0, iMax = json.memberList.Length; i < iMax; i++)
		{
			// Copies are made only when members outnumber the pool. For example, 3 items and 5
			// members add 2 copies under the template's parent, keeping local transforms because
			// worldPositionStays is false.
			if (memberInfoList.Count <= i)
			{
				GuildMemberInfo info = Instantiate(memberInfoBase) as GuildMemberInfo;
				info.transform.SetParent(memberInfoBase.transform.parent, false);
				memberInfoList.Add(info);
			}
			GuildMember member = json.memberList[i];
			GuildMemberInfo target = memberInfoList[i];
			target.id = member.userId;
			// Every item gets the same guild master ID from the reply.
			target.masterId = json.masterId;
			target.rank = member.rank;
			target.level = member.level;
			target.name = member.userName ?? string.Empty;
			target.plusPoint = member.plusPoint;
			target.point = member.point;
			target.insertDatetime = member.insertDatetime ?? string.Empty;
			target.gameObject.SetActive(true);
		}
		// Surplus items are hidden, not destroyed. For example, 5 pooled items and 2 members hide
		// items 2 to 4.
		for (int i = json.memberList.Length, iMax = memberInfoList.Count; i < iMax; i++)
		{
			memberInfoList[i].gameObject.SetActive(false);
		}
		memberInfoBase.gameObject.SetActive(false);

		// Reposition runs after every active state is final, so the layout matches the items that
		// are shown.
		if (memberGrid != null)
		{
			memberGrid.Reposition();
		}
		if (memberListWindow != null)
		{
			memberListWindow.openFlag = true;
		}
	}

	/// <summary>
	/// 作成・参加の結果表示
	/// </summary>
	private void ShowResult(JsonOperation jo, string textJp, string textEn)
	{
		GuildResult result = jo.GetJson<GuildResult>();
		// Result code 0 is success. A null reply or any other code shows the network-failure text.
		if (result == null || result.result != 0)
		{
			ConnectFailure(jo);
			return;
		}
		OpenMessage(LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal) ? textJp : textEn);
	}

	/// <summary>
	/// 通信失敗
	/// </summary>
	private void ConnectFailure(JsonOperation jo)
	{
		OpenMessage(LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal) ? "通信に失敗しました" : "Communication failed.");
	}

	/// <summary>
	/// メッセージ表示
	/// </summary>
	private void OpenMessage(string text)
	{
		// The log line is written even when messageWindow is missing.
		Debug.Log("GuildManager : " + text);
		if (messageWindow == null)
		{
			return;
		}
		messageWindow.text = text;
		messageWindow.openFlag = true;
	}
}
