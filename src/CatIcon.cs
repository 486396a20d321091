/*
 * Drives one cat icon in a cage or skill list. Every frame, Update turns dragging on or off,
 * resizes the heart from a scale shared through the cage's selection window, greys cats that
 * cannot be used for coupling, and refreshes the skill labels and cooldown through UpdateSkill.
 * SelectCat handles a tap. A locked cat shows its unlock description. In coupling mode the tap
 * toggles the cat in or out of the two-slot coupling list. Otherwise the tap asks the cage manager
 * to switch to this cat, and the NEW badge is cleared.
 */
using UnityEngine;
using System;

public class CatIcon : MonoBehaviour
{
	/// <summary>
	/// CageManageへの参照
	/// </summary>
	public CageManager	cageManager;

	/// <summary>
	/// CatManageへの参照
	/// </summary>
	public CatManager	catManager;

	/// <summary>
	/// ドラックドロップの挙動制御のための参照
	/// </summary>
	public UIDragScrollView	dragContents;

	/// <summary>
	/// 各ネコのアイコン
	/// </summary>
	public UISprite	iconSprite;

	/// <summary>
	/// チェック画像
	/// </summary>
	public UISprite	checkSprite;

	/// <summary>
	/// ハート
	/// </summary>
	public UISprite	heartSprite;

	/// <summary>
	/// 鍵
	/// </summary>
	public UISprite	lockSprite;

	/// <summary>
	/// 赤ん坊
	/// </summary>
	public UISprite babySprite;

	/// <summary>
	/// 愛情度
	/// </summary>
	public UISprite loveSprite;

	/// <summary>
	/// 愛情度
	/// </summary>
	public UISprite	loveMeterSprite;

	/// <summary>
	/// 愛情度
	/// </summary>
	public UILabel loveMaxLabel;

	/// <summary>
	/// NEW表示
	/// </summary>
	public UISprite newSprite;

	/// <summary>
	/// ねこの名前
	/// </summary>
	public UILabel	nameLabel;

	/// <summary>
	/// 何につかってるかのステータス0以上は図鑑ページ指定、-1は編成中
	/// </summary>
	public int	useFlag;

	/// <summary>
	/// ハートのデフォルトの大きさ
	/// </summary>
	public Vector3	defaultHeartScale;

	/// <summary>
	/// スキルセレクトウィンドウの参照
	/// </summary>
	public CatSkillSelectWindow		catSkillSelectWindow;

	/// <summary>
	/// スキルアンロック画面
	/// </summary>
	public CatSkillUnlockWindow		catSkillUnlockWindow;

	/// <summary>
	/// スキル説明
	/// </summary>
	public UILabel skillNormalLabel;
	/// <summary>
	/// Filled in UpdateSkill from the skill list entry at mstCat.skill_score_id.
	/// </summary>
	public UILabel skillScoreLabel;

	/// <summary>
	/// クールタイム
	/// </summary>
	public GameObject	skillRestTimeObject;
	/// <summary>
	/// Shows the remaining cooldown as HH:MM:SS, and only while skillRestTimeObject is active.
	/// </summary>
	public UILabel skillRestTimeLabel;

	/// <summary>
	/// スキル付与できる状態か
	/// </summary>
	public bool	skill;

	/// <summary>
	/// 猫情報
	/// </summary>
	public Mst_Cat		mstCat;

	/// <summary>
	/// アイテム情報
	/// </summary>
	public Tbl_User_Item		item;

	/// <summary>
	/// スキル解放前
	/// </summary>
	public UISprite skillLockSprite;
	/// <summary>
	/// Mirrors the active state of skillLockSprite on every UpdateSkill pass.
	/// </summary>
	public GameObject skillLockObject;

	/// <summary>
	///   吹き出し.
	/// </summary>
	public GameObject baloon = null;

	void Awake()
	{
	}

	/// <summary>
	/// The base scale is captured once so that Update can add the shared pulse offset to it rather
	/// than compounding the scale each frame.
	/// </summary>
	void Start()
	{
		//ハートのデフォルトの大きさ
		defaultHeartScale = heartSprite.transform.localScale;
	}


	void Update()
	{
		// The icon can be dragged when a cage manager exists and the status window is closed, or
		// always on skill screens where skill is true.
		dragContents.enabled = ( cageManager && !cageManager.catStatusWindow.catStatusWindow.openFlag ) || skill;
		//ハートの大きさ
		if ( heartSprite.gameObject.activeSelf ) {
			// Every icon reads the same heartScale from the selection window, so all visible
			// hearts pulse together.
			heartSprite.transform.localScale = defaultHeartScale + cageManager.catSelectWindow.heartScale;
		}
		//鍵がかかってない
		if ( !lockSprite.gameObject.activeSelf  ) {
			// Only unlocked icons are recoloured. In coupling mode a cat whose scale is below 1,
			// for example 0.5, turns grey.
			if ( cageManager  	//スキル画面では触らない
					//触ることができないものは色を変える
			&& cageManager.catSelectWindow.couplingFlag				//かけあわせ
			&& catManager.scale < 1f	//大人しか駄目
			) {
				iconSprite.color = Color.grey;
			} else {
				iconSprite.color = Color.white;
			}
		}
		// スキルの更新
		UpdateSkill();
	}

	public void SelectCat()
	{
		//ネコ情報
		if ( cageManager && cageManager.catStatusWindow.catStatusWindow.openFlag ) {
			return ;
		}

		// A locked cat cannot be selected; the tap only shows its description.
		if ( lockSprite.gameObject.activeSelf ) {
			string	temp = string.Empty;
			Mst_Cat catData = SaveData.instance.SearchCat( catManager.catNo );
			if ( catData == null ) {
				return ;
			}

			temp = LocalizationCustom.Get( catData.description, LocalizationCustom.LocalizeType.Normal );
			// For stage_no -2, a regional price is written to valueLabel and the description call
			// receives a different text and true instead of the cat's own description.
			if ( catData.stage_no == -2 ) {
				cageManager.catSelectWindow.valueLabel.text = Global.country.ToLower() == "jp" ? "￥99" : "＄0.99";
				cageManager.DispCatOpenDescription( LocalizationCustom.Get( "604", LocalizationCustom.LocalizeType.Button ), true );
			} else {
				cageManager.DispCatOpenDescription( temp );
			}
		} else {
			//かけあわせモードならかけあわせるために登録
			if ( cageManager.catSelectWindow.couplingFlag ) {
				//赤ちゃんは無理
				if ( catManager.scale < 1f ) {
					return ;
				}
				//ハートが表示されているならリストから外れる
				if ( heartSprite.gameObject.activeSelf ) {
					// Whether the heart is visible records whether the cat is in the coupling
					// list, so the list and the heart must always change together.
					cageManager.catSelectWindow.RemoveCouplingCatArray( this );
					heartSprite.gameObject.SetActive( false );
				} else {
					//２匹以上かけあわせようとしない
					if ( cageManager.catSelectWindow.couplingCatList[0] == null || cageManager.catSelectWindow.couplingCatList[1] == null ) {
						heartSprite.gameObject.SetActive( true );
						cageManager.catSelectWindow.AddCouplingCatArray( this );
					} else {
						cageManager.DispCatOpenDescription( LocalizationCustom.Get( "310", LocalizationCustom.LocalizeType.Normal ) );
					}
				}
			} else {
				//バックアップねこは設定できない
				if ( useFlag == -3 || useFlag == -4 ) {
					cageManager.DispCatOpenDescription( LocalizationCustom.Get( "311", LocalizationCustom.LocalizeType.Normal ) );
				} else {
					//ネコを変える
					if ( cageManager.ChangeCatAtlas( catManager.catNo, catManager.identityNo, catManager.scale ) ) {
						MainManager.instance.updateUserOuchiInfo = true;
					}
				}
			}
			// This runs for any tap on an unlocked cat, including a coupling tap that was refused.
			SetNewSprite();
		}
	}

	/// <summary>
	///   Newの見た目を変える.
	/// </summary>
	public void SetNewSprite()
	{
		// Only entries with identityNo 0 clear the flag. The index is catNo - 1, so cat 1 maps to
		// slot 0.
		if ( catManager != null && catManager.identityNo == 0
			&& cageManager               != null
			&& cageManager.catSelectWindow != null
			&& newSprite         != null
		   )
			{
			newSprite.gameObject.SetActive( false );
			cageManager.catSelectWindow.SetNewFlag( catManager.catNo - 1 );
		}
	}

	/// <summary>
	///   スキル設定.
	/// </summary>
	private void SelectCatSkill()
	{
		if ( catSkillSelectWindow == null ) {
			return;
		}

		// The lock state comes from UpdateSkill, which sets skillLockSprite from item.state07
		// every frame.
		if ( skillLockSprite.gameObject.activeSelf ) {
			// 未解放の吹き出し
			if ( catSkillUnlockWindow != null ) {
				catSkillUnlockWindow.OpenUnlockWindow( this );
			}
		} else {
			catSkillSelectWindow.catSkillButton.SetCat( item, true );
			catSkillSelectWindow.catSelectWindow.openFlag = false;
			// The chosen cat's item_id and state03 are stored both on the window and in the static
			// UseCat, so item must be set here.
			catSkillSelectWindow.SaveSkillCatNo = item.item_id;
			catSkillSelectWindow.SaveSkillCatIdentity = item.state03;
			
			CatSkillSelectWindow.UseCat = item;
		}

	}

	/// <summary>
	/// スキル設定.
	/// </summary>
	private void UpdateSkill()
	{
		if ( catSkillSelectWindow == null ) {
			return;
		}

		// ロック中はロックのギミック表示
		if ( item != null && skillLockSprite != null ) {
			// A state07 of 0 or below shows the lock, for example 0 is locked and 1 is unlocked.
			skillLockSprite.gameObject.SetActive( item.state07 <= 0 );
		}
		if ( skillLockObject != null ) {
			skillLockObject.SetActive( skillLockSprite.gameObject.activeSelf );
		}

		if ( baloon != null && catSkillUnlockWindow != null ) {
			// The balloon hides once the unlock window's SaveSkillCatTap is set.
			baloon.SetActive( !catSkillUnlockWindow.SaveSkillCatTap );
		}

		if ( SaveData.instance.skillList != null && mstCat != null ) {
			// スキル説明更新
			if ( SaveData.instance.skillList.Count > ( mstCat.skill_id - 1 ) && ( mstCat.skill_id - 1 ) >= 0 ) {
				if ( LocalizationCustom.Japanese( LocalizationCustom.LocalizeType.Normal ) ) {
					skillNormalLabel.text = SaveData.instance.skillList[ mstCat.skill_id - 1 ].description;
				} else {
					skillNormalLabel.text = SaveData.instance.skillList[ mstCat.skill_id - 1 ].description_en;
				}
			} else {
				skillNormalLabel.text = string.Empty;
			}
			if ( SaveData.instance.skillList.Count > ( mstCat.skill_score_id - 1 ) && ( mstCat.skill_score_id - 1 ) >= 0 ) {
				if ( LocalizationCustom.Japanese( LocalizationCustom.LocalizeType.Normal ) ) {
					skillScoreLabel.text = SaveData.instance.skillList[ mstCat.skill_score_id - 1 ].description;
				} else {
					skillScoreLabel.text = SaveData.instance.skillList[ mstCat.skill_score_id - 1 ].description_en;
				}
			} else {
				skillScoreLabel.text = string.Empty;
			}
			// Cooldown is in seconds. For example, 3725 gives 01:02:05 through hours 3725/3600,
			// minutes 62%60 and seconds 3725%60.
			float coolTime = SaveData.instance.GetSkillCoolTime( item.item_id, item.state03 );
			if ( coolTime > 0 ) {
				// 時間になおす
				string time = ( ( int )( coolTime / 60 / 60 ) ).ToString( "00" ) + ":" +
							  ( ( int )( coolTime / 60 ) % 60 ).ToString( "00" )       + ":" +
							  ( ( int )( coolTime ) % 60 ).ToString( "00" );
				skillRestTimeLabel.text = time;
				skillRestTimeObject.SetActive( true );
			} else {
				skillRestTimeLabel.text = string.Empty;
				skillRestTimeObject.SetActive( false );
			}
		} else {
			// Without a skill list or cat master, all skill text is cleared and the cooldown is
			// hidden.
			skillNormalLabel.text = string.Empty;
			skillScoreLabel.text = string.Empty;
			skillRestTimeLabel.text = string.Empty;
			skillRestTimeObject.SetActive( false );
		}
	}
}
