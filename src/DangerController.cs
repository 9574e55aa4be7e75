using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

/// <summary>
/// One hazard tile. After its start delay it copies itself into free neighbouring cells two maze
/// steps away, so the hazard floods the maze.
/// </summary>
public class DangerController : MonoBehaviour
{
    public bool isInitialDanger = true;
    public List<SkeletonDataAsset> animations;
    public GameObject actpor;
    public GameObject waveObj;
    public GameObject asphaltObj;
    public GameObject hole;
    public GameObject dangerWave;
    public GameObject idle;
    public GameObject dangerCollider;

    GameController gameController;
    MazeController mazeController;
    bool wasInited;
    bool canBeKilled;
    Vector2 sceneFrame;

    // Use this for initialization
    void Start()
    {
        idle.GetComponent<MeshRenderer>().enabled = false;//Hide idle
        if (isInitialDanger)//If its are initial danger node
        {
            waveObj.GetComponent<MeshRenderer>().enabled = false;//Hide wave
            asphaltObj.GetComponent<MeshRenderer>().enabled = false;//Hide asphalt
        }
        else
        {
            waveObj.GetComponent<MeshRenderer>().enabled = true;//Display wave
            asphaltObj.GetComponent<MeshRenderer>().enabled = true;//Display asphalt
        }
        // Read before theme 2 turns the idle object off: an inactive renderer has empty bounds.
        float idleWidth = idle.GetComponent<MeshRenderer>().bounds.size.x;
        switch (DataManager.Instance.theme) //Change anomation by theme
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
        // Visible world size, twice the orthographic half-height times aspect; e.g. size 5 at 16:9
        // gives about 17.8 by 10.
        sceneFrame = new Vector2(Camera.main.orthographicSize * Screen.width / Screen.height, Camera.main.orthographicSize) * 2f;//Set camera
        gameController = GameObject.Find("GameController").GetComponent<GameController>();
        mazeController = GameObject.Find("MazeController").GetComponent<MazeController>();
        // The hazard covers two maze steps, with walls and cells alternating in the grid.
        float dangerSize = 2f * mazeController.getMazeStep().x;//Danger size 3x3
        // Scales the idle mesh so its width matches dangerSize; the extra 0.02 closes seams
        // between neighbouring tiles. A theme 2 copy is cloned with the idle object already off and
        // keeps the scale it was cloned with.
        if (idleWidth > 0)
        {
            transform.localScale = Vector2.one * dangerSize / idleWidth * transform.localScale.x + new Vector2(0.02f, 0.02f);//Scale
        }
        // The upper bound is exclusive, so this yields 0 to 3.
        int animationNumber = Random.Range(0, 4);
        if (DataManager.Instance.theme == 0)//Change animation by theme (rand)
        {
            switch (animationNumber)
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
        else if (DataManager.Instance.theme == 1)
        {
            switch (animationNumber)
            {
                case 0:
                    idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_1";
                    break;
                default:
                    idle.GetComponent<SkeletonAnimation>().AnimationName = "idle_4";
                    break;
            }
        }
        else if (DataManager.Instance.theme == 2)
        {

        }
        // Every hazard waits at least 1 second plus the controller's delay; a speed of 0 here
        // means the tile only copies itself and does not animate.
        DOTween.Sequence().AppendInterval(1 + gameController.getDangerStartDelay()).AppendCallback(() =>
        {
            initDanger(0, 180);
        });
    }

    // Update is called once per frame
    void Update()
    {
        //Delete idle if game is finished
        if (gameController.isGameFinished() && waveObj != null)
        {
            waveObj.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
        }
    }

    /// <summary>
    /// The wasInited guard makes this run only once per tile, whether it comes from the Start timer
    /// or from the neighbour that created the tile.
    /// </summary>
    public void initDanger(float speed, float angle)
    {
        if (!wasInited)
        {
            wasInited = true;
            // A wave takes 2 / speed seconds; e.g. speed 4 gives 0.5 s, and the collider turns on
            // halfway through.
            float time = speed == 0 ? 0 : 1 / speed * 2;//From start to all (Danger particle)
            if (time == 0)//SPeed = 0 -> Stay danger + copies 
            {
                copycat();
            }
            else
            {
                dangerWave.transform.rotation = Quaternion.Euler(0, 0, angle);
                if (DataManager.Instance.theme != 2) //If not compass
                {
                    waveObj.GetComponent<SkeletonAnimation>().AnimationName = "Fill_1";
                }
                // Half the speed makes the fill animation last as long as the 2 / speed wave.
                waveObj.GetComponent<SkeletonAnimation>().timeScale = speed / 2; //animation = danger x2
                idle.GetComponent<MeshRenderer>().enabled = false;
                dangerCollider.GetComponent<BoxCollider2D>().enabled = false; //Disable danger collider
                DOTween.Sequence().AppendInterval(time / 2).AppendCallback(() =>
                {
                    dangerCollider.GetComponent<BoxCollider2D>().enabled = true;//Enable danger collider
                }).AppendInterval(time / 2).AppendCallback(() =>
                {
                    if (!gameController.isGameFinished())//If game is not finished
                    {
                        copycat();//Copy danger on free field
                        // Destroy takes effect at the end of the frame, so waveObj can still be
                        // used on the next lines.
                        Destroy(waveObj);
                        if (DataManager.Instance.theme != 2)//If not compass
                        {
                            idle.GetComponent<MeshRenderer>().enabled = true;//Display idle
                        }
                        waveObj.GetComponent<MeshRenderer>().enabled = false;//Hide particle
                    }
                }).AppendInterval(3).AppendCallback(() =>
                {
                    canBeKilled = true;
                });
            }
        }
    }

    void copycat()
    {
        // When the controller's speed is 0 nothing spreads; the wave object is still removed.
        if (gameController.getDangerSpeed() != 0) //Check all directions
        {
            tryToCopy(Vector2.up);
            tryToCopy(Vector2.down);
            tryToCopy(Vector2.left);
            tryToCopy(Vector2.right);
        }
        Destroy(waveObj);//Delete danger
    }

    void tryToCopy(Vector2 copyDirection) //Create danger node
    {
        Vector3 mazestep = mazeController.getMazeStep();
        Vector2 origin = transform.position;
        // The target cell is two steps away and the wall is checked on the step in between.
        origin.x += mazestep.x * 2 * copyDirection.x;
        origin.y += mazestep.y * 2 * copyDirection.y;
        Vector2 wallCheck = transform.position;
        wallCheck.x += mazestep.x * copyDirection.x;
        wallCheck.y += mazestep.y * copyDirection.y;
        //Check free nodes
        if (!Physics2D.Raycast(origin, Vector2.zero, Mathf.Infinity, gameController.getDangerLayer()))
        {
            if (!Physics2D.Raycast(wallCheck, Vector2.zero, Mathf.Infinity, mazeController.getWallLayer()))
            {
                float angle;
                // The angle turns the new wave so it flows away from the tile that created it.
                if (copyDirection == Vector2.left)
                {
                    angle = 270;
                }
                else if (copyDirection == Vector2.right)
                {
                    angle = 90;
                }
                else if (copyDirection == Vector2.up)
                {
                    angle = 180;
                }
                else
                {
                    angle = 0;
                }
                //Create danger node
                GameObject danger = Instantiate(this.gameObject, origin, Quaternion.identity, transform.parent);
                DangerController dangerController = danger.GetComponent<DangerController>();
                dangerController.isInitialDanger = false;
                // Calling initDanger here sets wasInited before the clone's own Start runs, so
                // that later call does nothing.
                dangerController.initDanger(gameController.getDangerSpeed(), angle);
            }
        }
    }
}
