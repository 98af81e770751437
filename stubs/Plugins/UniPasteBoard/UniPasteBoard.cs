// Stands in for the UniPasteBoard clipboard plug-in: there is no clipboard here; a copy is logged.
using UnityEngine;

public static class UniPasteBoard
{
	public static void SetClipBoardString(string text)
	{
		Debug.Log("UniPasteBoard: copied " + text);
	}
}
