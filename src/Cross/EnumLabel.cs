/*
 * Lets enum fields carry a string through EnumLabelAttribute, and ToLabel reads it back by
 * reflection.
 */
using System;
using System.Reflection;

namespace Cross
{
	/// <summary>
	/// 列挙値に文字列(ID等)を付ける属性
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class EnumLabelAttribute : Attribute
	{
		/// <summary>
		/// 文字列
		/// </summary>
		public string Label { get; private set; }

		public EnumLabelAttribute(string label)
		{
			this.Label = label;
		}
	}

	/// <summary>
	/// 拡張メソッド
	/// </summary>
	public static class Ext
	{
		/// <summary>
		/// 列挙値に付けた EnumLabel の文字列を取得（無ければ列挙名）
		/// </summary>
		/// <param name="value">列挙値</param>
		/// <returns>文字列</returns>
		public static string ToLabel(this Enum value)
		{
			string name = value.ToString();
			// A value with no single field, such as a flags combination "A, B" or an undefined
			// number, finds no field and returns the plain ToString text.
			FieldInfo field = value.GetType().GetField(name);
			if (field == null)
			{
				return name;
			}
			EnumLabelAttribute attribute = Attribute.GetCustomAttribute(field, typeof(EnumLabelAttribute)) as EnumLabelAttribute;
			return (attribute != null) ? attribute.Label : name;
		}
	}
}
