/*
 * Loads the home data the camera scene needs before it opens. cameraInit shows the loading overlay
 * and queues an "init" request to the "Home" class with the device UUID. gotoCamera runs as that
 * request's callback: it hides the overlay, copies user data and camera-gacha counts into shared
 * singletons, then switches scene.
 */
using UnityEngine;

public class CameraData : LoadDataBase<CameraData>
{
    public CameraData()
    {
    }

    public void cameraInit()
    {
        NowLoading.setVisible(true, true);

        System.Collections.Hashtable post = new System.Collections.Hashtable()
        {
            { "uniqueID", SceneBase.UUID }
        };

        // loadStart refuses a request whose API name "init" is already queued, and in that case
        // gotoCamera is never called.
        SceneBase.dbAccesser.loadStart("init", "Home", post, this.gotoCamera, true);
    }

    public void gotoCamera(DBResult res)
    {
        NowLoading.setVisible(false, false);

        DBResult result = res.getNestResult("result");

        UserData.Instance.userData = result.getNestResult("UserData");

        HomeData.Instance.SelfCameraGachaNum = result.getValue("selfCameraGachaNum", 0);
        HomeData.Instance.SelfCameraGachaMax = result.getValue("selfCameraGachaMax", 0);

        SceneBase.moveScene("camera");
    }
}
