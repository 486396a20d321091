/*
 * Shows a badge whose count is stored in PlayerPrefs under the fixed prefix plus the notice type
 * name. Each instance registers itself in a static list in Awake and refreshes when enabled. The
 * static SetNotice writes the count, clamped at zero, and then refreshes one live badge of that
 * type. Refresh updates the flag and label and restarts or pauses the animator. For non-All badges
 * it also pushes the opted-in total to the All badge.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINotice : MonoBehaviour
{
	const string Key = "UINotice.NoticeStatus.Key.";
	[SerializeField]
	protected UINoticeType _uiNoticeType = default(UINoticeType);
	[SerializeField]
	UISprite _flag = default (UISprite);
	[SerializeField]
	UILabel _count = default (UILabel);
	[SerializeField]
	Animator _animator = default (Animator);
	[SerializeField]
	bool _allCount = false;
	int _countValue = 0;
	
	/// <summary>
	/// The flag shows only for counts above zero, while the label text is set even for 0.
	/// </summary>
	public int Count { get { return _countValue; } private set {
			_countValue = value;
			if (_flag != null)
			{
				_flag.gameObject.SetActive (_countValue > 0);
			}
			if (_count != null) 
			{
				_count.text = _countValue + "";
			}
		} }

	static List<UINotice> _all = new List<UINotice>();
	/// <summary>
	/// Sums only positive counts of badges with _allCount set and skips destroyed entries, so
	/// opted-in counts 2, 0 and 3 give 5.
	/// </summary>
	public static int CountAll  
	{
		get {
			int	count = 0;
			for (int i = 0, imax = _all.Count; i < imax; i++) 
			{
				if (_all[i] == null) continue;
				if (_all[i].Count > 0 && _all[i]._allCount)
				{
					count += _all[i].Count;
				}
			}
			return count;
		}
	}

	public int NoticeStatus 
	{
		get {return PlayerPrefs.GetInt (Key + _uiNoticeType.ToString (), 0);}
		set {
			PlayerPrefs.SetInt (Key + _uiNoticeType.ToString (), value);
			PlayerPrefs.Save ();
		}
	}

	public static void SetNotice(UINoticeType uiNoticeType, bool status)
	{
		SetNotice(uiNoticeType, status == false ? 0 : 1);
	}

	public static void SetNoticeMinusOne(UINoticeType uiNoticeType)
	{
		// At 0 this asks for -1, which SetNotice clamps back to 0.
		SetNotice (uiNoticeType, PlayerPrefs.GetInt (Key + uiNoticeType.ToString (), 0) - 1);
	}
	
	public static void SetNotice(UINoticeType uiNoticeType, int count=0)
	{
		if (count < 0) count = 0;
		PlayerPrefs.SetInt (Key + uiNoticeType.ToString (), count);
		PlayerPrefs.Save ();
		// Walks backward so RemoveAt does not shift entries not yet visited. It stops at the first
		// match from the end, so earlier badges of the same type are not refreshed here.
		for (int i = _all.Count - 1; i >= 0; i--) 
		{
			UINotice	uiNotice = _all[i];
			if (uiNotice == null) 
			{
				_all.RemoveAt(i);
				continue;
			}
			if (uiNotice._uiNoticeType == uiNoticeType)
			{
				uiNotice.Refresh ();
				return;
			}
		}
	}

	public static int GetNotice(UINoticeType uiNoticeType)
	{
		return PlayerPrefs.GetInt (Key + uiNoticeType.ToString (), 0);
	}

	void OnValidate()
	{
		if (_flag == null)
		{
			_flag = GetComponent<UISprite>();
		}
		if (_count == null)
		{
			_count = GetComponentInChildren<UILabel>();
		}
	}

	void Awake()
	{
		// The backward walk drops destroyed entries, and the return keeps this badge from being
		// added twice.
		for (int i = _all.Count - 1, imax = 0; i >= imax; i--)
		{
			UINotice	un = _all[i];
			if (un == null) 
			{
				_all.RemoveAt(i);
			}
			else if (un == this)
			{
				return;
			}
		}
		_all.Add (this);
	}

	void OnEnable()
	{
		Refresh ();
	}

	public virtual void Refresh()
	{
		Count = NoticeStatus;
		if (_animator != null)
		{
			AnimatorStateInfo	asi = _animator.GetCurrentAnimatorStateInfo(0);
			// Restarts the current state from time 0. A speed of 0 then holds it at its first
			// frame while the count is zero.
			_animator.Play(asi.fullPathHash, 0, 0.0f);
			_animator.speed = Count <= 0 ? 0.0f : 1.0f;
		}

		// The All badge is excluded because SetNotice(All) refreshes it, and letting it call
		// SetNotice(All) again would recurse without end.
		if (_uiNoticeType != UINoticeType.All)
		{
			SetNotice(UINoticeType.All, CountAll);
		}
	}

}
