/*
 * Loads one background sprite per room and shows the first one. Awake queues a load task for each
 * of the room_max rooms, then a final task that calls setBg(0), and runs the queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendHomeBg : MonoBehaviour
{
    private SpriteRenderer sRenderer;
    private List<Sprite> bg;
    int[] idList = new int[] { 1, 2, 3, 4 };
    
    void Awake()
    {
        int hoge = LoadDataBase<FriendHomeData>.Instance.userData.getValue<int>("room_max");
        bg = new List<Sprite>();
        sRenderer = GetComponent<SpriteRenderer>();

        TaskAsset task = new TaskAsset();
        // idList has four entries, so a room_max above 4 fails. id is declared inside the loop, so
        // each closure keeps its own value.
        for (int i = 0; i < hoge; i++)
        {
            int id = idList[i];
            task.add(() =>
            {
                Util.getHomeBgSprite(id, delegate(Sprite obj)
                {
                    bg.Add(obj);
                    task.delete();
                });
            });
        }
        task.add(() =>
        {
            setBg(0);
            task.delete();
        });
        task.exec();
    }
    
	// Use this for initialization
	void Start ()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// no must index a sprite that has already been added to bg.
    /// </summary>
    public void setBg(int no)
    {
        sRenderer.sprite = bg[no];
    }
}
