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

	/// <summary>
	/// An approximation: without font metrics every character is taken as half a character size wide.
	/// </summary>
	public float GetTextWidth(string text)
	{
		return text.Length * 0.5f * _textMesh.characterSize;
	}
}
