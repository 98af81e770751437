/*
 * Rebuilds the scrolling friend grid. setData destroys the existing rows and creates one Friend
 * prefab per entry with the given type and scene. It then lays out the grid and shows the empty
 * label when there are no entries.
 */
using UnityEngine;
using System.Collections.Generic;

using Object = UnityEngine.Object;

public class FriendList : MonoBehaviour
{
    public GameObject prefab;
    public UIScrollView scroll;
    public UIGrid grid;
    public UILabel labelDataNotExist;
    public SceneFriendList scene;

    List<FriendPrefabData> data = new List<FriendPrefabData>();

    public void setData(List<FriendPrefabData> data, Friend.Type friendType)
    {
        this.data = data;

        scroll.ResetPosition();

        foreach (Transform child in grid.GetChildList())
        {
            // DestroyImmediate removes the old rows at once, so Reposition only lays out the new
            // ones.
            DestroyImmediate(child.gameObject);
        }

        // Five-digit names starting at 10000 compare as strings in data order, e.g. "10002" before
        // "10010". Plain 2 and 10 would not.
        int i = 10000;
        foreach (var elem in data)
        {
            var ele = Instantiate(prefab) as GameObject;
            var c = ele.GetComponent<Friend>();
            c.setData(elem, friendType);
            c.scene = scene;
            c.name = (i++).ToString();
            c.transform.parent = grid.transform;
            c.transform.localPosition = Vector3.zero;
            c.transform.localScale = Vector3.one;
        }

        grid.Reposition();
        scroll.ResetPosition();

        // The label is visible exactly when the list has zero entries.
        labelDataNotExist.gameObject.SetActive(data.Count == 0);
    }
}
