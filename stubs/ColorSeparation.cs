// Stand-in for the colour separation image effect: a plain component holding its offsets.
using UnityEngine;

public class ColorSeparation : MonoBehaviour
{
    public Vector2 rOffset, gOffset, bOffset;
}
