// The scenes of the game, built in code from placeholders: blank sprites, silent clips of a set
// length and Spine data with set animation lengths.
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Controllers get these as masks, 1 &lt;&lt; layer; for example DangerLayer 9 becomes 512. The
    /// tutorial's hint tiles take layers 13 and up, after ActorLayer.
    /// </summary>
    public const int WallLayer = 8, DangerLayer = 9, ItemLayer = 10, FinishLayer = 11, ActorLayer = 12;
    /// <summary>
    /// Length of the button-click clip on the dead and win screens.
    /// </summary>
    public const float ClickLength = 0.2f;

    public static void Register()
    {
        // MainScene holds only a camera.
        Engine.Register("MainScene", () => Camera());
        Engine.Register("TutorialScene", Tutorial);
        Engine.Register("GameScene", Game);
        Engine.Register("DeadScene", Dead);
        Engine.Register("WinScene", Win);
    }

    static void Tutorial()
    {
        GameObject camera = Camera();
        // The actor is a trigger circle on ActorLayer; its Radar and HintTrigger children move
        // with it.
        GameObject actor = new GameObject("Actor") { layer = ActorLayer };
        Trigger(actor.AddComponent<CircleCollider2D>());
        SkeletonAnimation pigeon = Spine(actor, "Pigeon", true);
        GameObject radar = Child(actor, "Radar");
        GameObject hintTrigger = Child(actor, "HintTrigger");
        // The HintTrigger's small 0.05 radius means it meets a hint tile only near that tile's
        // centre.
        Trigger(hintTrigger.AddComponent<CircleCollider2D>()).radius = 0.05f;
        // TutorialMazeController finds this object by the name Mailbox and moves and scales it
        // onto the M slot, so the name must match.
        GameObject mailbox = new GameObject("Mailbox") { layer = FinishLayer };
        mailbox.AddComponent<BoxCollider2D>();
        Child(mailbox, "Sprite").AddComponent<SpriteRenderer>();

        // TutorialMazeController and TutorialTouchController look this object up by the name
        // GameController.
        GameObject controller = new GameObject("GameController");
        TutorialGameController game = controller.AddComponent<TutorialGameController>();
        game.actor = actor;
        game.mainCamera = camera;
        game.itemPrefab = Prefab("Seed", ItemLayer);
        game.wallPrefab = Prefab("Wall", WallLayer);
        // A null parent makes these root objects.
        game.waterBar = Child(null, "WaterBar").AddComponent<SpriteRenderer>();
        game.tubes = Child(null, "Tubes").AddComponent<SpriteRenderer>();
        game.background = Child(null, "Background").AddComponent<SpriteRenderer>();
        game.sprites = Sprites();
        game.dangerLayer = 1 << DangerLayer;
        game.itemLayer = 1 << ItemLayer;
        game.finishLayer = 1 << FinishLayer;
        game.actorLayer = 1 << ActorLayer;
        game.TextStartDelay = Child(null, "TextStartDelay");
        game.loseText = Child(null, "LoseText");
        // The countdown's only animation, "animation", lasts 3 seconds.
        game.countdown = Spine(null, "Countdown", true, ("animation", 3f)).gameObject;
        game.mailScoreText = Label(null, "Level");
        game.textItemCount = Label(null, "Seeds");
        game.optScene = "MainScene";
        // The three sources get clips of 0.5, 1 and 60 seconds.
        game.stepAudioSource = Audio(controller, 0.5f);
        game.additionalAudioSource = Audio(controller, 1f);
        game.mainThemeAudioSource = Audio(controller, 60f);
        game.otherAudioClips = new List<AudioClip> { Clip(1f), Clip(0.3f), Clip(0.3f), Clip(2f) };
        ButtonFor(null, "RestartButton", game.resetScene);
        ButtonFor(null, "MenuButton", game.loadOptScene);

        TutorialMazeController maze = new GameObject("MazeController").AddComponent<TutorialMazeController>();
        maze.dangerPrefab = Danger<TutorialDangerController>();
        // The hint template sits on layer 0 with a trigger box; TutorialMazeController moves each
        // placed copy onto its own hint layer.
        GameObject hint = Prefab("hintPrefab", 0);
        hint.GetComponent<BoxCollider2D>().isTrigger = true;
        maze.hintPrefab = hint;
        new GameObject("TouchController").AddComponent<TutorialTouchController>();

        // The actor's script comes after the controllers, so their Start has built the maze first.
        TutorialActorController actorController = actor.AddComponent<TutorialActorController>();
        actorController.radarObj = radar.transform;
        actorController.radarTarget = Child(radar, "RadarTarget").transform;
        actorController.mainThemeAudioSource = game.mainThemeAudioSource;
        actorController.downAnimation = Spine(actor, "DownAnimation", false).gameObject;
        actorController.upAnimation = Spine(actor, "UpAnimation", false).gameObject;
        actorController.bubbleAnimation = Spine(actor, "Bubble", false).gameObject;
        actorController.wallFrontAnimation = Spine(actor, "WallFrontAnimation", false).gameObject;
        actorController.wallBackAnimation = Spine(actor, "WallBackAnimation", false).gameObject;
        GameObject wallBreak = Spine(null, "WallBreak", true).gameObject;
        // The broken-wall effect carries the IgnoreWall tag before it becomes a template, so every
        // copy keeps it.
        wallBreak.tag = "IgnoreWall";
        actorController.wallHorAnimationPrefab = Engine.MakePrefab(wallBreak);

        TutorialHintController hints = hintTrigger.AddComponent<TutorialHintController>();
        hints.mainHintObject = Spine(null, "Hint", false).gameObject;
        hints.doubleTapHintObject = Child(null, "DoubleTapHint");
        // The double-tap hint starts hidden, along with the three animations parented to it.
        hints.doubleTapHintObject.SetActive(false);
        hints.doubleTapAnimation = Spine(hints.doubleTapHintObject, "DoubleTapAnimation", true);
        hints.pigeonAnimation = Spine(hints.doubleTapHintObject, "PigeonAnimation", true);
        hints.seedAnimation = Spine(hints.doubleTapHintObject, "SeedAnimation", true);

        // The camera is given the actor to follow, plus the water bar and mailbox.
        CameraController follow = camera.AddComponent<CameraController>();
        follow.player = actor;
        follow.waterBar = game.waterBar.gameObject;
        follow.mailBox = mailbox;
    }

    /// <summary>
    /// GameScene has a controller and a maze but no actor, touch controller or mailbox.
    /// </summary>
    static void Game()
    {
        Camera();
        GameController game = new GameObject("GameController").AddComponent<GameController>();
        game.wallPrefab = Prefab("Wall", WallLayer);
        game.dangerLayer = 1 << DangerLayer;
        // GameController.Start finds this object by the name MazeController and calls initMaze on
        // it.
        new GameObject("MazeController").AddComponent<MazeController>().dangerPrefab = Danger<DangerController>();
    }

    static void Dead()
    {
        Camera();
        GameObject canvas = new GameObject("Canvas");
        CanvasDeadScreenScript screen = canvas.AddComponent<CanvasDeadScreenScript>();
        AdsVideoManager ads = canvas.AddComponent<AdsVideoManager>();
        screen.background = Child(null, "Background").AddComponent<SpriteRenderer>();
        screen.sprites = Sprites();
        screen.buttonsAudioSource = Audio(canvas, ClickLength);
        screen.scoreText = Label(canvas, "Score");
        screen.bestScoreText = Label(canvas, "BestScore");
        ButtonFor(canvas, "BackButton", screen.onBackButton);
        ButtonFor(canvas, "RetryButton", screen.onRetryButton);
        screen.rateButton = ButtonFor(canvas, "RateButton", screen.onRateUsButton).gameObject;
        screen.shareButton = ButtonFor(canvas, "ShareButton", screen.onShareButton).gameObject;
        ads.continueButton = ButtonFor(canvas, "ContinueButton", screen.onContinueButton);
        // The continue button starts unusable. The ads component and the dead screen share it: one
        // keeps the Button and the other its GameObject.
        ads.continueButton.interactable = false;
        screen.continueButton = ads.continueButton.gameObject;
        screen.continueText = Label(screen.continueButton, "ContinueText");
        screen.progressBar = Child(canvas, "ProgressBar");
        // The progress bar's Image is handed to the ads component, while the screen keeps the
        // bar's GameObject.
        ads.progressBar = screen.progressBar.AddComponent<Image>();
    }

    static void Win()
    {
        Camera();
        GameObject canvas = new GameObject("Canvas");
        CanvasWinScreenScript screen = canvas.AddComponent<CanvasWinScreenScript>();
        screen.scoreText = Label(canvas, "Score");
        screen.buttonsAudioSource = Audio(canvas, ClickLength);
        ButtonFor(canvas, "NextButton", screen.onWinButton);
        screen.rateUsPanel = Child(canvas, "RateUsPanel");
        ButtonFor(screen.rateUsPanel, "CloseButton", screen.onClosePopUpButton);
        ButtonFor(screen.rateUsPanel, "LaterButton", screen.onLaterPopUpButton);
        ButtonFor(screen.rateUsPanel, "RateButton", screen.onRatePopUpButton);
        // The rate-us panel and its three buttons start hidden.
        screen.rateUsPanel.SetActive(false);
        new GameObject("FyberObject").AddComponent<FyberManager>();
    }

    /// <summary>A hazard tile: wave (in its holder), asphalt, hole, idle body and the danger-layer box.</summary>
    static GameObject Danger<T>() where T : MonoBehaviour
    {
        // A hazard tile with a wave holder, an asphalt mesh, a hole, an idle animation and a
        // collider box on DangerLayer.
        GameObject danger = new GameObject("Danger");
        GameObject holder = Child(danger, "WaveHolder");
        GameObject asphalt = Child(danger, "Asphalt");
        asphalt.AddComponent<MeshRenderer>();
        GameObject box = Child(danger, "DangerCollider");
        box.layer = DangerLayer;
        box.AddComponent<BoxCollider2D>();
        // dynamic lets DangerController and TutorialDangerController be filled by the same field
        // names at run time. A type lacking one of these members throws when that line runs.
        dynamic tile = danger.AddComponent<T>();
        // Two skeleton assets, each holding a Fill_1 animation two seconds long.
        tile.animations = new List<SkeletonDataAsset> { Skeleton(("Fill_1", 2f)), Skeleton(("Fill_1", 2f)) };
        tile.waveObj = Spine(holder, "Wave", true).gameObject;
        tile.asphaltObj = asphalt;
        tile.hole = Child(danger, "Hole");
        tile.dangerWave = holder;
        tile.idle = Spine(danger, "Idle", true).gameObject;
        tile.dangerCollider = box;
        return Engine.MakePrefab(danger);
    }

    static GameObject Camera()
    {
        // The MainCamera tag lets Camera.main find this camera, which MazeController uses for its
        // slot size.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        return camera;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // With a null parent, parent?.transform is null and the child stays at the root.
        child.transform.parent = parent?.transform;
        return child;
    }

    /// <summary>A template of one slot: a box collider and a blank sprite.</summary>
    static GameObject Prefab(string name, int layer)
    {
        GameObject prefab = new GameObject(name) { layer = layer };
        prefab.AddComponent<BoxCollider2D>();
        // Each template gets a blank sprite named after the template.
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return Engine.MakePrefab(prefab);
    }

    static T Trigger<T>(T collider) where T : Collider2D
    {
        // The collider is returned so a call can chain on it, as with .radius for the hint
        // trigger.
        collider.isTrigger = true;
        return collider;
    }

    static SkeletonAnimation Spine(GameObject parent, string name, bool active, params (string, float)[] lengths)
    {
        GameObject spine = Child(parent, name);
        spine.AddComponent<MeshRenderer>();
        SkeletonAnimation animation = spine.AddComponent<SkeletonAnimation>();
        animation.skeletonDataAsset = Skeleton(lengths);
        // Active state is set after the skeleton is attached; inactive animations start hidden.
        spine.SetActive(active);
        return animation;
    }

    static SkeletonDataAsset Skeleton(params (string name, float length)[] lengths)
    {
        SkeletonDataAsset asset = new SkeletonDataAsset();
        // A repeated animation name keeps the last length given.
        foreach (var (name, length) in lengths) asset.lengths[name] = length;
        return asset;
    }

    /// <summary>
    /// Three theme sprites, shared by the tutorial controller and the dead screen.
    /// </summary>
    static List<Sprite> Sprites() => new List<Sprite> { new Sprite { name = "Theme0" }, new Sprite { name = "Theme1" }, new Sprite { name = "Theme2" } };
    static AudioClip Clip(float length) => new AudioClip { length = length };

    static AudioSource Audio(GameObject owner, float length)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        source.clip = Clip(length);
        return source;
    }

    static Text Label(GameObject parent, string name) => Child(parent, name).AddComponent<Text>();

    static Button ButtonFor(GameObject parent, string name, UnityAction click)
    {
        Button button = Child(parent, name).AddComponent<Button>();
        // The click action is the only listener added to the button.
        button.onClick.AddListener(click);
        return button;
    }
}
