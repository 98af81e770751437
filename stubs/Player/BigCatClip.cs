// Stands in for the big cat's swap clip (an asset not in the repository), the default clip of its
// Animation: BigCat.animeStart plays it, and its events, a frame apart, call BigCat.moveStart (the
// chosen cat moves up), then BigCat.animeFinish (the start button returns).
using UnityEngine;

public class BigCatClip : MonoBehaviour
{
    const string Clip = "bigCatSwap";
    bool finishing;

    // Named first, the clip is the one Animation.Play() plays.
    void Awake() { animation[Clip].enabled = false; }

    void LateUpdate()
    {
        if (finishing) { finishing = false; GetComponent<BigCat>().animeFinish(); }
        if (!animation[Clip].enabled) return;
        animation[Clip].enabled = false;
        finishing = true;
        GetComponent<BigCat>().moveStart();
    }
}
