// Stand-in for NGUI's UILabel: keeps the text it is given (and its effect colour and line limit); nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public Color effectColor = Color.black;
	public int maxLineCount = 0;

	/// NGUI turns null into "".
	public string text { get { return mText; } set { mText = value ?? ""; } }
}
