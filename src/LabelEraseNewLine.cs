/*
 * Removes every newline from the UILabel on the same object each frame, so text assigned later
 * also loses its line breaks.
 */
using System;
using UnityEngine;

/// <summary>
/// ラベルの改行コードを削除する
/// </summary>
public class LabelEraseNewLine : MonoBehaviour
{
	private UILabel label;
	private string text;

	void Start()
	{
		label = gameObject.GetComponent<UILabel>();
	}

	void Update()
	{
		if (label == null) return;
		label.text = label.text.Replace("\n",string.Empty);
	}
}
