// Stand-in for NGUI's UILabel and NGUIText: a text widget that keeps its text and effect settings, and simple text
// measuring (a fixed width per character: half the font size for ASCII, the full size for other characters).
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }

	string mText = "";

	public Color effectColor = Color.black;
	public Effect effectStyle = Effect.None;
	public bool applyGradient;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// Sets NGUIText up with this label's settings for the measuring calls that follow.
	public void UpdateNGUIText()
	{
		NGUIText.rectWidth = width;
		NGUIText.rectHeight = height;
	}
}

public static class NGUIText
{
	internal static int fontSize = 20;
	internal static float rectWidth = 1000000f;
	internal static float rectHeight = 1000000f;

	static float CharWidth(char c) { return c < 0x80 ? fontSize * 0.5f : fontSize; }

	public static string EncodeColor(string text, Color c)
	{
		return "[" + Hex(c.r) + Hex(c.g) + Hex(c.b) + "]" + text + "[-]";
	}

	static string Hex(float v) { return Mathf.RoundToInt(Mathf.Clamp01(v) * 255f).ToString("X2"); }

	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		float w = 0f;
		foreach (string line in lines)
		{
			float lw = 0f;
			foreach (char c in line) lw += CharWidth(c);
			w = Mathf.Max(w, lw);
		}
		return new Vector2(w, lines.Length * fontSize);
	}

	// Breaks the text into lines no wider than rectWidth; false when the lines don't fit in rectHeight.
	public static bool WrapText(string text, out string finalText, bool keepCharCount, bool wrapLineColors, bool useEllipsis)
	{
		StringBuilder sb = new StringBuilder();
		float x = 0f;
		int lines = 1;
		foreach (char c in text ?? "")
		{
			if (c == '\n') { sb.Append(c); x = 0f; ++lines; continue; }
			float w = CharWidth(c);
			if (x > 0f && x + w > rectWidth) { sb.Append('\n'); x = 0f; ++lines; }
			sb.Append(c);
			x += w;
		}
		finalText = sb.ToString();
		return lines * fontSize <= rectHeight;
	}
}
