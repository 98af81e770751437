/*
 * Draws a short two-point line that begins just behind pos and moves its head one pos-to-next_pos
 * step per frame until it has gone past next_pos. The object is destroyed after 0.1 seconds. The
 * static Instantiate stores both points before Start uses them.
 */
using UnityEngine;

//---
//
// 指定時間に消えるエフェクトを管理するクラス
//
//---

public class LineEffect : MonoBehaviour {

    private Vector3 position;
    private Vector3 next_position;
    private Vector3 dif;
    private int cnt;
    private LineRenderer lineRenderer;

    public void setPos(Vector3 pos, Vector3 next_pos) { position = pos; next_position = next_pos;}

    public static GameObject Instantiate(GameObject prefab, Vector3 pos, Vector3 next_pos)
    {
        GameObject o = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        LineEffect spawn = o.transform.gameObject.GetComponent<LineEffect>();
        spawn.setPos(pos, next_pos);

        return o;
    }


	// Use this for initialization
	void Start () {

        Destroy(this.gameObject, 0.1f);
        //線をセット
        lineRenderer= GetComponent<LineRenderer>();
        lineRenderer.SetVertexCount(2);
        // dif is one full step from pos to next_pos; only x and y are used.
        dif.x = ( next_position.x - position.x );
        dif.y = ( next_position.y - position.y );
        // The tail starts a sixth of a step behind: with pos (0,0) and next (6,0), dif.x is 6, so
        // the tail is at (-1,0) and the head at (0,0).
        lineRenderer.SetPosition(0, new Vector3(position.x-dif.x/6.0f,position.y-dif.y/6.0f,position.z));
        lineRenderer.SetPosition(1, position);
        
	}

    // Update is called once per frame
    void Update()
    {

        //限界数
        if ((next_position.x + dif.x* 1 - position.x) * dif.x > 0)
        {
            position = new Vector3(position.x + dif.x, position.y + dif.y, position.z);
            lineRenderer.SetPosition(1, position);
        }
    }
}
