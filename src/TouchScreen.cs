using UnityEngine;

/// <summary>
/// Reads vertical swipes from the touches. Turned off (SetActive(false)) while the game is paused.
/// </summary>
public class TouchScreen : SemiSingleton<TouchScreen>
{
    // Screen pixels a finger must move in one frame to count as a swipe.
    public float minSwipeDistance = 20f;

    public void SetActive(bool active)
    {
        enabled = active;
    }

    public bool IsSwipingUp()
    {
        return (GetSwipe() & SwipeDirection.Up) != 0;
    }

    public bool IsSwipingDown()
    {
        return (GetSwipe() & SwipeDirection.Down) != 0;
    }

    // A touch moving mostly vertically by at least minSwipeDistance swipes up or down.
    private SwipeDirection GetSwipe()
    {
        SwipeDirection swipe = SwipeDirection.None;
        if (!enabled) return swipe;

        for (int i = 0; i < Input.touchCount; i++)
        {
            Vector2 delta = Input.GetTouch(i).deltaPosition;
            if (Mathf.Abs(delta.y) < minSwipeDistance || Mathf.Abs(delta.y) < Mathf.Abs(delta.x)) continue;
            swipe |= delta.y > 0 ? SwipeDirection.Up : SwipeDirection.Down;
        }
        return swipe;
    }
}
