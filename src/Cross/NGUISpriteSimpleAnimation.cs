/*
 * Cycles a UISprite through a list of sprite names at a fixed interval, and restarts from the
 * first frame each time the component is enabled.
 */
using UnityEngine;

namespace Cross
{
	/// <summary>
	/// NGUIのスプライトを一定間隔で切り替えるだけの簡易アニメーション
	/// </summary>
	public class NGUISpriteSimpleAnimation : MonoBehaviour
	{
		/// <summary>
		/// 対象のスプライト（なければ同じオブジェクトのもの）
		/// </summary>
		[SerializeField]
		private UISprite sprite;

		/// <summary>
		/// コマのスプライト名
		/// </summary>
		[SerializeField]
		private string[] spriteNames = new string[0];

		/// <summary>
		/// 1コマの時間（秒）
		/// </summary>
		[SerializeField]
		private float interval = 0.1f;

		/// <summary>
		/// 繰り返すか
		/// </summary>
		[SerializeField]
		private bool loop = true;

		private float time;
		private int index;

		private void OnEnable()
		{
			if (sprite == null)
			{
				sprite = GetComponent<UISprite>();
			}

			time = 0f;
			index = 0;
			SetSprite();
		}

		private void Update()
		{
			if (sprite == null || spriteNames == null || spriteNames.Length <= 1 || interval <= 0f)
			{
				return;
			}

			time += Time.deltaTime;
			// One long frame can advance several steps: with interval 0.1 and delta 0.25, two
			// frames pass and 0.05 carries over.
			while (time >= interval)
			{
				time -= interval;

				if (index + 1 < spriteNames.Length)
				{
					index++;
				}
				else if (loop)
				{
					index = 0;
				}
				else
				{
					// Without loop, the component disables itself on the last frame, which stays
					// shown; enabling it again restarts from frame 0.
					enabled = false;
					return;
				}
				SetSprite();
			}
		}

		private void SetSprite()
		{
			// Blank names are skipped, which leaves the previous sprite in place.
			if (sprite == null || spriteNames == null || spriteNames.Length <= index || string.IsNullOrEmpty(spriteNames[index]))
			{
				return;
			}

			sprite.spriteName = spriteNames[index];
		}
	}
}
