// Stand-in for the radial-blur image effect package: it only holds its strength; nothing is drawn.
using UnityEngine;

public class ImageEffect_RadialBlur : MonoBehaviour
{
    public float SampleStrength = 1;
}
