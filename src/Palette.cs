/*
 * One palette button; the static SelectMode is shared by all buttons, and each shows its check
 * mark while its mode is selected.
 */
using UnityEngine;

public class Palette : MonoBehaviour
{
	public UISprite check;
	public int mode;
	public static int SelectMode;

	void Start()
	{
		// Every palette's Start sets it to 1.
		SelectMode = 1;
	}

	void Update()
	{
		if (SelectMode == mode)
		{
			check.gameObject.SetActive(true);
		}
		else
		{
			check.gameObject.SetActive(false);
		}
	}

	void OnClick()
	{
		SelectMode = mode;
	}
}
