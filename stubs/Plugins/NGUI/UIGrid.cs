// Stand-in for NGUI's UIGrid: lays its children out in cells, sorted by name when sorted.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;
    public bool sorted = true;
    public bool hideInactive = true;

    /// <summary>
    /// Names are sorted by ordinal comparison here, whereas NGUI sorts by name with string.Compare,
    /// which is culture-sensitive, so names differing in case can come out in another order.
    /// </summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        // OrderBy is stable: equal names keep the children's order.
        if (sorted) list = list.OrderBy(t => t.gameObject.name, System.StringComparer.Ordinal).ToList();
        return list;
    }

    public void Reposition()
    {
        int x = 0, y = 0;
        foreach (Transform t in GetChildList())
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, cellHeight * -y, z)
                : new Vector3(cellWidth * y, cellHeight * -x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
