/*
 * Rotates a set of banners so that one is shown at a time. AddCameraBanner parents each banner and
 * registers it. Update advances currentCameraBannerIndex every five seconds when there are two or
 * more banners. NextPage, PreviousPage and RemoveCameraBanner move the same index by hand and
 * reset the same timer. All showing goes through IsShow, and a switch hides every banner except
 * the current one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraBannerManager : MonoBehaviour
{
    private const float BANNER_CHANGE_TIME = 5f;
    private int currentCameraBannerIndex = 0;
    private float currentTime = 0f;

    private List<CameraBanner> cameraBannerList = new List<CameraBanner>();

    void Update()
    {
        if (cameraBannerList.Count == 0)
        {
            return;
        }
        // This runs every frame, so the current banner is shown again even if something hid it.
        // With a single banner the timer never runs and that banner stays up.
        cameraBannerList[currentCameraBannerIndex].IsShow = true;

        if (cameraBannerList.Count > 1)
        {
            currentTime += Time.deltaTime;
            // The time is checked once per frame, so with 0.1 second frames the switch happens on
            // the frame where the sum reaches 5. Any leftover time is dropped when the timer
            // resets to 0.
            if (currentTime >= BANNER_CHANGE_TIME)
            {
                this.currentCameraBannerIndex += 1;
                this.currentTime = 0;
                if (this.currentCameraBannerIndex >= cameraBannerList.Count)
                {
                    currentCameraBannerIndex = 0;
                }
                for (int i = 0; i < cameraBannerList.Count; i++)
                {
                    if (i == currentCameraBannerIndex)
                    {
                        cameraBannerList[i].IsShow = true;
                    }
                    else
                    {
                        cameraBannerList[i].IsShow = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// An index outside the list matches no banner, so all of them are hidden.
    /// currentCameraBannerIndex keeps its clamped value, and Update shows that banner again on the
    /// next frame.
    /// </summary>
    public void ShowCameraBanner(int cameraBannerIndex)
    {
        this.currentTime = 0;
        if (this.currentCameraBannerIndex >= cameraBannerList.Count)
        {
            currentCameraBannerIndex = 0;
        }
        for (int i = 0; i < cameraBannerList.Count; i++)
        {
            if (i == cameraBannerIndex)
            {
                currentCameraBannerIndex = cameraBannerIndex;
                cameraBannerList[i].IsShow = true;
            }
            else
            {
                cameraBannerList[i].IsShow = false;
            }
        }
    }

    public void NextPage()
    {
        if (cameraBannerList.Count > 1)
        {
            this.currentCameraBannerIndex += 1;
            this.currentTime = 0;
            if (this.currentCameraBannerIndex >= cameraBannerList.Count)
            {
                currentCameraBannerIndex = 0;
            }
            ShowCameraBanner(currentCameraBannerIndex);
        }
    }

    public void PreviousPage()
    {
        if (cameraBannerList.Count > 1)
        {
            this.currentCameraBannerIndex -= 1;
            this.currentTime = 0;
            // Wraps backwards: from 0 with three banners the index goes to 2.
            if (this.currentCameraBannerIndex < 0)
            {
                currentCameraBannerIndex = cameraBannerList.Count - 1;
            }
            ShowCameraBanner(currentCameraBannerIndex);
        }
    }


    /// <summary>
    /// Banners sit at local (0,10,0) under this object. The two callbacks scale a banner up to 1.1
    /// and back to 1 over 0.2 seconds.
    /// </summary>
    public void AddCameraBanner(CameraBanner cameraBanner)
    {
        cameraBanner.gameObject.transform.parent = gameObject.transform;
        cameraBanner.gameObject.transform.localPosition = new Vector3(0, 10, 0);
        cameraBanner.gameObject.transform.localScale = Vector3.one;

        cameraBanner.changeOnCallback = (GameObject obj) =>
        {
            iTween.ScaleTo(cameraBanner.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.2f);
        };
        cameraBanner.changeOffCallback = (GameObject obj) =>
        {
            iTween.ScaleTo(cameraBanner.gameObject, Vector3.one, 0.2f);
        };

        cameraBannerList.Add(cameraBanner);
    }

    public void RemoveCameraBanner(int cameraBannerIndex)
    {
        Destroy(cameraBannerList[cameraBannerIndex].gameObject);
        cameraBannerList.RemoveAt(cameraBannerIndex);
        // Stepping back one lets the NextPage below land on the banner that took the removed one's
        // slot. For example, [A,B,C] at index 1 becomes [A,C] at index 0 after removing B, and
        // NextPage then shows C.
        if (cameraBannerIndex == currentCameraBannerIndex && cameraBannerList.Count > 1)
        {
            currentCameraBannerIndex -= 1;
        }
        // With one banner left NextPage does nothing, so the clamp below brings the index back to
        // 0.
        NextPage();
        if (this.currentCameraBannerIndex >= cameraBannerList.Count)
        {
            currentCameraBannerIndex = 0;
        }
    }
}
