/*
 * Rebuilds the gift list: setData destroys the previous call's entries, makes one prefab per
 * GiftData with its data and main, parents each under the grid, lays them out and resets the
 * scroll view.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class GiftListArea : MonoBehaviour
{
    public GameObject _giftPrefab;
    public GiftMain main;
    public UIScrollView scrollView;
    public UIGrid grid;

    private IList<GiftPrefab> _initedPrefabs = new List<GiftPrefab>();

    #region setup

    public void setData(IList<GiftData> giftList)
    {
        scrollView.ResetPosition();
        if (_initedPrefabs != null)
        {
            foreach (var item in _initedPrefabs.Select(x => x.gameObject))
            {
                // Immediate destruction keeps old entries out of grid.Reposition later in this
                // same call.
                DestroyImmediate(item);
            }
            _initedPrefabs.Clear();
        }

        scrollView.ResetPosition();

        _initedPrefabs = giftList.Select(giftData =>
        {
            GameObject go = Instantiate(this._giftPrefab) as GameObject;
            var prefab = go.GetComponent<GiftPrefab>();
            prefab.setData(giftData, this.main);
            return prefab;
        }).ToList();

        scrollView.ResetPosition();

        foreach (var item in _initedPrefabs)
        {
            item.transform.parent = grid.transform;
            item.transform.localPosition = Vector3.one;
            item.transform.localScale = Vector3.one;
        }

        grid.Reposition();
        scrollView.ResetPosition();
    }

    #endregion setup
}
