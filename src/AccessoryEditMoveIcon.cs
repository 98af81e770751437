/*
 * Lets the player drag this icon by touch within a bounded area. The base class's on and off
 * callbacks start and stop dragging. While dragging, each Update moves the icon by how far the
 * first touch has moved in world space since the press, then clamps its local position.
 */
using UnityEngine;

public class AccessoryEditMoveIcon : ButtonBase
{
    public GameObject moveTargetObject;
    private Vector3 _startPosition = new Vector3();
    private Vector3 _nowPosition = new Vector3();
    private Vector3 _startObjPosition = new Vector3();

    bool fKeepOn;

    void Awake()
    {
        base.Awake();
        fKeepOn = false;
        this.changeOnCallback = testOn;
        this.changeOffCallback = testOff;
    }

    protected override void exec()
    {
        fKeepOn = false;
    }

    public void Update()
    {
        base.Update();

        if (fKeepOn)
        {
            _nowPosition = getNowPosition();
            Vector3 planeGap = getDeltaPosition();
            // For example, if the touch moved from (1,1) to (1.5,1.2) and the icon started at
            // (0,0), the icon is placed at (0.5,0.2).
            Vector3 vMove = _startObjPosition + planeGap;
            this.gameObject.transform.position = vMove;


            // Clamping is done in local space after the world move, so a local x of 0.9 becomes
            // 0.6 and a y of -0.2 becomes 0.
            Vector3 vTemp = this.gameObject.transform.localPosition;
            vTemp.x = Mathf.Clamp(vTemp.x, -0.6f, 0.6f);
            vTemp.y = Mathf.Clamp(vTemp.y, 0.0f, 1.6f);
            this.gameObject.transform.localPosition = vTemp;
        }
    }

    public void testOn(GameObject aa)
    {
        fKeepOn = true;
        Debug.Log("==========================================================  ON");

        // Stores the touch and icon positions at press time as the fixed origin for every later
        // offset.
        _startPosition = getNowPosition();
        _nowPosition = getNowPosition();
        _startObjPosition = this.gameObject.transform.position;
    }

    public void testOff(GameObject aa)
    {
        Debug.Log("==========================================================  OFF");
        fKeepOn = false;
    }

    public Vector3 getNowPosition()
    {
        Touch[] testTouch = Input.touches;

        // Only the first touch drives the drag, converted to world space through the main camera.
        Touch t = Input.touches[0];

        Vector3 vWorld = Camera.main.ScreenToWorldPoint(new Vector3(t.position.x, t.position.y, 0));
        Vector3 pos = new Vector3(vWorld.x, vWorld.y, vWorld.z);
        return pos;
    }

    public Vector3 getDeltaPosition()
    {
        return _nowPosition - _startPosition;
    }
}
