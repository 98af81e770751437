// Stand-in for NGUI's UILabel: keeps the text and colours the code sets.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
}
