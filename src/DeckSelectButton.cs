/*
 * A storyButton that also carries a public NextRoom number set per instance.
 */
using UnityEngine;

public class DeckSelectButton : storyButton {
   
   public int NextRoom;
}
