/*
 * Plays press animations by swapping the Animator's controller. A pointer down loads the down
 * controller, and a pointer exit or click loads the tap controller. tapEnable pairs the two so
 * that each tap follows exactly one down.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonTapAnimation : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerClickHandler {

	#region 編集可能なパラメータ
	/// <summary>
	/// Inspector toggle that OnValidate always resets to false.
	/// </summary>
	[SerializeField]
	private bool set = false;
	[SerializeField]
	private Animator anim = null;
	[SerializeField]
	private Animator downAnim = null;
	[SerializeField]
	private Animator tapAnim = null;
	#endregion

	/// <summary>
	/// True between a down and its tap. DownAnimation runs only when this is false and TapAnimation
	/// only when it is true. If a drag-out has already played the tap, the click that follows does
	/// nothing.
	/// </summary>
	private bool tapEnable = false;

	#region イベント

	public void OnDragOut() {
		TapAnimation();
		return;
	}

	void OnEnable() {
		// 取り合えず有効化された場合はNULLに
		if (this.anim != null) {
			this.anim.runtimeAnimatorController = null;
		}
	}

	/// <summary>
	/// Editor-time setup: forces unit scale, adds an Animator if one is missing, and loads both
	/// Animators from the Resources paths below.
	/// </summary>
	void OnValidate() {
		if (set == true) {
			set = false;
		}
		this.gameObject.transform.localScale = new Vector3(1, 1, 1);

		//初期化
		this.anim = this.gameObject.GetComponent<Animator>();
		if (this.anim == null) {
			this.gameObject.AddComponent<Animator>();
			this.anim = this.gameObject.GetComponent<Animator>();
		}

		// 対象となるアニメーションを取ってくる
		string path1 = "Anime/ButtonTapAnimation";
		this.tapAnim = Resources.Load<Animator>(path1);
		string path2 = "Anime/ButtonDownAnimation";
		this.downAnim = Resources.Load<Animator>(path2);
		return;
	}

	void OnPress(bool isDown) {
		if (isDown == true) {
			DownAnimation();
		} else {
			TapAnimation();
		}
		return;
	}

	#endregion

	// タップアニメーションを流す
	public void TapAnimation() {
		// Does nothing until all three Animators are assigned.
		if (this.anim == null || this.tapAnim == null || this.downAnim == null) {
			return;
		}

		if (this.tapEnable == false) {
			return;
		}

		// 一回NULLにしないとAnimatorのオーバーライドに失敗する様子
		this.anim.runtimeAnimatorController = null;
		this.anim.runtimeAnimatorController = this.tapAnim.runtimeAnimatorController;
		this.tapEnable = false;

		return;
	}

	// ボタン押下時のアニメーション
	void DownAnimation() {
		if (this.anim == null || this.tapAnim == null || this.downAnim == null) {
			return;
		}

		if (this.tapEnable == true) {
			return;
		}

		// 一回NULLにしないとAnimatorのオーバーライドに失敗する様子
		this.anim.runtimeAnimatorController = null;
		this.anim.runtimeAnimatorController = this.downAnim.runtimeAnimatorController;
		this.tapEnable =  true;

		return;
	}

	public void OnPointerExit(PointerEventData eventData){

		OnDragOut();

	}

	public void OnPointerDown(PointerEventData eventData){

		OnPress(true);
	}

	public void OnPointerClick(PointerEventData eventData){

		OnPress(false);
	}
}
