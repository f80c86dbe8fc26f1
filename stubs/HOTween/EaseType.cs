// Stand-in for HOTween's Holoville.HOTween.EaseType: the curves the game names (the stand-in eases linearly).
namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInOutSine,
        EaseInBack,
        EaseOutBack,
        EaseInOutBack,
        EaseOutElastic,
        EaseOutBounce
    }
}
