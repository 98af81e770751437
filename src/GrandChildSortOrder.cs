using UnityEngine;

//
// 大将犬の子供が大将犬のSortから+1されているため、
// 同じ計算式を代入する
//

public class GrandChildSortOrder : MonoBehaviour {

    private SpriteRenderer sRenderer;

	// Use this for initialization
	void Start () {
        sRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
        sRenderer.sortingOrder = (int)(transform.parent.parent.position.y * -10);
	}
}
