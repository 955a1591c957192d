using UnityEngine;

/// <summary>
/// Reads a drag of the mouse or a finger. A mostly vertical drag longer than dragDistance is a Jump
/// when it goes up and a Duck when it goes down. PlayerManager asks for it on grounded frames.
/// </summary>
public class SwipeManager : MonoBehaviour 
{
    public enum SwipeDirection { None, Jump, Duck }

    public float dragDistance;

    private Vector3 fp;
    private Vector3 lp;
    private SwipeDirection swipeDirection = SwipeDirection.None;

	void Update () 
    {
        // A swipe lasts until the next Update, so one made in the air or while paused is dropped.
        swipeDirection = SwipeDirection.None;

        if (Input.GetMouseButtonDown(0))
        {
            fp = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            lp = Input.mousePosition;
            float dragY = lp.y - fp.y;
            if (Mathf.Abs(dragY) > dragDistance && Mathf.Abs(dragY) > Mathf.Abs(lp.x - fp.x))
            {
                swipeDirection = dragY > 0 ? SwipeDirection.Jump : SwipeDirection.Duck;
            }
        }
	}

    // Returns a swipe once, then None.
    public SwipeDirection getSwipeDirection()
    {
        SwipeDirection swipe = swipeDirection;
        swipeDirection = SwipeDirection.None;
        return swipe;
    }
}
