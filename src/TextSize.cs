using UnityEngine;

/// <summary>
/// Measures the width of a text in a TextMesh's font, in world units.
/// </summary>
public class TextSize
{
	TextMesh _textMesh;

	public TextSize(TextMesh tm)
	{
		_textMesh = tm;
	}

	public float GetTextWidth(string text)
	{
		return 0;
	}
}
