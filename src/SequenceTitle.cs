/*
 * Shows one of four title sprites for the current selection step. SetTitle looks up each child the
 * first time it finds the matching field null, caches it, and activates only the child that
 * matches the step.
 */
using UnityEngine;

public class SequenceTitle : MonoBehaviour {

    private GameObject spriteCONFIRM = null;  // 確認中
    private GameObject spriteFRIEND = null;   // フレンド選択中
    private GameObject spriteQUEST = null;    // エリア選択中
    private GameObject spriteSTAGE = null;    // ステージ選択中

    public enum SEQUENCE_TITLE
    {
        CONFIRM = 0,    // 確認中
        SEL_FRIEND,     // フレンド選択中
        SEL_QUEST,      // エリア選択中
        SEL_STAGE,      // ステージ選択中
    }


	// Use this for initialization
	void Awake () {
        // Clearing the fields here makes the next SetTitle look the children up afresh.
        this.spriteCONFIRM = null;
        this.spriteFRIEND  = null;
        this.spriteQUEST   = null;
        this.spriteSTAGE   = null;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void SetTitle( SEQUENCE_TITLE seq )
    {
        this.spriteCONFIRM = this.spriteCONFIRM ?? transform.FindChild("SEQ_CONFIRM").gameObject;
        this.spriteFRIEND  = this.spriteFRIEND  ?? transform.FindChild("SEQ_SEL_FRIEND").gameObject;
        this.spriteQUEST   = this.spriteQUEST   ?? transform.FindChild("SEQ_SEL_QUEST").gameObject;
        this.spriteSTAGE   = this.spriteSTAGE   ?? transform.FindChild("SEQ_SEL_STAGE").gameObject;

        // Exactly one child is active afterward for any defined SEQUENCE_TITLE value, and an
        // undefined value hides all four.
        this.spriteCONFIRM.SetActive( seq == SEQUENCE_TITLE.CONFIRM );
        this.spriteFRIEND.SetActive( seq == SEQUENCE_TITLE.SEL_FRIEND );
        this.spriteQUEST.SetActive( seq == SEQUENCE_TITLE.SEL_QUEST );
        this.spriteSTAGE.SetActive( seq == SEQUENCE_TITLE.SEL_STAGE );
    }
}
