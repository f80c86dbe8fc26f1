using UnityEngine;

// Base of a pooled component: BMPool hands it out and takes it back.
public class BMRecycler : MonoBehaviour
{
    internal string poolName;
}
