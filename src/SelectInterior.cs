/*
 * Slides and fades the interior selection panel in while ExtensionManager.SelectInterior is set,
 * and out again when it is cleared. It also dims the finish button until an interior has been
 * chosen.
 */
using UnityEngine;

public class SelectInterior : MonoBehaviour {

	public static bool ObjectDown = false;
	public static Vector3 DiffPos = new Vector3(0, -200, 0);
	private const float UnderLimit = 0.4f;
	private const float DiffTime = 0.35f;
	private const float GridTime = 3f;
	private const float GridHalfTime = 1.5f;

	[SerializeField] private UIPanel panel;
	[SerializeField] private Camera camera;
	private Vector3 defaultPos;
	private float diffTimer = 0;
	private float gridTimer = 0;
	[SerializeField] private ExtensionManager extensionManager;
	private bool visitMode;

	[SerializeField] private UISprite finishSprite;
	[SerializeField] private BoxCollider finishSpriteCollider;

	void Awake()
	{
		visitMode = PostManager.VisitMode;
	}

	void Start ()
	{
		if (panel == null)
		{
			return;
		}
		defaultPos = panel.transform.localPosition;
	}
		
	void Update ()
	{
		if(panel == null)
		{
			return;
		}
		
		var flag = ExtensionManager.SelectInterior;
		ObjectDown = false;

		// The timer ramps toward 0.35 seconds while selection is on and back toward 0 while it is
		// off, clamped at both ends.
		diffTimer += !flag ? -Time.deltaTime : Time.deltaTime;

		if (diffTimer < 0)
		{
			diffTimer = 0;
		}
		else if (diffTimer > DiffTime)
		{
			diffTimer = DiffTime;
		}

		var rate = diffTimer / DiffTime;


		finishSpriteCollider.enabled = ExtensionManager.IsInteriorSelected;
		finishSprite.alpha = !finishSpriteCollider.enabled ? 0.5f : 1f;

		// Example: at 0.175 seconds the rate is 0.5, so the panel sits 100 units below its base
		// and is half transparent.
		panel.transform.localPosition = (ObjectDown ? Vector3.zero : defaultPos) + DiffPos * (1f - rate);
		panel.alpha = rate;
	}

	public void Finish()
	{
	}

	public void Cancel()
	{
	}
}
