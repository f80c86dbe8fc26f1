// Stand-in for the maker's BannerAnchor component: with no banner its object keeps its place.
using UnityEngine;

public class BannerAnchor : MonoBehaviour
{
    public void UpdatePosition()
    {
    }
}
