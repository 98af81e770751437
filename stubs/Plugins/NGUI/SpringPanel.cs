// Stand-in for NGUI's SpringPanel: the scroll spring; nothing is animated here.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
}
