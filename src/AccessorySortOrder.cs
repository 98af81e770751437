/*
 * Each frame, sets this sprite's sorting order to its grandparent renderer's plus the number in
 * its name, so accessory2 adds 2.
 */
using UnityEngine;

public class AccessorySortOrder : MonoBehaviour {

    private SpriteRenderer sRenderer;
    private int offset;
    private void Start()
    {
        sRenderer = GetComponent<SpriteRenderer>();

        offset = int.Parse(transform.name.Replace("accessory", string.Empty));
    }

    void Update () {

        sRenderer.sortingOrder = transform.parent.parent.renderer.sortingOrder + offset;
    }
}
