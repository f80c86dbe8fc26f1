// Stand-in for 2D Toolkit's tk2dCamera: gives the Camera that renders the screen.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public Camera ScreenCamera
    {
        get
        {
            Camera camera = GetComponent<Camera>();
            return camera != null ? camera : Camera.main;
        }
    }
}
