// Stand-in for HOTween's Holoville.HOTween.PathType.
namespace Holoville.HOTween
{
    public enum PathType
    {
        Linear,
        Curved
    }
}
