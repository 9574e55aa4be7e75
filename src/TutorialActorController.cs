/*
 * Moves the tutorial's player actor across a grid maze. Each frame, Update steps the actor toward
 * targetCell. When the actor arrives, updateTargetCell settles that cell (win, death, item pickup,
 * wall-pass clean-up) and then either picks the next target two maze steps ahead or stops the
 * actor at a wall. Swipes from TutorialGameController go through checkControl into
 * updateDirection, which accepts a turn only near a cell and then runs a short DOTween move; the
 * move sets inAnimation, so Update pauses stepping until it ends. Spine animations on the pigeon,
 * the up and down objects and a speech bubble follow each state change, and a trigger count of
 * nearby dangers switches the run cycle and the bubble.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

#region << TutorialActorController_CLASS >>
/// <summary>
/// Needs a CircleCollider2D on the same object, whose radius Start sets. Needs the scene objects
/// that Start looks up by name. The public Transform and GameObject fields must be set from outside
/// this class, because nothing here assigns them.
/// </summary>
public class TutorialActorController : MonoBehaviour
{
    #region - < STATIC_FIELDS > -

    /// <summary>
    /// State codes held in animationState and animationBubbleState. The guards below compare
    /// against them, so each stop, death or win sequence starts only once per change of state.
    /// </summary>
    public static int ANIMATION_IDLE = 0;
    public static int ANIMATION_WALK = 1;
    public static int ANIMATION_STOP = 2;
    public static int ANIMATION_DEATH = 3;
    public static int ANIMATION_WIN = 4;
    public static int ANIMATION_BUBBLE_QUESTION = 5;
    public static int ANIMATION_BUBBLE_NO = 6;
    public static int ANIMATION_WALK_DANGER = 7;

    #endregion - < STATIC_FIELDS > -

    #region - < MAIN_FIELDS > -

    public Transform radarObj;
    public Transform radarTarget;
    private TutorialGameController gameController;
    private TutorialMazeController mazeController;
    /// <summary>
    /// Unit vector of the latest swipe. It is reset to actorVector after each turn attempt and to
    /// zero when the actor stops at a wall.
    /// </summary>
    private Vector2 swipeVector = Vector2.zero;
    /// <summary>
    /// Rotation given to radarObj when a turn is accepted.
    /// </summary>
    private Quaternion swipeRotation;

    /// <summary>
    /// Unit direction the actor moves in, or zero while it is stopped. oneStep moves along it, and
    /// updateTargetCell reads it to choose the next cell.
    /// </summary>
    private Vector2 actorVector = Vector2.zero;
    /// <summary>
    /// Direction held before the last wall stop. When wall-pass is set, it lets updateTargetCell
    /// resume through that wall.
    /// </summary>
    private Vector2 lastActorVector = Vector2.zero;

    /// <summary>
    /// True while a turn tween runs. Update skips stepping and swipe handling during that time.
    /// </summary>
    private bool inAnimation = false;

    /// <summary>
    /// Previous cell and destination cell in world coordinates. Both start at zero, which Start and
    /// updateTargetCell treat as not set.
    /// </summary>
    private Vector2 lastCell = Vector2.zero;
    private Vector2 targetCell = Vector2.zero;

    private int animationState = ANIMATION_IDLE; // ANIMATION_WALK, ANIMATION_STOP, ANIMATION_DEATH, ANIMATION_WIN
    private int animationBubbleState = ANIMATION_BUBBLE_NO; // ANIMATION_BUBBLE_QUESTION, ANIMATION_BUBBLE_NO

    private bool gameOver = false;

    private GameObject pigeon;

    /// <summary>
    /// Wall-pass flag. When it is set, a blocked slot in the moving direction does not stop the
    /// actor, and each such move uses one item.
    /// </summary>
    private bool isIgnoreWall = false;

    /// <summary>
    /// Set when the finish lies below the actor as it moves down; the next arrival then runs the
    /// win sequence.
    /// </summary>
    private bool goToFinishMode = false;
    public AudioSource mainThemeAudioSource;
    public GameObject downAnimation;
    public GameObject upAnimation;
    
    public GameObject bubbleAnimation;
    public GameObject wallFrontAnimation;
    public GameObject wallBackAnimation;
    public GameObject wallHorAnimationPrefab;
    
    /// <summary>
    /// Counts swipes that differ from the moving direction.
    /// </summary>
    private int swipeCounter = 0;
    /// <summary>
    /// Number of Danger-named colliders currently inside the trigger circle.
    /// </summary>
    private int countNearestDanger = 0;
    /// <summary>
    /// Seconds since the help bubble was last considered.
    /// </summary>
    private float intervalBubble = 0;
    
    /// <summary>
    /// Seconds since the last arrival at a cell. lastSpeed keeps the latest such interval of at
    /// least 0.1 s and is used as the wall animation speed divisor.
    /// </summary>
    private float speedInSeconds = 0;
    private float lastSpeed = 0;

    #endregion - < MAIN_FIELDS > -


    #region - < INIT > -

    void Start () 
    {
        // Only when no target was set beforehand does the actor take its current position as both
        // its current and its previous cell.
        if(targetCell == Vector2.zero)
        {
            targetCell = transform.position;
            lastCell = targetCell;
        }

        pigeon = GameObject.Find("Actor/Pigeon");
        gameController = GameObject.Find("GameController").GetComponent<TutorialGameController>();
        mazeController = GameObject.Find("MazeController").GetComponent<TutorialMazeController>();
        // The trigger circle reaches four times mazeTileWidthAndLength, so dangers within that
        // radius are counted by OnTriggerEnter2D and OnTriggerExit2D.
        transform.GetComponent<CircleCollider2D>().radius = mazeController.getMazeGenerator().mazeTileWidthAndLength * 4f;
        // Places the radar target one maze step below, in its parent's local space.
        radarTarget.transform.localPosition = new Vector2(0, -mazeController.getMazeStep().y);
    }

    #endregion - < INIT > -

    #region - < UPDATE > -

    void Update () 
    {
        
        // updateTargetCell resets this timer, and updateDirection uses it for a 0.1 s grace window
        // after each arrival.
        speedInSeconds += Time.deltaTime;
        
        // Horizontal runs switch to the run_pot cycle while any danger is near, and back to run
        // once none is near. Vertical runs keep their own animations.
        if (countNearestDanger > 0)
        {
            if (animationState == ANIMATION_WALK)
            {
                if (actorVector.x == -1 || actorVector.x == 1) {
                    animationState = ANIMATION_WALK_DANGER;
                    pigeon.GetComponent<SkeletonAnimation>().loop = true;
                    pigeon.GetComponent<SkeletonAnimation>().AnimationName = "run_pot";
                }
                
            }
        }
        else
        {
            if (animationState == ANIMATION_WALK_DANGER)
            {
                if (actorVector.x == -1 || actorVector.x == 1) {
                    animationState = ANIMATION_WALK;
                    pigeon.GetComponent<SkeletonAnimation>().loop = true;
                    pigeon.GetComponent<SkeletonAnimation>().AnimationName = "run";
                }
            }
        }
        
        // Each time the timer passes 2 s it restarts. The help bubble plays only if a danger is
        // near at that moment.
        if (intervalBubble > 2f)
        {
            if (countNearestDanger > 0)
            {
                playNewBubbleAnimation("run_buble Help");
            }
            
            intervalBubble = 0f;
        }
        else
        {
            intervalBubble += Time.deltaTime;
        }
        
        // While a turn tween runs, frame stepping and swipe handling both wait, so the tween alone
        // moves the actor.
        if (!inAnimation) 
        {
            oneStep();
            checkControl();
        }
    }

    #endregion - < UPDATE > -

    #region - < CONTROL_METHODS > -

    /// <summary>
    /// Turns the current swipe into a direction vector and a rotation for updateDirection. Start
    /// keeps the previous swipe. Any other unhandled value gives a zero vector with the actor's
    /// current rotation.
    /// </summary>
    private void checkControl()
    {
        Direction nextDirection = gameController.getSwipeDirection();
 
        Vector2 nextVector = Vector2.zero;
        Quaternion nextRotation = transform.rotation;
 
        switch (nextDirection)
        {
            case Direction.Start: 
                nextVector = this.swipeVector;
                nextRotation = swipeRotation;
                break;
            // These rotations are for radarObj: down 0°, up 180°, left 270°, right 90°.
            case Direction.Back: 
                nextVector = Vector2.down;
                nextRotation = Quaternion.Euler(0, 0, 0);
                break;
            case Direction.Front: 
                nextVector = Vector2.up;
                nextRotation = Quaternion.Euler(0, 0, 180);
                break;
            case Direction.Left: 
                nextVector = Vector2.left;
                nextRotation = Quaternion.Euler(0, 0, 270);
                break;
            case Direction.Right: 
                nextVector = Vector2.right;
                nextRotation = Quaternion.Euler(0, 0, 90);
                break;
    
            default:
                break;
        }
 
        this.swipeVector = nextVector;
        this.swipeRotation = nextRotation;
        updateDirection(nextDirection);
    }
 
    /// <summary>
    /// Tries to turn the actor toward swipeVector when that differs from its current direction. The
    /// turn is taken only near a cell, and only if the slot in the new direction is open or the
    /// actor arrived less than 0.1 s ago.
    /// </summary>
    private void updateDirection(Direction swipeDirection) 
    {
        if(swipeVector != actorVector)
        {
            // Only the third differing swipe shows the Go bubble. The counter keeps rising
            // afterwards, so later swipes never show it again.
            swipeCounter++;
            if(swipeCounter == 3)
            {
                bubbleAnimation.SetActive(true);
                playNewBubbleAnimation("run_buble Go");
            }
            // Turns from whichever of the previous or target cell is nearer. For example, if
            // lastCell is 0.05 away and targetCell is 0.95 away, the turn starts from lastCell.
            Vector2 tmpTargetCell = targetCell;
            if(Vector2.Distance(lastCell, transform.position) < Vector2.Distance(tmpTargetCell, transform.position))
            {
                tmpTargetCell = lastCell;
            }
            float cellSwipe = Vector2.Distance(tmpTargetCell, transform.position);
            // Outside the control tolerance the swipe is dropped by restoring swipeVector below.
            if (cellSwipe < gameController.getControlTolerance()) 
            {
                // A cell move is two maze steps, so one step in the new direction is the slot
                // between cells. The maze matrix is true there when the slot blocks, as
                // updateTargetCell also treats it.
                Vector2 nextCell = new Vector2(tmpTargetCell.x + this.swipeVector.x * mazeController.getMazeStep().x, tmpTargetCell.y + this.swipeVector.y * mazeController.getMazeStep().y);
                int pointOnBoardFirst = 0;
                int pointOnBoardSecond = 0;
                mazeController.getPointOnBoard(nextCell, out pointOnBoardFirst, out pointOnBoardSecond);
                if (!mazeController.getMazeMatrix()[pointOnBoardFirst, pointOnBoardSecond]) 
                {
                    targetCell = tmpTargetCell;
                 
                    float actorSpeed = gameController.getActorSpeed();
                    // The tween time is half of cellSwipe divided by actor speed. For example,
                    // speed 2 and distance 0.1 give 0.025 s. Speed 0 gives 0, so the actor snaps
                    // at once.
                    float time = ((actorSpeed == 0.0f ? 0.0f : 1.0f / actorSpeed) * cellSwipe) * 0.5f;
            
                    // Set before the tween so that Update stops stepping. The tween's callbacks
                    // clear it and then run updateTargetCell, which picks the next target in the
                    // new direction.
                    setInAnimation(true);
 
                    actorVector = this.swipeVector;
                    radarObj.rotation = swipeRotation;
                    
                    DOTween.Sequence().Append(transform.DOMove(targetCell, time, false)).AppendCallback(() => {
                        setInAnimation(false);
                    }).AppendCallback(() => {
                        updateTargetCell();
                    });
                }else if(speedInSeconds < 0.1)
                {
                    targetCell = tmpTargetCell;
                 
                    float actorSpeed = gameController.getActorSpeed();
                    float time = ((actorSpeed == 0.0f ? 0.0f : 1.0f / actorSpeed) * cellSwipe) * 0.5f;
            
                    setInAnimation(true);
 
                    actorVector = this.swipeVector;
                    radarObj.rotation = swipeRotation;
                    
                    switch (swipeDirection)
                    {
                        case Direction.Back:
                            pigeon.SetActive(false);
                            downAnimation.SetActive(true);
                            upAnimation.SetActive(false);
                            downAnimation.GetComponent<SkeletonAnimation>().loop = false;
                            // Clearing the name first makes the one-shot animation play again even
                            // when it was the last one set.
                            downAnimation.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
                            downAnimation.GetComponent<SkeletonAnimation>().AnimationName = "Stop_Front2";
                            break;
                        case Direction.Front: 
                            pigeon.SetActive(false);
                            downAnimation.SetActive(false);
                            upAnimation.SetActive(true);
                            upAnimation.GetComponent<SkeletonAnimation>().loop = false;
                            upAnimation.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
                            upAnimation.GetComponent<SkeletonAnimation>().AnimationName = "Run_Wall";
                            break;
                        case Direction.Left: 
                            // Facing left is done by turning the pigeon 180° about Y; facing right
                            // restores 0°.
                            pigeon.transform.rotation = Quaternion.Euler(0, 180, 0);
                            pigeon.SetActive(true);
                            downAnimation.SetActive(false);
                            upAnimation.SetActive(false);
                            pigeon.GetComponent<SkeletonAnimation>().loop = false;
                            pigeon.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
                            pigeon.GetComponent<SkeletonAnimation>().AnimationName = "stop3";
                            break;
                        case Direction.Right: 
                            pigeon.transform.rotation = Quaternion.Euler(0, 0, 0);
                            pigeon.SetActive(true);
                            downAnimation.SetActive(false);
                            upAnimation.SetActive(false);
                            pigeon.GetComponent<SkeletonAnimation>().loop = false;
                            pigeon.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
                            pigeon.GetComponent<SkeletonAnimation>().AnimationName = "stop3";
                            break;
                
                        default:
                            break;
                    }
                    
                    DOTween.Sequence().Append(transform.DOMove(targetCell, time, false)).AppendCallback(() => {
                        setInAnimation(false);
                    }).AppendCallback(() => {
                        updateTargetCell();
                    });
                }
 
                // Keeping swipeVector equal to actorVector means a later Start input reuses the
                // current direction and does not retry this swipe.
                swipeVector = this.actorVector;   
            } else 
            {
                swipeVector = this.actorVector;
            }
        }
    }

    private void setInAnimation(bool mode) 
    {
        inAnimation = mode;
    }

    /// <summary>
    /// Recomputes the target first. Then it moves along actorVector by mazeStep.x × deltaTime ×
    /// actorSpeed, for example 0.5 × 0.02 × 3 = 0.03 units.
    /// </summary>
    private void oneStep() 
    {
        updateTargetCell();
        Vector3 direction = actorVector;
        if (direction != Vector3.zero) 
        {
            float offset = mazeController.getMazeStep().x * Time.deltaTime * gameController.getActorSpeed();
 
            // Snaps to targetCell when it is closer than one frame's step, so the exact-position
            // check in updateTargetCell matches on arrival.
            if (Vector2.Distance(transform.position, targetCell) < offset) 
            {
                transform.position = targetCell;
            } 
            else 
            {
                transform.position = transform.position + direction * offset;
            }
        }
    }

    /// <summary>
    /// Runs when the target is unset but a swipe exists, or when the actor sits exactly on a
    /// non-zero targetCell. It settles the arrived cell in a fixed order: win, wall-pass clean-up,
    /// death, item pickup, then a new wall-pass request. After that, unless the game is over, it
    /// chooses the next target or stops the actor at a blocked slot.
    /// </summary>
    private void updateTargetCell()
    {
        if((targetCell == Vector2.zero && this.swipeVector != Vector2.zero) || (targetCell == (Vector2)transform.position && targetCell != Vector2.zero))
        {
            // Intervals under 0.1 s do not overwrite lastSpeed, which later divides the wall
            // animation speed.
            if(speedInSeconds >= 0.1f)
            {
                lastSpeed = speedInSeconds;
            }
            speedInSeconds = 0;
            // The finish target was chosen on the previous pass. The win setup runs once, guarded
            // by ANIMATION_WIN, while gameWin is called on every arrival in finish mode.
            if(goToFinishMode)
            {
                if(animationState != ANIMATION_WIN)
                {
                    animationState = ANIMATION_WIN;
                    GameObject.Find("Mailbox/Sprite").GetComponent<SpriteRenderer>().enabled = false;
                    pigeon.SetActive(true);
                    downAnimation.SetActive(false);
                    upAnimation.SetActive(false);
                    pigeon.GetComponent<SkeletonAnimation>().loop = false;
                    pigeon.GetComponent<SkeletonAnimation>().AnimationName = "Success4";
                    gameController.getMainThemeAudioSource().Stop();
                    gameController.getStepAudioSource().Stop();
                    gameController.getAdditionalAudioSource().Stop();
                    // The clip list must hold at least four entries, WIN_AUDIO_CLIP being the last.
                    gameController.getAdditionalAudioSource().clip = gameController.getOtherAudioClips()[TutorialGameController.WIN_AUDIO_CLIP];
                    gameController.getAdditionalAudioSource().Play();
                    gameOver = true;
                }
                
                gameController.gameWin();
            }
            // The move that used wall-pass ends on this arrival. Its wall animations and the
            // IgnoreWall-tagged objects are removed before a new flag is read below.
            if(isIgnoreWall)
            {
                wallFrontAnimation.SetActive(false);
                wallFrontAnimation.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
                wallBackAnimation.SetActive(false);
                wallBackAnimation.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
                GameObject[] walls = GameObject.FindGameObjectsWithTag("IgnoreWall");
                for(int i = 0; i < walls.Length; i++)
                {
                    Destroy(walls[i]);
                }
                isIgnoreWall = false;
            }
            // A raycast with a zero direction acts as a point test at the actor's position. The
            // death setup runs once, but gameOver is called on every arrival on a danger.
            if(Physics2D.Raycast(transform.position, Vector2.zero, Mathf.Infinity, gameController.getDangerLayer()))
            {
                if(animationState != ANIMATION_DEATH)
                {
                    animationState = ANIMATION_DEATH;
                    pigeon.SetActive(true);
                    downAnimation.SetActive(false);
                    upAnimation.SetActive(false);
                    pigeon.GetComponent<SkeletonAnimation>().loop = false;
                    pigeon.GetComponent<SkeletonAnimation>().AnimationName = "death2";
                    gameController.getMainThemeAudioSource().Stop();
                    gameController.getStepAudioSource().Stop();
                    gameController.getAdditionalAudioSource().clip = gameController.getOtherAudioClips()[TutorialGameController.DEATH_AUDIO_CLIP];
                    gameController.getAdditionalAudioSource().Play();
                    gameOver = true;
                }
                
                gameController.gameOver();
            }
            // An item under the actor is destroyed, counted, and greeted with the Wow bubble.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.zero, Mathf.Infinity, gameController.getItemLayer());
            if (hit && hit.collider) 
            {
                Destroy(hit.transform.gameObject);
                gameController.incrementItemCount();
                playNewBubbleAnimation("run_buble Wow");
            }
            // A double tap requests wall-pass, but the request is kept only while the item count
            // is above zero. When no items are left, the No bubble shows instead.
            isIgnoreWall = gameController.getIsDoubleTapPerfomed();
            if(isIgnoreWall && gameController.getItemCount() <= 0)
            {
                playNewBubbleAnimation("run_buble No");
            }
            if(gameController.getItemCount() <= 0)
            {
                isIgnoreWall = false;
            }
            if(!gameOver)
            {
                // A stopped actor with wall-pass set resumes its last direction, heading through
                // the slot that stopped it.
                if(actorVector == Vector2.zero && lastActorVector != Vector2.zero && isIgnoreWall)
                {
                    actorVector = lastActorVector;
                    this.swipeVector = lastActorVector;
                }
                lastCell = targetCell;
                Vector2 actorDelta = actorVector;
 
                Vector2 point = transform.position;
                // Probes two maze steps below, which is the next cell downward, for the finish
                // layer.
                point.y -= mazeController.getMazeStep().y * 2.0f;
             
                if(actorVector.y == -1 && Physics2D.Raycast(point, Vector2.zero, Mathf.Infinity, gameController.getFinishLayer()))
                {
                    pigeon.transform.rotation = Quaternion.Euler(0, 0, 0);
                    // When moving down into the finish, the target is 1.4 maze steps ahead instead
                    // of the usual 2. goToFinishMode makes the next arrival the win.
                    actorDelta *= 1.4f;
                    goToFinishMode = true;
                }else
                {
                    actorDelta *= 2;
                }
 
                targetCell = new Vector2(transform.position.x + actorDelta.x * mazeController.getMazeStep().x, transform.position.y + actorDelta.y * mazeController.getMazeStep().y);
         
                int pointOnBoardFirst = 0;
                int pointOnBoardSecond = 0;

                // getPointOnBoard returns the row first and the column second. The up and down
                // animations sort by row, for example row 3 gives -32, so larger rows get lower
                // orders and draw behind smaller ones.
                mazeController.getPointOnBoard(transform.position, out pointOnBoardFirst, out pointOnBoardSecond);
                upAnimation.GetComponent<MeshRenderer>().sortingOrder = -pointOnBoardFirst * 10 - 2;
                downAnimation.GetComponent<MeshRenderer>().sortingOrder = -pointOnBoardFirst * 10 - 2;
                
                // Matrix index of the slot next to the actor in its direction. Wall-pass is
                // cancelled when that slot is on the outer border row or column.
                int pointX = pointOnBoardSecond + (int)actorVector.x;
                int pointY = pointOnBoardFirst + (int)actorVector.y;
                
                if(pointX == 0 || pointX == mazeController.getMazeGenerator().mazeWidth - 1 || pointY == 0 || pointY == mazeController.getMazeGenerator().mazeLength - 1)
                {
                    isIgnoreWall = false;
                }
                
                // A blocked slot without wall-pass stops the actor in place and remembers its
                // direction for a later wall-pass resume. The stop effects play once per stop
                // because of the ANIMATION_STOP guard.
                if (mazeController.getMazeMatrix()[pointY, pointX] && !isIgnoreWall) 
                {
                    lastCell = targetCell;
                    targetCell = transform.position;
                    lastActorVector = actorVector;
                    actorVector = Vector2.zero;
                    this.swipeVector = Vector2.zero;
                    if(animationState != ANIMATION_STOP)
                    {
                        animationState = ANIMATION_STOP;
                        playNewBubbleAnimation("run_buble Question");
                        if(lastActorVector == Vector2.up)
                        {
                            pigeon.SetActive(false);
                            downAnimation.SetActive(false);
                            upAnimation.SetActive(true);
                            upAnimation.GetComponent<SkeletonAnimation>().loop = false;
                            upAnimation.GetComponent<SkeletonAnimation>().AnimationName = "Run_Wall";
                        }
                        else if(lastActorVector == Vector2.down)
                        {
                            pigeon.SetActive(false);
                            downAnimation.SetActive(true);
                            upAnimation.SetActive(false);
                            downAnimation.GetComponent<SkeletonAnimation>().loop = false;
                            downAnimation.GetComponent<SkeletonAnimation>().AnimationName = "Stop_Front2";
                        }
                        else
                        {
                            pigeon.SetActive(true);
                            downAnimation.SetActive(false);
                            upAnimation.SetActive(false);
                            pigeon.GetComponent<SkeletonAnimation>().loop = false;
                            pigeon.GetComponent<SkeletonAnimation>().AnimationName = "stop3";
                        }
                        gameController.getStepAudioSource().Stop();
                        gameController.getAdditionalAudioSource().clip = gameController.getOtherAudioClips()[TutorialGameController.STOP_AUDIO_CLIP];
                        gameController.getAdditionalAudioSource().Play();
                    }
                 
                } else 
                { 
                    // Otherwise the actor walks. The shown object, loop and step sound follow the
                    // direction. With wall-pass, a wall variant takes over at timeScale 0.533 /
                    // lastSpeed, for example about 2 when lastSpeed is 0.266 s.
                    if(actorVector.y == -1)
                    {
                        if (goToFinishMode)
                        {
                            // In finish mode the down animation sorts as if one row index lower,
                            // for example -22 instead of -32 at row 3.
                            downAnimation.GetComponent<MeshRenderer>().sortingOrder = -(pointOnBoardFirst - 1) * 10 - 2;
                        }
                        animationState = ANIMATION_WALK;
                        pigeon.SetActive(false);
                        downAnimation.SetActive(true);
                        downAnimation.GetComponent<SkeletonAnimation>().loop = true;
                        downAnimation.GetComponent<SkeletonAnimation>().AnimationName = "Run_Front";
                        upAnimation.SetActive(false);
                        gameController.stepAudioSource.Play();
                        if(isIgnoreWall)
                        {
                            downAnimation.SetActive(false);
                            wallFrontAnimation.SetActive(true);
                            wallFrontAnimation.GetComponent<SkeletonAnimation>().AnimationName = "Run_Front_Wall";
                            wallFrontAnimation.GetComponent<SkeletonAnimation>().timeScale = 0.533f / lastSpeed;
                        }
                    }else if(actorVector.x == 1)
                    {
                        pigeon.transform.rotation = Quaternion.Euler(0, 0, 0);
                        animationState = ANIMATION_WALK;
                        pigeon.SetActive(true);
                        downAnimation.SetActive(false);
                        upAnimation.SetActive(false);
                        pigeon.GetComponent<SkeletonAnimation>().loop = true;
                        pigeon.GetComponent<SkeletonAnimation>().AnimationName = "run";
                        gameController.stepAudioSource.Play();
                        if(isIgnoreWall)
                        {
						    pigeon.SetActive(false);
                            // Horizontal wall-pass hides the pigeon and spawns a separate wall
                            // animation at the pigeon's position and rotation.
                            GameObject wall = Instantiate(wallHorAnimationPrefab);
                            wall.transform.position = pigeon.transform.position;
                            wall.transform.rotation = pigeon.transform.rotation;
                            wall.GetComponent<SkeletonAnimation>().AnimationName = "Front _Wall";
                            wall.GetComponent<SkeletonAnimation>().timeScale = 0.533f / lastSpeed;
                        }
                    }else if(actorVector.x == -1)
                    {
                        pigeon.transform.rotation = Quaternion.Euler(0, 180, 0);
                        animationState = ANIMATION_WALK;
                        pigeon.SetActive(true);
                        downAnimation.SetActive(false);
                        upAnimation.SetActive(false);
                        pigeon.GetComponent<SkeletonAnimation>().loop = true;
                        pigeon.GetComponent<SkeletonAnimation>().AnimationName = "run";
                        gameController.stepAudioSource.Play();
                        if(isIgnoreWall)
                        {
                            pigeon.SetActive(false);
                            GameObject wall = Instantiate(wallHorAnimationPrefab);
                            wall.transform.position = pigeon.transform.position;
                            wall.transform.rotation = pigeon.transform.rotation;
                            wall.GetComponent<SkeletonAnimation>().AnimationName = "Front _Wall";
                            wall.GetComponent<SkeletonAnimation>().timeScale = 0.533f / lastSpeed;
                        }
                    }else if(actorVector.y == 1)
                    {
                        animationState = ANIMATION_WALK;
                        pigeon.SetActive(false);
                        downAnimation.SetActive(false);
                        upAnimation.SetActive(true);
                        upAnimation.GetComponent<SkeletonAnimation>().loop = true;
                        upAnimation.GetComponent<SkeletonAnimation>().AnimationName = "Run_Front";
                        gameController.stepAudioSource.Play();
                        if(isIgnoreWall)
                        {
                            upAnimation.SetActive(false);
                            wallBackAnimation.SetActive(true);
                            wallBackAnimation.GetComponent<SkeletonAnimation>().AnimationName = "Run_Wall";
                            wallBackAnimation.GetComponent<SkeletonAnimation>().timeScale = 0.533f / lastSpeed;
                        }
                    }
                    // Every move started while wall-pass is set uses up one item.
                    if(isIgnoreWall)
                    {
                        gameController.decrementItemCount();
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Clearing the name first restarts the bubble even when the same animation is requested twice
    /// in a row.
    /// </summary>
    private void playNewBubbleAnimation(string name)
    {
        bubbleAnimation.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
        bubbleAnimation.GetComponent<SkeletonAnimation>().AnimationName = name;
    }

    /// <summary>
    /// Update reads this count to choose run_pot and the help bubble. Only colliders whose name
    /// contains Danger are counted.
    /// </summary>
    private void OnTriggerEnter2D (Collider2D coll) {
        if (coll.gameObject.name.Contains("Danger")) {
            countNearestDanger++;
        }
    }
    
    private void OnTriggerExit2D (Collider2D coll) {
        if (coll.gameObject.name.Contains("Danger")) {
            countNearestDanger--;
        }
    }
    
    #endregion - < CONTROL_METHODS > -

    #region - < GET/SET > -
    /// <summary>
    /// Lets other code see whether a turn tween is running.
    /// </summary>
    public bool GetInAnimation()
    {
        return inAnimation;
    }
    #endregion - < GET/SET > -
}
#endregion << TutorialActorController_CLASS >>
