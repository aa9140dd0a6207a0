/*
 * Moves the boss vertically between two local positions for its entry and exit. While it moves, it
 * sways sideways in an endless ping-pong and can shake a camera. Each move ends by calling the
 * caller's callback, snapping to the target position and cancelling every tween on the object,
 * which also stops the sway.
 */
using UnityEngine;

public class BossEnterAnim : MonoBehaviour
{
    [Header("Design variables: Camera shake")]
    public CameraController       shakeCamera;
    public float                shakeCameraAmount;

    [Header("Design variables: Entry animation")]
    public float                     timeEntryBoss = 4f;

    public float                     shakeXEntryBoss = 2f;
    public float                timeShakeXEntryBoss = 0.8f;

    [Header("Design variables: Exit animation")]
    public float                       timeExitBoss = 4f;

    /// <summary>
    /// The local y of these two points is the target of the vertical moves; the full vectors are
    /// used for the final snap.
    /// </summary>
    public Vector3 posLocal_Destination; 
    public Vector3         posLocal_Initial;

    #region Builtin Methods
    void Start()
    {
        // The boss starts at the exit position, so EnterAnimation always moves it from there.
        transform.localPosition = posLocal_Initial;
    }
    #endregion

    #region Methods
    public void EnterAnimation(UnityEngine.Events.UnityAction onCompleted)
    {
        if(shakeCamera != null)
            shakeCamera.Shake(shakeCameraAmount, timeEntryBoss);

        // Ping-pong sends local x to shakeXEntryBoss and back with no end; only the
        // LeanTween.cancel in the completion callback stops it.
        LeanTween.moveLocalX(gameObject, shakeXEntryBoss, timeShakeXEntryBoss).setLoopPingPong();
        LeanTween.moveLocalY(gameObject, posLocal_Destination.y, timeEntryBoss).setOnComplete( () => 
        {
            if (onCompleted != null) 
            {
                onCompleted();
            
                transform.localPosition = posLocal_Destination;

                // Cancelling all tweens on this object after the snap keeps the sway from moving x
                // off the destination again.
                LeanTween.cancel(gameObject);
            }
        });
    }

    public void ExitAnimation(UnityEngine.Events.UnityAction onCompleted)
    {
        if(shakeCamera != null)
            shakeCamera.Shake(shakeCameraAmount, timeExitBoss);

        // As on entry, the shake loop is cancelled once the move ends.
        LeanTween.moveLocalX(gameObject, shakeXEntryBoss, timeShakeXEntryBoss).setLoopPingPong();
        // Ease-in-back first pulls slightly the opposite way and then speeds toward
        // posLocal_Initial.y.
        LeanTween.moveLocalY(gameObject, posLocal_Initial.y, timeExitBoss).setEaseInBack().setOnComplete( () => 
        {
            if (onCompleted != null) 
            {
                onCompleted();

                transform.localPosition = posLocal_Initial;
                LeanTween.cancel(gameObject);
            }
        });
    }
    #endregion
}
