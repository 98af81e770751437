using UnityEngine;

//--
//
// キャラの属性画像表示を管理するクラス
//
//--

public class ElementType : MonoBehaviour {

    //  属性->画像の番号
    public Sprite[] spriteType = new Sprite[3];
	
	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
        ElementConst type = default(ElementConst);

        // 属性で画像切り替え
        Cat cat = transform.parent.GetComponent<Cat>();
        if (cat != null)
        {
            type = cat.element;
        }
        else
        {
            Dog dog = transform.parent.GetComponent<Dog>();
            type = dog.element;
        }
        transform.GetComponent<SpriteRenderer>().sprite = spriteType[(int)type];
	}

	// Update is called once per frame
	void Update () {
	
	}
}
