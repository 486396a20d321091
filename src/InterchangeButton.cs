/*
 * Toggles an Animator clip between forward and backward play by flipping the MovementSpeed
 * parameter between 1 and -1, and restarts the clip when it is parked at the end it would leave
 * from.
 */
using UnityEngine;

/// <summary>
/// ボタンの切り替え
/// </summary>
public class InterchangeButton : MonoBehaviour
{
	private const string SpeedParamName = "MovementSpeed";

	[SerializeField]
	private Animator animator;

	private void OpenInterchange()
	{
		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		float speed = animator.GetFloat(SpeedParamName);

		if (speed < 1.0f)
		{
			animator.SetFloat(SpeedParamName,1.0f);

			// A clip resting at its start (normalized time 0 or less) is replayed from 0 so
			// forward play begins. The else branch does the same from 1 for a clip resting at its
			// end.
			if (stateInfo.normalizedTime <= 0.0f)
			{
				animator.Play(stateInfo.fullPathHash,0,0.0f);
			}
		}
		else
		{
			animator.SetFloat(SpeedParamName,-1.0f);
			
			if (stateInfo.normalizedTime >= 1.0f)
			{
				animator.Play(stateInfo.fullPathHash,0,1.0f);
			}
		}
	}
}
