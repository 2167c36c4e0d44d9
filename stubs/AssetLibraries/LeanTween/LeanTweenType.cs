// Stand-in for LeanTween (tweens): the ease types. Data files name them (EnemyMoveLTCurve and EnemyBanking parse the
// names), so the ones the game and its data name are here; notUsed and linear ease linearly.
public enum LeanTweenType
{
    notUsed, linear,
    easeOutQuad, easeInOutQuad,
    easeOutSine, easeInOutSine,
    easeInCirc, easeOutCirc,
    easeOutBounce, easeInOutBounce,
    easeInBack, easeOutBack, easeInOutBack,
    easeOutElastic,
    easeShake
}
