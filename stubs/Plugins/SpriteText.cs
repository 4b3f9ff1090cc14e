// Stand-in for EZ GUI's SpriteText: a text the example's screen shows.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string Text = string.Empty;
}
