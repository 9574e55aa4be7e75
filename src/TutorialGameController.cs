/*
 * Runs the tutorial level. On start it applies a saved or freshly randomized visual theme, reads
 * difficulty settings from DataManager, derives the maze width and the danger and actor speeds
 * from the active level, and builds the maze, while a countdown animation holds back the start
 * flag. Other tutorial components then poll it for speeds, layers, swipe input and audio sources,
 * and call back into it to pause, resume, collect items or end the run. Ending happens once: the
 * first call to gameOver or gameWin saves progress and schedules a scene change three seconds
 * later, and later end calls are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using TORVONO;
using System;
using SmartLocalization;
using Spine.Unity;

public class TutorialGameController : MonoBehaviour
{
    public GameObject actor;
    public GameObject itemPrefab;
    public SpriteRenderer waterBar;
    public SpriteRenderer tubes;
    public SpriteRenderer background;
    public List<Sprite> sprites;

    public LayerMask dangerLayer;
    public LayerMask itemLayer;
    public LayerMask finishLayer;
    public LayerMask actorLayer;

    public GameObject TextStartDelay;
    public GameObject loseText;

    public GameObject wallPrefab;

    public GameObject mainCamera;

    public GameObject countdown;

    public Text mailScoreText;
    public Text textItemCount;

    public string optScene;

    /// <summary>
    /// Derived in initGameLevel from the active level; pauseGame and pauseDanger overwrite the
    /// speeds at runtime.
    /// </summary>
    private float dangerStartDelay;
    private float dangerSpeed;
    private float actorSpeed;
    private float controlTolerance;
    private int mazeColCount;

    private int itemCount;

    private int activeLevel;

    /// <summary>
    /// Holds the danger speed saved by pauseDanger so that resumeDanger can restore it; it is zero
    /// until the first pause.
    /// </summary>
    private float tempDangerSpeed;

    private TutorialTouchController touchController;
    private TutorialMazeController mazeController;

    private bool gameStarted = false;
    private bool gameFinished = false;

    /// <summary>
    /// Per-tier tables built in initParams: the level threshold of each of the three difficulties
    /// and the maze column count used at each.
    /// </summary>
    private int[] DIFFICULTY_ROOMS;
    private int[] DIFFICULTY_MAZE_COLS;

    public AudioSource stepAudioSource;
    public AudioSource additionalAudioSource;
    public AudioSource mainThemeAudioSource;
    public List<AudioClip> otherAudioClips;
    public const int DEATH_AUDIO_CLIP = 0;
    public const int STOP_AUDIO_CLIP = 1;
    public const int PICKUP_AUDIO_CLIP = 2;
    public const int WIN_AUDIO_CLIP = 3;

    public const float GAME_START_DELAY = 1f;

    /// <summary>
    /// Measures how long the tutorial run lasts; it is stopped and reported when the run ends.
    /// </summary>
    private System.Diagnostics.Stopwatch timer;

    /// <summary>
    /// Set once resumeDanger has run; nothing here clears it.
    /// </summary>
    public bool resumedDanger;

    // Use this for initialization
    void Start()
    {
        FlurryAnalytics.Instance.LogEvent("Tutorial started");
        timer = new System.Diagnostics.Stopwatch();
        timer.Start();
        // A pending random-style flag, which gameOver and gameWin set, picks one of themes 0 to 2
        // (Random.Range excludes its upper bound). It is then consumed, so the choice persists
        // until the next run ends.
        if (DataManager.Instance.isRandomStyle == 1)
        {
            DataManager.Instance.theme = UnityEngine.Random.Range(0, 3);
            DataManager.Instance.isRandomStyle = 0;
            DataManager.Instance.SaveParams();
        }
        itemCount = DataManager.Instance.itemCount;
        textItemCount.text = itemCount.ToString();
        DataManager.Instance.SaveParams();
        // Any theme outside 0 to 2 leaves the background, water bar and tubes as they are
        // configured in the scene.
        switch(DataManager.Instance.theme)
        {
            case 0:
                background.sprite = sprites[0];
                waterBar.enabled = true;
                tubes.enabled = false;
                break;
            case 1:
                background.sprite = sprites[1];
                waterBar.enabled = false;
                tubes.enabled = false;
                break;
            case 2:
                background.sprite = sprites[2];
                waterBar.enabled = false;
                tubes.enabled = true;
                break;
        }
        touchController = GameObject.Find("TouchController").GetComponent<TutorialTouchController>();
        mazeController = GameObject.Find("MazeController").GetComponent<TutorialMazeController>();
        initParams();
        if (DataManager.Instance.isSoundOn == 1)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
        SkeletonAnimation anim = countdown.GetComponent<SkeletonAnimation>();
        anim.AnimationName = "animation";
        // The start flag is raised only after the countdown's full animation length has elapsed,
        // so isGameStarted stays false during the countdown.
        DOTween.Sequence().AppendInterval(anim.skeletonDataAsset.GetSkeletonData(true).FindAnimation("animation").duration).AppendCallback(() =>
        {
            gameStarted = true;
        });
        mainThemeAudioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void initParams()
    {
        DIFFICULTY_ROOMS = new int[3];
        DIFFICULTY_ROOMS[0] = DataManager.Instance.difficulty1rooms;
        DIFFICULTY_ROOMS[1] = DataManager.Instance.difficulty2rooms;
        DIFFICULTY_ROOMS[2] = DataManager.Instance.difficulty3rooms;
        DIFFICULTY_MAZE_COLS = new int[DIFFICULTY_ROOMS.Length];
        for (int i = 0; i < DIFFICULTY_ROOMS.Length; i++)
        {
            // Column counts grow by two per tier; for example, a minimum of 5 gives 5, 7 and 9.
            DIFFICULTY_MAZE_COLS[i] = DataManager.Instance.mazeColCountMin + i * 2;
        }

        initGameLevel();
    }

    private void initGameLevel()
    {
        activeLevel = DataManager.Instance.activeLevel;
        // A negative level is displayed as 0.
        mailScoreText.text = Mathf.Max(0, activeLevel).ToString();
        int difficulty = 0;
        // Picks the first tier whose room threshold is at least the active level, falling back to
        // the last tier. With thresholds 3, 6 and 10, level 5 stops at tier 1 and level 12 at tier
        // 2.
        while (activeLevel > DIFFICULTY_ROOMS[difficulty] && difficulty < DIFFICULTY_ROOMS.Length - 1)
        {
            difficulty++;
        }
        mazeColCount = DIFFICULTY_MAZE_COLS[difficulty];
        int maxLevel = DIFFICULTY_ROOMS[DIFFICULTY_ROOMS.Length - 1];
        // Progress as a fraction of the last threshold, capped at 1. For example, level 5 of 10
        // gives 0.5, which yields a danger speed of (1 + 2) / 3 = 1, an actor speed of 4 and a
        // start delay of 2.5. Level 0 gives 1/3, 2 and 3.5.
        float additionalParam = (float)Mathf.Min(maxLevel, activeLevel) / maxLevel;
        dangerSpeed = 1 + 4 * additionalParam;
        dangerSpeed /= 3;
        actorSpeed = 2 + 4 * additionalParam;
        // Keeps the actor at least as fast as the danger.
        if (dangerSpeed >= actorSpeed)
        {
            actorSpeed = dangerSpeed;
        }
        controlTolerance = DataManager.Instance.controlTolerance;
        dangerStartDelay = 3.5f - 2 * additionalParam;

        // Runs last, so the maze is built only after the level's column count and speeds are
        // assigned.
        mazeController.initMaze();
    }

    public float getControlTolerance()
    {
        // Tolerance is stored as a fraction of one maze step and converted here to world units
        // along x; for example, 0.25 with a step of 2 gives 0.5.
        return controlTolerance * mazeController.getMazeStep().x;
    }

    public Direction getSwipeDirection()
    {
        return touchController.getSwipeDirection();
    }

    public float getActorSpeed()
    {
        return actorSpeed;
    }

    public float getDangerSpeed()
    {
        return dangerSpeed;
    }

    public int getMazeColCount()
    {
        return mazeColCount;
    }

    public float getDangerStartDelay()
    {
        return dangerStartDelay;
    }

    public LayerMask getDangerLayer()
    {
        return dangerLayer;
    }

    public LayerMask getItemLayer()
    {
        return itemLayer;
    }

    public LayerMask getFinishLayer()
    {
        return finishLayer;
    }

    public LayerMask getActorLayer()
    {
        return actorLayer;
    }

    /// <summary>
    /// Zeroes both speeds without saving them, so unlike pauseDanger this cannot be undone by
    /// resumeDanger.
    /// </summary>
    public void pauseGame()
    {
        dangerSpeed = 0;
        actorSpeed = 0;
    }

    public void pauseDanger()
    {
        tempDangerSpeed = dangerSpeed;
        dangerSpeed = 0;
    }

    /// <summary>
    /// Must follow pauseDanger; otherwise it restores the zero held in tempDangerSpeed and the
    /// danger stays stopped.
    /// </summary>
    public void resumeDanger()
    {
        resumedDanger = true;
        dangerSpeed = tempDangerSpeed;
        tempDangerSpeed = 0;
    }

    /// <summary>
    /// The gameFinished guard lets only the first end call count. The run is logged as failed, a
    /// random style is queued for the next run, and the dead scene loads after three seconds. Items
    /// collected during this run are not written back, so pickups are lost on failure.
    /// </summary>
    public void gameOver()
    {
        if (!gameFinished)
        {
            timer.Stop();
            FlurryAnalytics.Instance.LogEventWithParameters("Tutorial ended", new Dictionary<string, string>() { { "Time spent", timer.Elapsed.ToString() }, { "Result", "Failed" } });
            DataManager.Instance.levelsPlayed++;
            DataManager.Instance.levelsPlayedThisSession++;
            DataManager.Instance.isRandomStyle = 1;
            DataManager.Instance.SaveParams();
            gameFinished = true;
            pauseGame();
            DOTween.Sequence().AppendInterval(3).AppendCallback(() =>
            {
                SceneManager.LoadScene("DeadScene");
            });
        }
    }

    public void gameWin()
    {
        if (!gameFinished)
        {
            timer.Stop();
            FlurryAnalytics.Instance.LogEventWithParameters("Tutorial ended", new Dictionary<string, string>() { { "Time spent", timer.Elapsed.ToString() }, { "Result", "Passed" } });
            DataManager.Instance.levelsPlayed++;
            DataManager.Instance.levelsPlayedThisSession++;
            DataManager.Instance.isRandomStyle = 1;
            DataManager.Instance.SaveParams();
            // Unlike gameOver, a win advances the saved level, keeps the items collected this run
            // and clears the first-start flag.
            DataManager.Instance.activeLevel++;
            DataManager.Instance.itemCount = itemCount;
            DataManager.Instance.SaveParams();
            gameFinished = true;
            pauseGame();
            DataManager.Instance.isFirstStart = 0;
            DataManager.Instance.SaveParams();
            DOTween.Sequence().AppendInterval(3).AppendCallback(() =>
            {
                SceneManager.LoadScene("WinScene");
            });
        }
    }

    public void resetScene()
    {
        // Kills all running tweens, including a pending delayed scene load or start callback,
        // before the scene reloads.
        DOTween.Clear();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void loadOptScene()
    {
        DOTween.Clear();
        SceneManager.LoadScene(optScene);
    }

    public int getItemCount()
    {
        return itemCount;
    }

    public void incrementItemCount()
    {
        // Updates the on-screen count and plays the pickup clip on the shared additional audio
        // source, replacing whatever clip it held.
        itemCount++;
        textItemCount.text = itemCount.ToString();
        additionalAudioSource.clip = otherAudioClips[PICKUP_AUDIO_CLIP];
        additionalAudioSource.Play();
    }

    public void decrementItemCount()
    {
        // Removes an item with no sound; only the label is updated.
        itemCount--;
        textItemCount.text = itemCount.ToString();
    }

    public bool getIsDoubleTapPerfomed()
    {
        return touchController.getIsDoubleTapPerfomed();
    }

    public List<AudioClip> getOtherAudioClips()
    {
        return otherAudioClips;
    }

    public AudioSource getStepAudioSource()
    {
        return stepAudioSource;
    }

    public AudioSource getAdditionalAudioSource()
    {
        return additionalAudioSource;
    }

    public AudioSource getMainThemeAudioSource()
    {
        return mainThemeAudioSource;
    }

    public bool isGameFinished()
    {
        return gameFinished;
    }

    public bool isGameStarted()
    {
        return gameStarted;
    }
}
