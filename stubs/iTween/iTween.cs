// Stand-in for the game's in-house wrapper of the iTween library (global namespace): MoveTo moves an object
// over time on the LeanTween stand-in's tweens, then optionally calls a method by name on another object.
using UnityEngine;

public static class iTween
{
    public enum EaseType
    {
        easeOutCubic
    }

    /// Moves to the position (local or world) after the delay. `unknown`: the one caller passes 0 and
    /// nothing there tells its meaning, so it is unused.
    public static void MoveTo(GameObject target, Vector3 position, float time, bool isLocal, float delay, float unknown, EaseType easeType)
    {
        Move(target, position, time, isLocal, delay);
    }

    /// Moves as above, then calls the method named onCompleteMethod on onCompleteTarget's scripts.
    public static void MoveTo(GameObject target, Vector3 position, float time, string onCompleteMethod, bool isLocal, float delay, EaseType easeType, GameObject onCompleteTarget)
    {
        Move(target, position, time, isLocal, delay).setOnComplete(() =>
        {
            if (onCompleteTarget != null) EngineLoop.Send(onCompleteTarget, onCompleteMethod);
        });
    }

    static LTDescr Move(GameObject target, Vector3 position, float time, bool isLocal, float delay)
    {
        Vector3 from = Vector3.zero;
        LTDescr tween = LeanTween.Add(target, time, () => from = isLocal ? target.transform.localPosition : target.transform.position, k =>
        {
            Vector3 p = LeanTween.Lerp(from, position, k);
            if (isLocal) target.transform.localPosition = p;
            else target.transform.position = p;
        });
        // easeOutCubic is the only ease type there is.
        tween.ease = OutCubic;
        return tween.setDelay(delay);
    }

    static float OutCubic(float t)
    {
        float u = 1f - t;
        return 1f - u * u * u;
    }
}
