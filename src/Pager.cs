using UnityEngine;

/// <summary>
/// Page indicator: "now/num", pages counted from 1.
/// </summary>
public class Pager : MonoBehaviour
{
    public UILabel label;

    private int numPage;
    private int nowPage;

    public void setNumPage(int num)
    {
        numPage = num;
        label.text = (nowPage + 1) + "/" + numPage;
    }

    // page counts from 0
    public void setNowPage(int page)
    {
        nowPage = page;
        label.text = (nowPage + 1) + "/" + numPage;
    }
}
