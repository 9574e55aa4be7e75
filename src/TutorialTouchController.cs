using UnityEngine;

/// <summary>
/// Turns mouse button 0 (a touch) into swipes and double taps once the tutorial has started. Each
/// swipe and double tap is handed out once.
/// </summary>
public class TutorialTouchController : MonoBehaviour
{
    // A press and release farther apart than this, in pixels, is a swipe; closer is a tap.
    public float swipeThreshold = 50f;
    // Two taps closer together than this, in seconds, are a double tap.
    public float doubleTapInterval = 0.4f;

    private TutorialGameController gameController;
    private Vector3 pressPosition;
    private float lastTapTime = -1f;
    private Direction swipeDirection = Direction.Start;
    private bool isDoubleTapPerfomed;
    private bool wasFirstSwipe;

    void Start()
    {
        gameController = GameObject.Find("GameController").GetComponent<TutorialGameController>();
    }

    void Update()
    {
        if (!gameController.isGameStarted())
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            pressPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            Vector3 delta = Input.mousePosition - pressPosition;
            if (delta.magnitude > swipeThreshold)
            {
                // The longer axis decides; screen y grows upward, so up is Front.
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                {
                    swipeDirection = delta.x < 0 ? Direction.Left : Direction.Right;
                }
                else
                {
                    swipeDirection = delta.y < 0 ? Direction.Back : Direction.Front;
                }
                wasFirstSwipe = true;
                lastTapTime = -1f;
            }
            else if (lastTapTime >= 0 && Time.time - lastTapTime <= doubleTapInterval)
            {
                isDoubleTapPerfomed = true;
                lastTapTime = -1f;
                // The double-tap hint pauses the danger; the double tap it asks for resumes it.
                if (gameController.getDangerSpeed() == 0 && !gameController.resumedDanger && !gameController.isGameFinished())
                {
                    gameController.resumeDanger();
                }
            }
            else
            {
                lastTapTime = Time.time;
            }
        }
    }

    public Direction getSwipeDirection()
    {
        Direction direction = swipeDirection;
        swipeDirection = Direction.Start;
        return direction;
    }

    public bool getIsDoubleTapPerfomed()
    {
        bool performed = isDoubleTapPerfomed;
        isDoubleTapPerfomed = false;
        return performed;
    }

    public bool getWasFirstSwipe()
    {
        return wasFirstSwipe;
    }
}
