/*
 * Lets a list entry react to a press only when the scaled tap lies inside the scroll view's clip
 * rectangle. Update finds the scroll view four levels up the hierarchy on its first run and
 * records its starting local position, so exec needs Update to have run first.
 */
using UnityEngine;

public class ButtonGift : NGUIButtonBase
{
    private UIScrollView scrollView;
    private Vector3 defaultPosition = Vector3.zero;

    #region Events

    protected override void exec()
    {
        var hitDiff = Util.hitPos * 360;
        if (IsInsideWindow(hitDiff))
        {
            base.exec();
        }
    }

    protected override void Update()
    {
        if (scrollView == null)
        {
            var view = this.gameObject.transform.parent.gameObject;
            var panel = view.transform.parent.gameObject;
            var scrollViewParent = panel.transform.parent.gameObject;
            var listArea = scrollViewParent.transform.parent.gameObject;
            this.scrollView = listArea.GetComponent<UIScrollView>();
            defaultPosition = scrollView.gameObject.transform.localPosition;
        }

        base.Update();
    }

    public bool IsInsideWindow(Vector3 pos)
    {
        Vector4 clip = scrollView.panel.baseClipRegion;
        var width = clip.z;
        var widthHalf = width / 2;

        // Each edge is the clip centre plus the recorded start position, plus or minus half the
        // clip size; with start x 0, clip.x 0 and width 400, x from -200 to 200 passes.
        if (pos.x < defaultPosition.x + clip.x - widthHalf)
        {
            return false;
        }
        if (pos.x > defaultPosition.x + clip.x + widthHalf)
        {
            return false;
        }

        var height = clip.w;
        var heightHalf = height / 2;

        if (pos.y > defaultPosition.y + clip.y + heightHalf)
        {
            return false;
        }
        if (pos.y < defaultPosition.y + clip.y - heightHalf)
        {
            return false;
        }
        return true;
    }

    #endregion Events
}
