// Stand-in for NGUI's UIScrollView and SpringPanel: DisableSpring stops the spring on its panel.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}
}

/// Springs a panel towards a target; the game only ever switches it off, so it holds nothing.
public class SpringPanel : MonoBehaviour
{
}
