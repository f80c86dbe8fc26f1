using UnityEngine;

// Made by Scene: passes the Escape key to the top popup or the scene each frame.
public class SceneRunner : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Scene.Escape();
        }
    }
}
