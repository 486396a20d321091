// Stand-in for FingerGestures' sample-scene UI: keeps the help text that SampleBase hands it.
using UnityEngine;

public class SampleUI : MonoBehaviour
{
	public string helpText = string.Empty;
}
