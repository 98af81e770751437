/*
 * Swaps the cat's sprite frames on the child object that holds the Animator. Start fetches the
 * sprite set for the parent's cat ID and escape type, and the callback stores it. Until that set
 * arrives spriteAnime is null, and every anime method does nothing. Each anime method shows one
 * frame by fixed index, and the sleep method reads index 17, so the set must hold at least 18
 * sprites.
 */
using UnityEngine;

public class CatFriendHomeAnimation : MonoBehaviour
{
    private SpriteRenderer sRenderer;
    private Sprite[] spriteAnime;
    private CatFriendHome catHome;
    protected Animator animator;
	// Use this for initialization
	void Start ()
    {
        animator = transform.GetComponent<Animator>();
        // The CatFriendHome is on the parent, so its status must be set before this Start runs;
        // CatFriendHome.Instantiate sets it immediately after spawning.
        catHome = transform.parent.gameObject.GetComponent<CatFriendHome>();
        sRenderer = GetComponent<SpriteRenderer>();
        Util.getBaseCatSprite(catHome.catID, (int)catHome.escapeType, delegate(Sprite[] spriteList) 
        {
            spriteAnime = spriteList;
            // Shows frame 0 as soon as the sprites arrive, before any anime method picks another
            // frame.
            sRenderer.sprite = spriteAnime[0];
        });
    }

    // Update is called once per frame
	void Update ()
    {
	}


    
    void animeHome()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[0];
        }
    }

    void animeHomeEarDown()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[1];
        }
    }

    void animeHomeEyeHalf()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[2];
        }
    }

    void animeHomeEyeClose()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[3];
        }
    }

    /// <summary>
    /// The sleep frame depends on HP: frame 17 at exactly 0 HP, otherwise frame 16.
    /// </summary>
    void animeHomeSleep()
    {
        if (spriteAnime != null)
        {
            if (catHome.hp == 0)
            {
                sRenderer.sprite = spriteAnime[17];
            }
            else
            {
                sRenderer.sprite = spriteAnime[16];
            }
        }
    }

    void animeNade()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[4];
        }
    }

    /// <summary>
    /// The purr stages use consecutive frames: goro2 steps through 8 to 11 and goro3 through 12 to
    /// 15.
    /// </summary>
    void animeGoro2_1()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[8];
        }

    }

    void animeGoro2_2()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[9];
        }
    }

    void animeGoro2_3()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[10];
        }
    }

    void animeGoro2_4()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[11];
        }
    }

    void animeGoro3_1()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[12];
        }
    }

    void animeGoro3_2()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[13];
        }
    }

    void animeGoro3_3()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[14];
        }
    }

    void animeGoro3_4()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[15];
        }
    }

    void animeWant()
    {
        if (spriteAnime != null)
        {
            sRenderer.sprite = spriteAnime[7];
        }
    }
}
