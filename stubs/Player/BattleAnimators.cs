// Stands in for the battle's animator controllers (assets of the battle scene and of the cat and
// dog prefabs): after the scripts' Update, as Unity's Animator does, it plays the state that the
// controller's transitions lead to from the parameters the scripts set, and entering a state runs
// the events of its clip on the scripts beside the Animator (blank clips end at once). An effect's
// one-shot animation ends as it starts, with its last event (clipEnd).
using UnityEngine;

public class BattleAnimators : MonoBehaviour
{
    public string unit;   // "" the battle, "cat" or "dog"
    public string clipEnd;
    Animator animator;
    string state;

    void Awake() { animator = GetComponent<Animator>(); }

    void Start() { if (!string.IsNullOrEmpty(clipEnd)) Event(clipEnd); }

    bool On(string parameter) { return animator.GetBool(parameter); }

    string Next()
    {
        if (unit == "")
            return On("lose") ? "lose" : On("clear") ? "clear" : On("win") ? "win"
                : On("sntStart") || On("snt") || On("sntFinish") ? "superNadenadeTime"
                : On("battlePhase") ? "battlePhase" : On("battleStart") ? "battleStart" : "start";
        return unit + (On("die") ? "Die" : On("move") ? "Move"
            : On("attack") ? "Attack" : On("damage") ? "Damage" : On("glad") ? "Glad" : On("jump") && unit == "cat" ? "Jump" : "Idle");   // (a dog has no jump)
    }

    void LateUpdate()
    {
        if (!string.IsNullOrEmpty(clipEnd)) return;
        string next = Next();
        if (next == state) return;
        state = next;
        animator.Play("Base Layer." + next);
        if (next == "dogAttack") Event("parentAttack");
        if (next == "dogDamage" || next == "catDamage") Event("parentDamageFinish");
    }

    // An animation event on the scripts of the Animator's object.
    void Event(string method) { EffectClip.Event(gameObject, method); }
}
