/*
 * Drives the tutorial's on-screen hints by polling the game and touch controllers each frame and
 * by reacting to trigger colliders on hint markers. Once the game starts it shows a "Left" hint
 * until the player's first swipe. After that, a direction hint appears only when the object stays
 * inside a hint marker for two seconds. Markers on layers 13 to 16 choose Down, Up, Left or Right,
 * while a layer 17 marker pauses the danger and plays the double-tap hint instead, and hints are
 * hidden once the game finishes.
 */
using UnityEngine;
using Spine.Unity;

public class TutorialHintController : MonoBehaviour
{
    private bool isInHintPoint;
    private float countdown;
    public GameObject mainHintObject;
    public GameObject doubleTapHintObject;
    public SkeletonAnimation doubleTapAnimation;
    public SkeletonAnimation pigeonAnimation;
    public SkeletonAnimation seedAnimation;
    private bool isAnimationStarted;
    /// <summary>
    /// Direction chosen by the last hint marker entered; it is played when the two-second wait runs
    /// out.
    /// </summary>
    private string animationName = string.Empty;
    private bool gameStarted;
    /// <summary>
    /// Becomes true once the touch controller reports the first swipe. Until then the opening hint
    /// stays up, and being outside a marker does not reset the timer.
    /// </summary>
    private bool wasFirstSwipe;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!gameStarted)
        {
            if (GameObject.Find("GameController").GetComponent<TutorialGameController>().isGameStarted())
            {
                mainHintObject.SetActive(true);
                // Assigning an empty name first, here and below, resets the animation before the
                // named one is set.
                mainHintObject.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
                mainHintObject.GetComponent<SkeletonAnimation>().AnimationName = "Left";
                gameStarted = true;
            }
        }
        else if (GameObject.Find("GameController").GetComponent<TutorialGameController>().isGameFinished())
        {
            mainHintObject.SetActive(false);
            doubleTapHintObject.SetActive(false);
        }

        // Time spent inside the current marker accumulates. The hint shows once at 2 seconds, and
        // isAnimationStarted keeps it from being restarted every frame.
        if (isInHintPoint)
        {
            countdown += Time.deltaTime;
            if (countdown >= 2f && !isAnimationStarted)
            {
                isAnimationStarted = true;
                mainHintObject.SetActive(true);
                mainHintObject.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;                
                mainHintObject.GetComponent<SkeletonAnimation>().AnimationName = animationName;
            }
        }
        else if(wasFirstSwipe)
        {
            isAnimationStarted = false;
            countdown = 0;
            mainHintObject.SetActive(false);
        }

        // The first swipe is recorded only while no timed hint is playing, and the opening hint is
        // then cleared.
        if (!wasFirstSwipe && !isAnimationStarted && GameObject.Find("TouchController").GetComponent<TutorialTouchController>().getWasFirstSwipe())
        {
            wasFirstSwipe = true;
            mainHintObject.SetActive(false);
            mainHintObject.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
            isAnimationStarted = false;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.name.Contains("hintPrefab"))
        {
            isInHintPoint = true;
            // The marker's layer number selects the hint. Any other layer marks the object as
            // inside a hint point but keeps the previously chosen direction.
            switch (coll.gameObject.layer)
            {
                case 13:
                    doubleTapHintObject.SetActive(false);
                    animationName = "Down";
                    break;
                case 14:
                    doubleTapHintObject.SetActive(false);
                    animationName = "Up";
                    break;
                case 15:
                    doubleTapHintObject.SetActive(false);
                    animationName = "Left";
                    break;
                case 16:
                    doubleTapHintObject.SetActive(false);
                    animationName = "Right";
                    break;
                // Pauses the danger and starts the double-tap sequence at once; clearing
                // isInHintPoint keeps the timed direction hint from appearing.
                case 17:
                    GameObject.Find("GameController").GetComponent<TutorialGameController>().pauseDanger();
                    isInHintPoint = false;
                    doubleTapHintObject.SetActive(true);
                    mainHintObject.SetActive(false);
                    doubleTapAnimation.AnimationName = string.Empty;                    
                    doubleTapAnimation.AnimationName = "animation";
                    pigeonAnimation.AnimationName = string.Empty;
                    pigeonAnimation.AnimationName = "Front _Wall";
                    seedAnimation.AnimationName = string.Empty;
                    seedAnimation.AnimationName = "animation";
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Leaving a marker hides the double-tap hint and lets Update reset the timer; a danger paused
    /// by a layer 17 marker is not resumed here.
    /// </summary>
    void OnTriggerExit2D(Collider2D coll)
    {
        if(coll.gameObject.name.Contains("hintPrefab"))
        {
            isInHintPoint = false;
            doubleTapHintObject.SetActive(false);
        }
    }
}
