using UnityEngine;

/// <summary>
/// Turns on one of its targets and off the others (tabs, button sets).
/// </summary>
public class ActiveManager : MonoBehaviour
{
    public GameObject[] targets;

    // target gets active, every other target !active.
    public void setUnique(GameObject target, bool active)
    {
        foreach (GameObject obj in targets)
        {
            obj.SetActive(obj == target ? active : !active);
        }
    }

    public void setAll(bool active)
    {
        foreach (GameObject obj in targets)
        {
            obj.SetActive(active);
        }
    }

    public void uniqueActiveFirst()
    {
        setUnique(targets[0], true);
    }
}
