/*
 * Extension methods that replace one or more components of a Transform's local position or scale,
 * plus an enum-to-int helper. Because localPosition and localScale return Vector3 copies, each
 * single-axis method reads the vector, changes one component and assigns it back. The global using
 * makes these methods available in every file of the project.
 */
global using Extensions;

using UnityEngine;

namespace Extensions
{
	/// <summary>
	/// Transformの拡張（位置・スケールの一部だけを書き換える）
	/// using Extensions の有無に関わらず使えるよう、global using にしている
	/// </summary>
	public static class TransformExtensions
	{
		/// <summary>
		/// ローカル座標を設定
		/// </summary>
		public static void SetLocalPosition(this Transform transform, Vector3 position)
		{
			transform.localPosition = position;
		}

		/// <summary>
		/// ローカル座標のX,Yを設定（Zはそのまま）
		/// </summary>
		public static void SetLocalPosition(this Transform transform, float x, float y)
		{
			// Keeps the current Z, so a Transform at (1, 2, 5) becomes (3, 4, 5) after
			// SetLocalPosition(3, 4).
			transform.localPosition = new Vector3(x, y, transform.localPosition.z);
		}

		/// <summary>
		/// ローカル座標を設定
		/// </summary>
		public static void SetLocalPosition(this Transform transform, float x, float y, float z)
		{
			transform.localPosition = new Vector3(x, y, z);
		}

		/// <summary>
		/// ローカル座標のXを設定
		/// </summary>
		public static void SetLocalPositionX(this Transform transform, float x)
		{
			Vector3 position = transform.localPosition;
			position.x = x;
			// Assigning back is required; changing only the local copy would not move the
			// Transform.
			transform.localPosition = position;
		}

		/// <summary>
		/// ローカル座標のYを設定
		/// </summary>
		public static void SetLocalPositionY(this Transform transform, float y)
		{
			Vector3 position = transform.localPosition;
			position.y = y;
			transform.localPosition = position;
		}

		/// <summary>
		/// ローカル座標のZを設定
		/// </summary>
		public static void SetLocalPositionZ(this Transform transform, float z)
		{
			Vector3 position = transform.localPosition;
			position.z = z;
			transform.localPosition = position;
		}

		/// <summary>
		/// ローカルスケールを縦横奥とも同じ値に設定
		/// </summary>
		public static void SetLocalScale(this Transform transform, float scale)
		{
			transform.localScale = new Vector3(scale, scale, scale);
		}

		/// <summary>
		/// ローカルスケールのXを設定
		/// </summary>
		public static void SetLocalScaleX(this Transform transform, float x)
		{
			Vector3 scale = transform.localScale;
			scale.x = x;
			transform.localScale = scale;
		}
	}

	/// <summary>
	/// 列挙型の拡張
	/// </summary>
	public static class EnumExtensions
	{
		/// <summary>
		/// 列挙値をintで取得
		/// </summary>
		public static int Int32(this System.Enum value)
		{
			// Converts through the enum's underlying value, so TapjoyPlace.Menu gives 4; an
			// underlying value outside the int range throws OverflowException.
			return System.Convert.ToInt32(value);
		}
	}
}
