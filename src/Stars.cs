/*
 * Shows the first n stars in list order, hides the rest, then re-lays the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stars : MonoBehaviour
{
    public List<GameObject> stars;
    public UIGrid grid;

    public void setNumStars(int n)
    {
        stars.ForEach(x => x.SetActive(stars.IndexOf(x) < n));

        grid.Reposition();
    }
}
