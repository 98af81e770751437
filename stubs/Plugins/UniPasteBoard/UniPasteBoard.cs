// Stands in for the UniPasteBoard clipboard plug-in: the clipboard is a static string here.
using UnityEngine;

public static class UniPasteBoard
{
	static string clipboard = string.Empty;

	public static void SetClipBoardString(string text)
	{
		Debug.Log("UniPasteBoard: copied " + text);
		clipboard = text;
	}
}
