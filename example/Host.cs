using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the part that Unity plays for the game: builds a screen as its scene would hold it, with
/// every inspector field set, starts it and feeds the player's input. Program and the tests both
/// load the screens through it.
/// </summary>
public class Host
{
    public PlayerManager player;
    public ImmiManager chaser;
    public AudioManager audio;
    public LevelManager levelManager;
    public ResolutionManager resolution;
    public PlayerManagerDemo playerDemo;
    public ImmiManagerDemo chaserDemo;
    public LevelSelectManager levelSelect;
    /// <summary>
    /// Triggers are kept in the order their setup steps appear, so index 1 is the second TAG@X
    /// step.
    /// </summary>
    public readonly List<GameObject> triggers = new List<GameObject>();

    /// <summary>
    /// Loads "level", "demo" or "select" with its TAG@X triggers and screen:WxH size, starts it, then
    /// runs the other steps in order.
    /// </summary>
    public Host(string screen, params string[] steps)
    {
        // Clearing the scene first drops the previous host's objects and pending coroutines and
        // resets the frame count, so Time.time starts again at 0 for every host.
        Engine.NewScene();
        var camera = Make<Camera>("Main Camera");
        // This is the default 16:9 ratio (1.778), used when no screen:WxH step is given.
        camera.aspect = 1280f / 720f;
        // Setup steps are picked out by their shape, not their position: in "play", "Check1@3",
        // Check1 is still built before the screen starts.
        var setup = steps.Where(step => step.Contains('@') || step.StartsWith("screen:")).ToList();
        foreach (string step in setup)
        {
            if (step.StartsWith("screen:"))
            {
                string[] size = step.Substring("screen:".Length).Split('x');
                // For screen:1024x768 the aspect is 1024 / 768 = 1.333. A number that does not
                // parse throws FormatException, which Program reports.
                camera.aspect = Number(size[0]) / Number(size[1]);
                continue;
            }
            string[] parts = step.Split('@');
            // For Coin@4 this makes an object named and tagged Coin at x = 4 on the ground. The
            // collider lets the characters' overlap test find it, and the renderer gives a pickup
            // something to hide.
            var trigger = New(parts[0], Number(parts[1]));
            trigger.tag = parts[0];
            trigger.AddComponent<Collider2D>();
            trigger.AddComponent<Renderer>();
            triggers.Add(trigger);
        }

        // The screen's objects are built before StartScene so that every Awake and Start already
        // sees its inspector fields filled.
        switch (screen)
        {
            case "level": LoadLevel(camera); break;
            case "demo": LoadDemo(); break;
            case "select": LoadSelect(); break;
            default: throw new ArgumentException("unknown screen: " + screen);
        }
        Engine.StartScene();

        // Only the level screen sets resolution, and an unset field converts to false.
        if (resolution)
        {
            // This prints after StartScene, so these are the values the scripts left after Start.
            Console.WriteLine($"scale: background x scale {resolution.toScale[0].localScale.x:F2}, tiling {resolution.scrollingLayers[0].material.mainTextureScale.x:F2}, element x {resolution.toReposition[0].position.x:F2}");
        }
        // The remaining steps run in their given order, duplicates included.
        foreach (string step in steps.Where(step => !setup.Contains(step)))
        {
            Step(step);
        }
    }

    private void LoadLevel(Camera camera)
    {
        MadLevel.currentLevelName = "Level 1";
        var swipe = Make<SwipeManager>("SwipeManager");
        // A drag must be longer than 100 pixels: swipe:50 does nothing, while swipe:200 counts.
        swipe.dragDistance = 100;
        // Level 1 makes the saved level score key LevelScore1.
        Make<ScoreManager>("ScoreManager").level = 1;
        // The particle stays hidden until a coin pickup moves it and activates it.
        Make<LevelGenerator>("LevelGenerator").coinParticle = New("CoinParticle", active: false);

        audio = Make<AudioManager>("AudioManager");
        // Both sources sit on one object, so GetComponent<AudioSource> would find only the music
        // player; the fields hold each source directly.
        audio.musicPlayer = audio.gameObject.AddComponent<AudioSource>();
        audio.effectPlayer = audio.gameObject.AddComponent<AudioSource>();
        audio.tabdeeli = new AudioClip { name = "Tabdeeli" };
        audio.goNawaz = new AudioClip { name = "GoNawaz" };
        audio.Background = new AudioClip { name = "Background" };
        audio.completed = new AudioClip { name = "Completed" };
        // The music player starts out holding the background clip.
        audio.musicPlayer.clip = audio.Background;
        audio.soundBtnImg = Make<Image>("SoundButton");
        audio.enableSprite = new Sprite { name = "SoundOn" };
        audio.disableSprite = new Sprite { name = "SoundOff" };

        levelManager = Make<LevelManager>("LevelManager");
        levelManager.levelFailedTxt = New("LevelFailedText");
        // These are Star1 to Star3, in that order, each an object with an Animator.
        levelManager.stars = new[] { 1, 2, 3 }.Select(star => Make<Animator>("Star" + star).gameObject).ToArray();
        levelManager.nextBtn = New("NextButton");
        levelManager.replyBtn = New("ReplayButton");

        // The chaser starts 4.5 units behind the runner, which stands at x = 0, and its reset
        // point is the same spot.
        chaser = Character<ImmiManager>("Chaser", -4.5f);
        chaser.immiDefPos = New("ChaserStart", -4.5f).transform;

        player = Runner<PlayerManager>();
        player.playerDefPosition = New("RunnerStart").transform;
        player.playUI = New("PlayUI");
        player.pauseBtn = New("PauseButton");
        player.dummyPM = Make<Animator>("Dummy").gameObject;
        // The runner and the level manager share one fail-text object, so either of them can show
        // it.
        player.txtLevelFailed = levelManager.levelFailedTxt;
        player.gameFinishUI = New("GameFinishUI");
        player._animLeft = Make<Animator>("PanelLeft");
        player._animRight = Make<Animator>("PanelRight");
        player.swipeManger = swipe;
        player.levelManager = levelManager;
        player.immiManager = chaser;

        // Each aspect ratio gets its own factor: the width it gives for a height of 1.
        resolution = camera.gameObject.AddComponent<ResolutionManager>();
        var background = Make<Renderer>("Background");
        resolution.toScale = new[] { background.transform };
        resolution.scrollingLayers = new[] { background };
        // The element at x = 2 shows the repositioning: a 4:3 screen moves it to 2 * 1.33 = 2.66,
        // and a ratio with no factor leaves it at 2.
        resolution.toReposition = new[] { New("Element", 2).transform };
        resolution.scale5x4 = 1.25f;
        resolution.scale4x3 = 1.33f;
        resolution.scale3x2 = 1.5f;
        resolution.scale16x10 = 1.6f;
        // The value 1.78 is the default camera ratio, 1280 / 720, rounded.
        resolution.scale16x9 = 1.78f;
        resolution.scale5x3 = 1.67f;
    }

    private void LoadDemo()
    {
        var swipe = Make<SwipeManager>("SwipeManager");
        swipe.dragDistance = 100;

        // The demo chaser also starts 4.5 units behind. No play step is needed: the demo runner
        // moves without one.
        chaserDemo = Character<ImmiManagerDemo>("Chaser", -4.5f);
        playerDemo = Runner<PlayerManagerDemo>();
        playerDemo.paused = false;
        playerDemo._animatorPanelScore = Make<Animator>("ScorePanel");
        playerDemo.pauseBtn = Make<Button>("PauseButton");
        // imranPos and plyMngr link the two demo characters both ways.
        playerDemo.imranPos = chaserDemo.gameObject;
        playerDemo.swipeManger = swipe;
        playerDemo.dummpPM = Make<Animator>("Dummy").gameObject;
        chaserDemo.plyMngr = playerDemo;
    }

    private void LoadSelect()
    {
        MadLevel.currentLevelName = "Level Select";
        levelSelect = Make<LevelSelectManager>("LevelSelect");
        // The music source is added after the script; Line and the checks find it with
        // GetComponent.
        levelSelect.gameObject.AddComponent<AudioSource>();
        levelSelect.StatusText = Make<Text>("StatusText");
    }

    /// <summary>
    /// One of the player's steps: play, jump, slide, swipe:DY, sound, back, escape, reward, wait:S.
    /// </summary>
    public void Step(string step)
    {
        // swipe:200 splits into swipe and 200, while a plain step has one part.
        string[] parts = step.Split(':');
        // The guards pick the target by which field is set. A step the loaded screen lacks, such
        // as play on the demo, falls to default and throws.
        switch (parts[0])
        {
            case "play" when player: player.Reset(); break;
            case "jump" when player: player.SwipeUp(); break;
            case "jump" when playerDemo: playerDemo.SwipeUp(); break;
            case "slide" when player: player.SwipeDown(); break;
            case "slide" when playerDemo: playerDemo.SwipeDown(); break;
            // parts.Length == 2 requires a value, so swipe with no DY throws as an unknown step.
            case "swipe" when parts.Length == 2:
                // The button goes down mid-screen on one frame and comes up DY pixels higher on the next.
                Input.mousePosition = new Vector3(640, 360, 0);
                Input.mouseDown = true;
                // The position stays set after each frame because Input.Clear resets only the
                // press flags. The two frames also advance time by 2/60 s.
                Engine.Frame();
                Input.mousePosition = new Vector3(640, 360 + Number(parts[1]), 0);
                Input.mouseUp = true;
                Engine.Frame();
                break;
            case "sound" when audio: audio.ToggleBtnSound(); break;
            case "back" when levelSelect: levelSelect.BackToStart(); break;
            // The Escape press lasts one frame, because the frame clears it after Update.
            case "escape":
                Input.keyDown = KeyCode.Escape;
                Engine.Frame();
                break;
            case "reward" when levelSelect: levelSelect.PlayRewardVideo(); break;
            case "wait" when parts.Length == 2:
                // Seconds become whole frames: wait:0.5 runs 30 frames, wait:0.1 runs 6, and
                // wait:0.01 rounds 0.6 up to 1.
                for (int frame = 0; frame < Math.Round(Number(parts[1]) * 60); frame++)
                {
                    Engine.Frame();
                }
                Console.WriteLine(Line());
                break;
            default: throw new ArgumentException("unknown step: " + step);
        }
    }

    /// <summary>
    /// What a player would see now.
    /// </summary>
    public string Line()
    {
        string time = $"t={Time.time:F2}";
        // The level screen is recognised by player and the demo by playerDemo; anything else is
        // taken to be the select screen.
        if (player)
        {
            // Instance is set in ScoreManager.Start, so this line needs the scene to have started.
            var score = ScoreManager.Instance;
            return $"{time} runner x={player.transform.position.x:F2} y={player.transform.position.y:F2} {State(player)}"
                + $" | chaser x={chaser.transform.position.x:F2} {State(chaser)}"
                + $" | coins={score.coins} score={score.levelScore} total={score.grandTotalScore}"
                + $" | paused={PlayerManager.paused} died={PlayerManager.died} completed={PlayerManager.completed}"
                + $" | panel={player.gameFinishUI.activeSelf} failText={levelManager.levelFailedTxt.activeSelf}"
                + $" stars={levelManager.stars.Count(star => star.activeSelf)} next={levelManager.nextBtn.activeSelf}"
                + $" | music={audio.musicPlayer.clip?.name} playing={audio.musicPlayer.isPlaying}"
                + $" | effect={audio.effectPlayer.clip?.name} playing={audio.effectPlayer.isPlaying}"
                + $" | sound button={audio.soundBtnImg.sprite.name}";
        }
        if (playerDemo)
        {
            return $"{time} runner x={playerDemo.transform.position.x:F2} y={playerDemo.transform.position.y:F2} {State(playerDemo)}"
                + $" | chaser x={chaserDemo.transform.position.x:F2} {State(chaserDemo)}"
                + $" | completed={playerDemo.completed} pause button enabled={playerDemo.pauseBtn.enabled}";
        }
        return $"{time} music playing={levelSelect.GetComponent<AudioSource>().isPlaying}"
            + $" | status text shown={levelSelect.StatusText.enabled} | level={MadLevel.currentLevelName}";
    }

    /// <summary>
    /// This returns the name of the character's current animator state, or an empty string if no
    /// state has been played.
    /// </summary>
    public static string State(Component character) => character.GetComponent<Animator>().currentStateName;

    /// <summary>
    /// The invariant culture makes 0.5 parse the same way in any locale.
    /// </summary>
    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Every built object starts on the ground at y = 0, with only its x set.
    /// </summary>
    private static GameObject New(string name, float x = 0, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, 0, 0);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// T is added next to the Transform that the GameObject constructor gives every object.
    /// </summary>
    private static T Make<T>(string name, float x = 0) where T : Component, new() => New(name, x).AddComponent<T>();

    // A character's script with its Animator and CharacterController2D.
    private static T Character<T>(string name, float x) where T : MonoBehaviour, new()
    {
        var character = Make<T>(name, x);
        character.gameObject.AddComponent<Animator>();
        character.gameObject.AddComponent<CharacterController2D>();
        return character;
    }

    // The runner, at x = 0, is also seen and hit: the chaser catches what is tagged "Player".
    private static T Runner<T>() where T : MonoBehaviour, new()
    {
        var runner = Character<T>("Runner", 0);
        runner.gameObject.tag = "Player";
        runner.gameObject.AddComponent<Renderer>();
        runner.gameObject.AddComponent<Collider2D>();
        return runner;
    }
}
