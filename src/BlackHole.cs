/*
 * Holds a sprite, movement vector, two timers and block type; no behavior.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BlackHole : MonoBehaviour
{
	public UISprite sprite;
	public Vector3 move;

	public float timerX = 0f;
	public float timerY = 0f;

	public BlockManager.Type changeType;
}
