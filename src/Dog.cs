/*
 * Drives a sprite character whose look depends on an action state: each ActionType value indexes
 * two delegates, a run delegate called once when the state is set and an update delegate called
 * every frame. Start builds both delegate lists, then picks a per-scene update from the active
 * scene name. On the stage select scene, that update walks the character toward the icon of the
 * current stage and switches between Walk and StageSelectNeutral. Game scenes start in None, which
 * hides the character. Awake stores the component in the static instance field, so only the last
 * one to wake is reachable through it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dog : MonoBehaviour {
	// Property.
	public enum ActionType {
		  /// <summary>
		  /// The integer value of each member is its index into actionRunList and actionUpdateList,
		  /// so a new member needs a delegate at the same position in both lists.
		  /// </summary>
		  None
		, Neutral
		, StageSelectNeutral
		, Walk
		, ComboAction }
	public ActionType actionType {
		get { return actionTypeValue; }
		set { SetActionType(value); } }
	/// <summary>
	/// Scenes that Start does not recognise never call SetActionType, so UpdateNeutral runs there
	/// although RunNeutral was never called.
	/// </summary>
	private ActionType actionTypeValue = ActionType.Neutral;
	// Main.
	public static Dog instance;
	private System.Action sceneUpdate;
	// Display.
	public UISprite sprite;
	public GameObject animationLayer;
	private float animationTimer;
	// StageSelect.
	private List<System.Action> actionRunList = new List<System.Action>();
	private List<System.Action> actionUpdateList = new List<System.Action>();
	private GameObject currentStageIcon;
	private Vector3 movePosition;
	public Camera stageIconCamera;
	private int currentStage = -1;

	private void Awake() {
		instance = this;
	}

	private void Start() {
		InitActionType();
		// Scene.
		var activeScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
		switch (activeScene.name) {
		case "StageSelect000":
			InitStageSelect();
			break;
		case "Stage":
			InitGame();
			break;
		case "Endress":
			InitGame();
			break;
		case "Classic":
			InitGame();
			break;
		default:
			sceneUpdate = new System.Action(ActionDummy);
			break;
		}
	}

	private void Update() {
		sceneUpdate();
		// This reads the stored value after sceneUpdate runs, so a state change made by the scene
		// update gets its per-frame delegate in the same frame.
		actionUpdateList[(int)actionTypeValue]();
	}

	private void InitActionType() {
		actionRunList = new List<System.Action>(){
			  new System.Action(RunNone)
			, new System.Action(RunNeutral)
			, new System.Action(RunStageSelectNeutral)
			, new System.Action(RunWalk)
			, new System.Action(RunComboAction)
		};
		actionUpdateList = new List<System.Action>(){
			  new System.Action(ActionDummy)
			, new System.Action(UpdateNeutral)
			, new System.Action(UpdateStageSelectNeutral)
			, new System.Action(UpdateWalk)
			, new System.Action(UpdateComboAction)
		};
	}

	public void SetActionType(ActionType actionType) {
		actionTypeValue = actionType;
		// Alpha and scale are reset before the run delegate, so a state entered after the
		// ComboAction fade starts visible; RunNone then shrinks the scale again.
		sprite.alpha = 1.0f;
		animationLayer.transform.localScale = Vector3.one;
		actionRunList[(int)actionTypeValue]();
	}

	private void ActionDummy() {
	}

	private void RunNone() {
		sprite.spriteName = "hamster_1";
		// A near-zero scale hides the character while the component keeps updating.
		animationLayer.transform.localScale = Vector3.one * 0.00001f;
	}

	private void RunNeutral() {
		animationTimer = 0;
		sprite.spriteName = "hamster_1";
	}
	private void UpdateNeutral() {
		animationTimer += Time.deltaTime;
		// The timer never wraps here; the sine runs at 3 Hz and its absolute value gives six
		// bounces a second, stretching the height by up to 5%.
		animationLayer.transform.localScale = new Vector3(1, 1 + 0.05f * Mathf.Abs(Mathf.Sin(animationTimer * Mathf.PI * 2 * 3)), 1);
	}

	private void RunStageSelectNeutral() {
		animationTimer = 0;
		sprite.spriteName = "frame_6_9";
	}
	private void UpdateStageSelectNeutral() {
		animationTimer += Time.deltaTime;
		// Wrapping keeps the timer in 0 to 1, so there is one sine period per second and two
		// bounces.
		if (animationTimer > 1) animationTimer--;
		animationLayer.transform.localScale = new Vector3(1
			, 1 + 0.05f * Mathf.Abs(Mathf.Sin(animationTimer * Mathf.PI * 2 * 1)), 1);
	}

	private void RunWalk() {
		animationTimer = 0;
		sprite.spriteName = "hamster_7";
	}
	private void UpdateWalk() {
		// The timer runs at double speed and covers 0 to 1 in half a second, so the two frames
		// swap every quarter second; for example, at 0.6 the sprite shows hamster_3.
		animationTimer += Time.deltaTime * 2;
		if (animationTimer > 1) animationTimer--;
		if (animationTimer > 0.5f) {
			sprite.spriteName = "hamster_3";
		} else {
			sprite.spriteName = "hamster_7";
		}
	}

	private void RunComboAction() {
		animationTimer = 0;
		// Repeated calls step hamster_1 to 2 to 4 to 6, and only the first step slides in from an
		// offset of (200, -200). Any other name gets a random hamster_1 to hamster_7, because the
		// integer Random.Range excludes its upper bound.
		switch (sprite.spriteName) {
		case "hamster_1":
			sprite.spriteName = "hamster_2"; 
			iTween.MoveFrom(gameObject, new Hashtable(){
				{ "islocal", true }
				, { "position", gameObject.transform.localPosition + new Vector3(200, -200, 0) }
				, { "time", 0.7f }
				, { "easetype", iTween.EaseType.easeInOutBack }
			});
			break;
		case "hamster_2":
			sprite.spriteName = "hamster_4"; 
			break;
		case "hamster_4":
			sprite.spriteName = "hamster_6";
			break;
		default:
			sprite.spriteName = "hamster_" + UnityEngine.Random.Range(1, 8); 
			break;
		}
		iTween.ScaleFrom(gameObject, new Hashtable(){
			{ "islocal", true }
			, { "scale", new Vector3(1.1f, 1.1f, 1f) }
			, { "time", 0.3f }
			, { "easetype", iTween.EaseType.easeInOutBack }
		});
	}

	private void UpdateComboAction() {
		animationTimer += Time.deltaTime;
		// After 2 seconds the alpha falls by 2 per second, so the fade lasts about half a second
		// before the switch to None hides the character.
		if (animationTimer > 2) {
			sprite.alpha -= Time.deltaTime * 2;
		}
		if (sprite.alpha <= 0) {
			SetActionType(ActionType.None);
		}
	}

	// StageSelect.
	private void InitStageSelect() {
		sceneUpdate = new System.Action(UpdateStageSelect);
		SetActionType(ActionType.StageSelectNeutral);
		// The character takes the camera's world position, then its local z is zeroed.
		transform.position = stageIconCamera.transform.position;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
	}

	private void UpdateStageSelect() {
		// The stage number is checked every frame, but the icon is looked up only when it changes,
		// by a three-digit name; for example, stage 7 finds "007".
		if (currentStage != WorldManager.GetStageNumber()) {
			currentStage = WorldManager.GetStageNumber();
			currentStageIcon = GameObject.Find(currentStage.ToString("000"));
		}
		if (currentStageIcon != null) {
			Vector3 movePosEnd = currentStageIcon.transform.position + new Vector3(0.15f, 0.15f, 0);
			// Each frame covers a tenth of the remaining distance, capped at 0.1 units, toward a
			// point 0.15 up and right of the icon.
			movePosition = (movePosEnd - transform.position) * 0.1f;
			if (Vector3.Distance(Vector3.zero, movePosition) > 0.1f) {
				movePosition = movePosition.normalized * 0.1f;
			}
			transform.position += movePosition;
			movePosition = movePosition * 0.8f;
			// The 0.01 distance threshold decides between walking and standing, so the walk frames
			// play only while the character is still moving.
			if (actionType == Dog.ActionType.StageSelectNeutral
				&& Vector3.Distance(transform.position, movePosEnd) > 0.01f) {
				SetActionType(Dog.ActionType.Walk);
			}
			if (actionType == Dog.ActionType.Walk
				&& Vector3.Distance(transform.position, movePosEnd) <= 0.01f) {
				SetActionType(Dog.ActionType.StageSelectNeutral);
			}
		}
	}

	// Game.
	private void InitGame() {
		// UpdateGame does nothing, so in game scenes only the action state's update runs.
		sceneUpdate = new System.Action(UpdateGame);
		SetActionType(ActionType.None);
	}

	private void UpdateGame() {
	}
}
