/*
 * Spreads a danger through the maze one cell at a time. Each danger sizes and skins itself for the
 * current theme in Start. After a delay, initDanger either spreads at once, or plays a wave,
 * enables the collider halfway through, and spreads when the wave ends. Spreading clones this
 * object into each neighbouring cell, two maze steps away, that holds no danger and has no wall in
 * between. Each clone gets initDanger with the danger speed and a facing angle, so the danger
 * floods outward until it is blocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

#region << TutorialDangerController_CLASS >>
public class TutorialDangerController : MonoBehaviour 
{

    #region - < MAIN_FIELDS > -
    
    /// <summary>
    /// Skeleton data per theme: index 0 for theme 0 and index 1 for theme 1.
    /// </summary>
    public List<SkeletonDataAsset> animations;
    /// <summary>
    /// True for a danger placed in the scene and false for clones made by tryToCopy. Clones show
    /// the wave and asphalt renderers from the start.
    /// </summary>
    public bool isInitialDanger = true;
    public GameObject actpor;
    
    public GameObject waveObj;
    public GameObject asphaltObj;
    public GameObject hole;
    
    public GameObject dangerWave;

    public GameObject idle;
    
    public GameObject dangerCollider;
    
    private TutorialGameController gameController;
    private TutorialMazeController mazeController;

    /// <summary>
    /// Makes initDanger act only once per instance.
    /// </summary>
    private bool wasInited = false;
    private bool canBeKilled;
            
    private Vector2 sceneFrame;
    #endregion - < MAIN_FIELDS > -


    #region - < INIT > -

    void Start()
    {
        idle.GetComponent<MeshRenderer>().enabled = false;
        if (isInitialDanger)
        {
            waveObj.GetComponent<MeshRenderer>().enabled = false;
            asphaltObj.GetComponent<MeshRenderer>().enabled = false;
        }
        else
        {
            waveObj.GetComponent<MeshRenderer>().enabled = true;
            asphaltObj.GetComponent<MeshRenderer>().enabled = true;
        }
        // Theme 2 uses asphalt and a hole instead of the wave and idle animations, so those
        // objects are turned off and never given skeleton data. The idle width is read first: an
        // inactive renderer has empty bounds.
        float idleWidth = idle.GetComponent<MeshRenderer>().bounds.size.x;
        switch (DataManager.Instance.theme)
        {
            case 0:
                asphaltObj.SetActive(false);
                hole.SetActive(false);
                waveObj.GetComponent<SkeletonAnimation>().skeletonDataAsset = animations[0];
                idle.GetComponent<SkeletonAnimation>().skeletonDataAsset = animations[0];
                break;
            case 1:
                asphaltObj.SetActive(false);
                hole.SetActive(false);
                waveObj.GetComponent<SkeletonAnimation>().skeletonDataAsset = animations[1];
                idle.GetComponent<SkeletonAnimation>().skeletonDataAsset = animations[1];
                break;
            case 2:
                waveObj.SetActive(false);
                idle.SetActive(false);
                break;
        }

        // Full view width and height in world units, since the orthographic size is half the
        // height. For example, size 5 at 1920×1080 gives about 17.8 × 10.
        sceneFrame = new Vector2(Camera.main.orthographicSize * Screen.width / Screen.height, Camera.main.orthographicSize) * 2;
        gameController = GameObject.Find("GameController").GetComponent<TutorialGameController>();
        mazeController = GameObject.Find("MazeController").GetComponent<TutorialMazeController>();
        
        float dangerSize = mazeController.getMazeStep().x * 2f;
        // Scaled so the idle mesh spans two maze steps, one full cell, with 0.02 added to close
        // gaps between neighbouring cells. A theme 2 copy is cloned with the idle object already off
        // and keeps the scale it was cloned with.
        if (idleWidth > 0)
        {
            // For example, mazeStep.x 0.5, an idle width of 2 and a scale of 1 give 1 / 2 × 1 +
            // 0.02 = 0.52.
            transform.localScale = Vector2.one * dangerSize / idleWidth * transform.localScale.x + new Vector2(0.02f, 0.02f);
        }
        // The upper bound is exclusive, so idleNum is 0 to 3.
        int idleNum = UnityEngine.Random.Range(0, 4);
        if(DataManager.Instance.theme == 0)
        {
            switch (idleNum)
            {
                case 0:
                    idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_1";
                    break;
                case 1:
                    idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_2";
                    break;
                case 2:
                    idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_3";
                    break;
                case 3:
                    idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_4";
                    break;
            }
        }
        else if(DataManager.Instance.theme == 1)
        {
            // Theme 1 uses idle_1 for one roll in four and idle_4 otherwise.
            if(idleNum == 0)
            {
                idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_1";
            }else
            {
                idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_4";
            }
        }
        // The scene's danger starts after (1 + start delay) × 3 seconds, for example 9 s when the
        // delay is 2. Speed 0 makes it spread at once without a wave. Clones schedule this call
        // too, but by then they have run initDanger, so the guard ignores it.
        DOTween.Sequence().AppendInterval((1 + gameController.getDangerStartDelay()) * 3)
        .AppendCallback(() => {
            
            initDanger(0, 180);
        });
    }

    #endregion - < INIT > -

    private void Update()
    {
        // Once the game ends, the wave animation is cleared every frame while the wave still
        // exists; Unity's null check treats a destroyed object as null.
        if(gameController.isGameFinished() && waveObj != null)
        {
            waveObj.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
        }
    }

    public void initDanger(float speed, float angle)
    {
        if (!wasInited) 
        {
            wasInited = true;
            // The wave lasts 2 / speed, for example 4 s at speed 0.5. The collider turns on at 2
            // s, the danger spreads at 4 s if the game is still running, and canBeKilled is set 3
            // s after that.
            float timeSpeedToMove = speed == 0 ? 0 : 1 / speed * 2;
            if (timeSpeedToMove == 0)
            {
                copycat();
            }
            else
            {
                dangerWave.transform.rotation = Quaternion.Euler(0, 0, angle);
                if (DataManager.Instance.theme != 2) {
                    waveObj.GetComponent<SkeletonAnimation>().AnimationName = "Fill_1";
                }
                
                // For example, speed 0.5 gives a timeScale of 0.25.
                waveObj.GetComponent<SkeletonAnimation>().timeScale = speed / 2;
                idle.GetComponent<MeshRenderer>().enabled = false;
                // The collider is off for the first half of the wave, so the cell only becomes
                // deadly halfway through.
                dangerCollider.GetComponent<BoxCollider2D>().enabled = false;
                DOTween.Sequence().AppendInterval(timeSpeedToMove / 2).AppendCallback(() => {
                    dangerCollider.GetComponent<BoxCollider2D>().enabled = true;
                }).AppendInterval(timeSpeedToMove / 2).AppendCallback(() => {
                    if (!gameController.isGameFinished()){
                        copycat();
                        Destroy(waveObj);
                        if (DataManager.Instance.theme != 2) {
                            idle.GetComponent<MeshRenderer>().enabled = true;
                        }
                        
                        waveObj.GetComponent<MeshRenderer>().enabled = false;
                    }
                }).AppendInterval(3).AppendCallback(() => {
                    canBeKilled = true;
                });
            }
        }
    }

    private void copycat() 
    {
        // With a danger speed of zero, no copies are made and the danger stays in its own cell.
        if (gameController.getDangerSpeed() != 0) 
        {
            tryToCopy(Vector2.up);
            tryToCopy(Vector2.down);
            tryToCopy(Vector2.left);
            tryToCopy(Vector2.right);
        }
        Destroy(waveObj);
    }

    private void tryToCopy(Vector2 copyDirection) 
    {
        // origin is the neighbouring cell two maze steps away, and wallCheck is the slot one step
        // away between the two cells.
        Vector3 mazeStep = mazeController.getMazeStep();
        Vector2 origin = transform.position;
        origin.x += mazeStep.x * 2f * copyDirection.x;
        origin.y += mazeStep.y * 2f * copyDirection.y;
        Vector2 wallCheck = transform.position;
        wallCheck.x += mazeStep.x * copyDirection.x;
        wallCheck.y += mazeStep.y * copyDirection.y;
        // Copies only into a neighbour with no danger yet and no wall in between, so the spread
        // stops at walls and at cells already holding danger.
        if (!Physics2D.Raycast(origin, Vector2.zero, Mathf.Infinity, gameController.getDangerLayer()) && !Physics2D.Raycast(wallCheck, Vector2.zero, Mathf.Infinity, mazeController.getWallLayer())) 
        {

            float angle;
            // The angle turns the clone's wave: left 270°, right 90°, up 180°, down 0°.
            if (copyDirection == Vector2.left) {
                angle = 270;
            } else if (copyDirection == Vector2.right) {
                angle = 90;
            } else if (copyDirection == Vector2.up) {
                angle = 180;
            } else {
                angle = 0;
            }
            

            // The clone shares this danger's parent. initDanger is called on it right away, before
            // its own Start runs.
            GameObject copiedObject = GameObject.Instantiate(gameObject, origin, Quaternion.identity, transform.parent);
            TutorialDangerController controller = copiedObject.GetComponent<TutorialDangerController>();
            controller.isInitialDanger = false;
            controller.initDanger(gameController.getDangerSpeed(), angle);
        }
    }
}
#endregion << TutorialDangerController_CLASS >>
