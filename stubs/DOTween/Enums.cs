// Stand-in for DOTween (DG.Tweening): the enums and delegates the game's scripts name.
namespace DG.Tweening
{
    /// <summary>Easing functions. Unset (the default value) behaves as OutQuad.</summary>
    public enum Ease { Unset, Linear, OutSine, OutBack, InOutBack, InOutExpo, Flash, InOutFlash }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd, WorldAxisAdd }

    public enum LogBehaviour { Default }

    public delegate void TweenCallback();

    public delegate void DOSetter<in T>(T pNewValue);
}
