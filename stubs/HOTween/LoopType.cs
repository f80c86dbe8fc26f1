// Stand-in for HOTween's Holoville.HOTween.LoopType.
namespace Holoville.HOTween
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }
}
