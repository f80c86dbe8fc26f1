// Stand-in for the tk2d progress bar tk2dProgress: holds its filled share.
using UnityEngine;

public class tk2dProgress : MonoBehaviour
{
    public float Percent { get; set; }
}
