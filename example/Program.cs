// The start: does the host's part that Unity and the scene files would do, and no more. It
// registers the four scenes (menu, fade, two levels) built from the game's own classes with the
// values a designer would set in the inspector, runs the frame loop on the keys, and prints a text
// view (the stand-in for the renderer). See README.md for the keys and each level's cypher keys.
using System;
using System.Collections.Generic;
using System.Linq;
using ELLATRA.SceneController;
using ELLATRA.Utils;
using PowerTools;
using PowerTools.Anim;
using Taltatia.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Main and the two loops reach the game only through Engine, Input and Time. Keys go in with
/// Input.Press and Input.Release, Engine.Frame advances the game by FrameTime, and PrintView reads
/// the scene objects back after frames.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame is 1/30 s of game time, so the 15 frames that RunPiped runs for each character
    /// make 0.5 s.
    /// </summary>
    const float FrameTime = 1f / 30f;

    /// <summary>
    /// Each four-letter command word is two letters of Verbs followed by two of Complements. GORT,
    /// TAKE, OPEN and the sign's READ all split this way.
    /// </summary>
    static readonly string[] Verbs = { "G", "O", "T", "A", "D", "R", "P", "E" };
    static readonly string[] Complements = { "R", "T", "L", "F", "U", "P", "D", "N", "K", "E", "O", "A" };
    /// <summary>
    /// Row level gives the symbol for Verbs[i] at index i (row 0 for Level1, row 1 for Level2), so
    /// each row needs eight entries, as many as Verbs.
    /// </summary>
    static readonly string[][] VerbSymbols = { new[] { "@", "#", "$", "%", "&", "*", "+", "=" }, new[] { "a", "b", "c", "d", "e", "f", "g", "h" } };
    /// <summary>
    /// Same per-level layout for Complements: each row needs twelve symbols, one per complement
    /// letter.
    /// </summary>
    static readonly string[][] ComplementSymbols =
    {
        new[] { "<", ">", "^", "~", "!", "?", "{", "}", "[", "]", "(", ")" },
        new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "x", "y" },
    };

    public static void Main()
    {
        // Scenes must be registered before LoadFirstScene asks for Menu by name.
        RegisterScenes();
        Engine.LoadFirstScene("Menu");
        // One frame runs before either loop, so the first printed view is taken after the menu's
        // first frame.
        Engine.Frame(FrameTime);
        // Redirected input is replayed character by character in game time; an interactive
        // terminal runs against the wall clock instead.
        if (Console.IsInputRedirected) RunPiped();
        else RunInTerminal();
    }

    /// <summary>The build's scenes, as Unity's scene files would make them.</summary>
    public static void RegisterScenes()
    {
        // The Menu builder below captures these SceneData objects, so every build of Menu gets the
        // same instances.
        var mainScene = SceneAsset("Menu", LoadSceneMode.Single);
        var fadeScene = SceneAsset("Fade", LoadSceneMode.Additive);
        // List order is level order: index 0 is Level1, index 1 is Level2.
        var levels = new List<SceneData> { SceneAsset("Level1", LoadSceneMode.Single), SceneAsset("Level2", LoadSceneMode.Single) };

        Engine.RegisterScene("Menu", () => BuildMenu(mainScene, fadeScene, levels));
        Engine.RegisterScene("Fade", BuildFade);
        // For Level1 the key is at x 4, its sign at 4.6, the door at 9 and the end at 12. The
        // first argument picks the symbol row.
        Engine.RegisterScene("Level1", () => BuildLevel(0, keyX: 4, doorX: 9, endX: 12));
        Engine.RegisterScene("Level2", () => BuildLevel(1, keyX: 3, doorX: 7, endX: 10));
    }

    // The loop ----------------------------------------------------------------------------------

    /// <summary>Each character is one key press followed by half a second of game time.</summary>
    static void RunPiped()
    {
        // PrintView prints only when the view differs from last. Passing null makes the first call
        // always print.
        string last = PrintView(null);
        int c;
        // QuitRequested is tested before reading, so no input is consumed once quit is requested.
        // Read gives -1 at the end of the input.
        while (!Engine.QuitRequested && (c = Console.In.Read()) != -1)
        {
            KeyCode key = KeyFromChar((char)c);
            // A character that maps to no key still advances half a second, so it acts as a wait.
            if (key != KeyCode.None) Input.Press(key);
            // The key is released after the first of the 15 frames, so it is down for exactly one
            // frame. The loop also stops early if a frame requests quit.
            for (int i = 0; i < 15 && !Engine.QuitRequested; i++)
            {
                Engine.Frame(FrameTime);
                if (i == 0 && key != KeyCode.None) Input.Release(key);
            }
            last = PrintView(last);
        }
    }

    static KeyCode KeyFromChar(char c)
    {
        if (c == '\x1b')
        {
            // An arrow key comes as ESC [ A..D; a lone ESC is Escape.
            if (Console.In.Peek() != '[') return KeyCode.Escape;
            // This drops the '[' that Peek saw, and the letter after it picks the arrow: \x1b[C
            // gives RightArrow. Any other letter gives no key, and all three characters are
            // consumed.
            Console.In.Read();
            switch (Console.In.Read())
            {
                case 'A': return KeyCode.UpArrow;
                case 'B': return KeyCode.DownArrow;
                case 'C': return KeyCode.RightArrow;
                case 'D': return KeyCode.LeftArrow;
                default: return KeyCode.None;
            }
        }
        // Lower-casing makes W and w the same key. A carriage return maps to no key, so a CR LF
        // line end still gives a single Return.
        switch (char.ToLowerInvariant(c))
        {
            case 'w': return KeyCode.W;
            case 'a': return KeyCode.A;
            case 's': return KeyCode.S;
            case 'd': return KeyCode.D;
            case ' ': return KeyCode.Space;
            case '\n': return KeyCode.Return;
            default: return KeyCode.None;
        }
    }

    /// <summary>
    /// At most one key is read per frame; further buffered keys wait for later frames.
    /// </summary>
    static void RunInTerminal()
    {
        string last = PrintView(null);
        var clock = System.Diagnostics.Stopwatch.StartNew();
        KeyCode held = KeyCode.None;
        while (!Engine.QuitRequested)
        {
            // The key pressed in the previous frame is released before the next one is read, so
            // every press lasts one frame, as in RunPiped.
            if (held != KeyCode.None) { Input.Release(held); held = KeyCode.None; }
            if (Console.KeyAvailable)
            {
                held = KeyFromConsole(Console.ReadKey(true).Key);
                if (held != KeyCode.None) Input.Press(held);
            }
            Engine.Frame(FrameTime);
            // The view is checked every 8th frame, 3.75 times a second at 30 frames a second, and
            // is still printed only on change.
            if (Time.frameCount % 8 == 0) last = PrintView(last);
            // Paces game time to the wall clock. After about 30 frames Time.time is near 1 s, so
            // with 400 ms elapsed the loop sleeps 600 ms. If the game is behind, wait is not
            // positive and frames run back to back until it catches up.
            int wait = (int)(Time.time * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0) System.Threading.Thread.Sleep(wait);
        }
    }

    static KeyCode KeyFromConsole(ConsoleKey key)
    {
        switch (key)
        {
            case ConsoleKey.UpArrow: return KeyCode.UpArrow;
            case ConsoleKey.DownArrow: return KeyCode.DownArrow;
            case ConsoleKey.LeftArrow: return KeyCode.LeftArrow;
            case ConsoleKey.RightArrow: return KeyCode.RightArrow;
            case ConsoleKey.W: return KeyCode.W;
            case ConsoleKey.A: return KeyCode.A;
            case ConsoleKey.S: return KeyCode.S;
            case ConsoleKey.D: return KeyCode.D;
            case ConsoleKey.Enter: return KeyCode.Return;
            case ConsoleKey.Spacebar: return KeyCode.Space;
            case ConsoleKey.Escape: return KeyCode.Escape;
            default: return KeyCode.None;
        }
    }

    // The text view (the stand-in for the renderer) ---------------------------------------------

    static string PrintView(string last)
    {
        var lines = new List<string> { "scenes: " + string.Join(", ", SceneManager.GetAllScenes().Select(s => s.name)) };
        var gameManager = Object.FindObjectOfType<GameManager>();
        // Engine.Get reads the GameManager's m_gameState field by name. The state is shown only
        // while a GameManager exists.
        if (gameManager != null) lines[0] += "   state: " + Engine.Get<GameState>(gameManager, "m_gameState");

        var input = Object.FindObjectOfType<InputController>();
        // Levels have an InputController, so they show the cypher. The menu line is used only when
        // there is none and the EventSystem has a selection.
        if (input != null)
        {
            // Each symbol comes from the text child of a rotor button. The rotor at
            // indexHorizontal is bracketed, and the others are padded with spaces to the same
            // width.
            var symbols = input.cypherButton.Select((b, i) =>
            {
                string s = b.GetComponentInChildren<TextMeshProUGUI>().text;
                return i == input.indexHorizontal ? "[" + s + "]" : " " + s + " ";
            });
            lines.Add("cypher: " + string.Join("", symbols));
        }
        else if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
        {
            // Button GameObject names are printed here; MenuButton gives each label the same text.
            lines.Add("menu: " + string.Join("  ", Object.FindObjectsOfType<Button>().Select(b => b.gameObject == EventSystem.current.currentSelectedGameObject ? "[" + b.name + "]" : b.name)));
        }

        var character = Object.FindObjectOfType<CharacterController>();
        // Facing follows the sign of localScale.x: positive is right, zero or negative is left.
        if (character != null)
        {
            var item = Engine.Get<GameObject>(character, "item");
            var balloon = Engine.Get<GameObject>(character, "baloon");
            // Invariant culture keeps a dot as the decimal mark, so a position prints as (4.0,
            // 0.0) in any locale.
            lines.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "character: ({0:F1}, {1:F1}) facing {2}, holding {3}",
                character.transform.position.x, character.transform.position.y,
                character.transform.localScale.x > 0 ? "right" : "left", item == null ? "nothing" : item.name));
            if (balloon.activeSelf) lines.Add("balloon: \"" + Engine.Get<TMP_Text>(character, "speach").text + "\"");
        }

        string view = string.Join(Environment.NewLine, lines);
        // Every view is returned, printed or not, so the next call compares against the latest
        // one.
        if (view != last) Console.WriteLine("----" + Environment.NewLine + view);
        return view;
    }

    // The scenes (what Unity's scene files hold) -------------------------------------------------

    /// <summary>Field values of a serialized class, by name (used by the tests too).</summary>
    public static Dictionary<string, object> Fields(params object[] nameValues)
    {
        var fields = new Dictionary<string, object>();
        // Takes alternating names and values, so the count must be even or the last read runs past
        // the array. A name given twice keeps its last value.
        for (int i = 0; i < nameValues.Length; i += 2) fields[(string)nameValues[i]] = nameValues[i + 1];
        return fields;
    }

    /// <summary>Adds a component and sets its serialized fields, as the inspector would.</summary>
    public static T Add<T>(GameObject go, params object[] nameValues) where T : Component, new()
    {
        var component = go.AddComponent<T>();
        foreach (var field in Fields(nameValues)) Engine.Set(component, field.Key, field.Value);
        return component;
    }

    static GameObject Obj(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        // The parent is set before the position, so x and y are local to the parent: Hand at (0.5,
        // 0.2) sits that far from Character.
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static SceneData SceneAsset(string name, LoadSceneMode mode)
    {
        var data = ScriptableObject.CreateInstance<SceneData>();
        Engine.Set(data, "m_sceneName", name);
        Engine.Set(data, "m_loadMode", mode);
        return data;
    }

    static Button MenuButton(string name, float y, MenuManager menu, UnityAction onClick)
    {
        var go = Obj(name, 0, y);
        var button = Add<Button>(go);
        button.onClick.AddListener(onClick);
        // Selecting the button, not clicking it, calls the MenuManager's ButtonSelect through the
        // EventTrigger.
        Add<EventTrigger>(go).onSelect.AddListener(menu.ButtonSelect);
        Add<TextMeshProUGUI>(Obj("Label", 0, 0, go.transform), "text", name);
        return button;
    }

    static void BuildMenu(SceneData mainScene, SceneData fadeScene, List<SceneData> levels)
    {
        var managers = Obj("Managers", 0, 0);
        Add<SceneController>(managers, "m_mainScene", mainScene, "m_fadeScene", fadeScene,
            "m_sceneLevel", new GameLevel { gameLevels = levels }, "dontDestroyOnLoad", true);
        Add<GameManager>(managers, "m_gameState", GameState.MainMenu, "dontDestroyOnLoad", true);
        Add<Exit>(managers);

        var menu = Add<MenuManager>(Obj("MenuManager", 0, 0), "m_interactionSFX", "event:/UI/Interaction", "m_buttonSelectSFX", "event:/UI/Select");
        var start = MenuButton("Start", 1, menu, menu.StartGame);
        MenuButton("Exit", -1, menu, menu.ExitGame);
        // Start is the first selection. PrintView shows the menu line only once something is
        // selected.
        Add<EventSystem>(Obj("EventSystem", 0, 0), "firstSelectedGameObject", start.gameObject);
    }

    /// <summary>A screen that fades out, played by a tween sequence controller at its start.</summary>
    static void BuildFade()
    {
        var fadeOut = ScriptableObject.CreateInstance<DoTweenSequence>();
        Engine.Set(fadeOut, "sequenceName", "FadeOut");
        // Each Fields call holds one serialized item's values. This single item fades the
        // CanvasGroup to alpha 0 over 0.5 s.
        Engine.Set(fadeOut, "sequenceItemList", new[] { Fields("targetType", DoTweenSequenceItem.TweenTarget.CanvasGroup, "canvasGroupFadeToValue", 0f, "duration", 0.5f) });

        var screen = Obj("FadeScreen", 0, 0);
        Add<CanvasGroup>(screen);
        // sequenceToPlay repeats the sequenceName set above, and executeAtStart asks for it to
        // play when the controller starts.
        Add<DoTweenSequenceController>(screen, "targetIsThisGameobject", true, "executeAtStart", true, "sequenceToPlay", "FadeOut",
            "sequences", new[] { Fields("sequence", fadeOut) });
    }

    /// <summary>
    /// Every clip lasts 0.5 s, and its events fire at their own times within it.
    /// </summary>
    static AnimationClip Clip(string name, params AnimationEvent[] events) =>
        new AnimationClip { name = name, length = 0.5f, events = events };

    static void BuildLevel(int level, float keyX, float doorX, float endX)
    {
        Add<UW>(Obj("Background", 0, 0)).gameObject.AddComponent<Image>();

        // The character, with its balloon and hand attached to its sprite nodes.
        var characterObject = Obj("Character", 0, 0);
        var hand = Obj("Hand", 0.5f, 0.2f, characterObject.transform);
        var balloon = Obj("Balloon", 0, 1.5f, characterObject.transform);
        var speech = Add<TextMeshProUGUI>(balloon);
        // The balloon starts hidden, so PrintView shows no balloon line until it is activated.
        balloon.SetActive(false);
        Add<Rigidbody2D>(characterObject);
        Add<Collider2D>(characterObject);
        Add<SpriteAnim>(characterObject);
        // The two node offsets equal the local positions given to Hand and Balloon, in the same
        // order as m_attachments.
        Add<SpriteAnimNodes>(characterObject, "nodeOffsets", new[] { new Vector3(0.5f, 0.2f, 0), new Vector3(0, 1.5f, 0) });
        Add<Attachments>(characterObject, "m_attachments", new[] { hand.transform, balloon.transform });
        // Walk's single event calls PlayFootstep at 0.25 s, halfway through its 0.5 s clip.
        Add<SpriteAnimController>(characterObject, "animations", new List<AnimationClip>
        {
            Clip("Idle"), Clip("Walk", new AnimationEvent { time = 0.25f, functionName = "PlayFootstep" }),
        });
        Add<FmodCharController>(characterObject, "m_footsteps", "event:/Character/Footstep");
        // PrintView reads baloon and speach back by these same field names.
        var character = Add<CharacterController>(characterObject, "speed", 2f, "baloon", balloon, "speach", speech);
        // Each word is two letters from Verbs then two from Complements (GO+RT, TA+KE, OP+EN).
        // These are the same letter sets the Cypher receives below.
        Add<CharacterCommands>(characterObject, "m_charCommands", new Dictionary<string, UnityAction>
        {
            ["GORT"] = character.GoRight, ["GOLF"] = character.GoLeft, ["GOUP"] = character.GoUp, ["GODN"] = character.GoDown,
            ["TAKE"] = character.Take, ["DROP"] = character.Drop, ["OPEN"] = character.OpenDoor,
        });

        // The cypher and its four buttons.
        Add<Cypher>(Obj("Cypher", 0, -4), "m_rotots", Enumerable.Range(0, 4).Select(_ => Fields("m_currentLetter", 0)),
            "m_possibleVerbPices", Verbs.Select((l, i) => Fields("m_letter", l, "m_symbol", VerbSymbols[level][i])),
            "m_possibleComplementPices", Complements.Select((l, i) => Fields("m_letter", l, "m_symbol", ComplementSymbols[level][i])),
            "m_rotateCypher", "event:/UI/RotateCypher", "m_submitCypher", "event:/UI/SubmitCypher");
        // Four rotor buttons sit at x -3, -1, 1 and 3. Array order is the index PrintView compares
        // with indexHorizontal.
        var buttons = Enumerable.Range(0, 4).Select(i =>
        {
            var go = Obj("Rotor" + i, -3 + 2 * i, -4);
            Add<TextMeshProUGUI>(Obj("Symbol", 0, 0, go.transform));
            return Add<Button>(go);
        }).ToArray();
        Add<InputController>(Obj("InputController", 0, -4), "cypherButton", buttons);
        Add<EventSystem>(Obj("EventSystem", 0, 0));

        // The key, the sign that stops the character by it, the door and the level's end.
        var key = Obj("Key", keyX, 0, tag: "Grabbable");
        Add<SpriteAnim>(key);
        Add<SpriteAnimController>(key, "animations", new List<AnimationClip> { Clip("KeyIdle"), Clip("KeyHeld") });
        // The sign stands 0.6 to the right of the key, at 4.6 in Level1 and 3.6 in Level2.
        var sign = Obj("Sign", keyX + 0.6f, 0, tag: "Interactable");
        Add<Collider2D>(sign);
        var signScript = Add<InteractableObject>(sign);
        // READ follows the same split as the character's commands: RE from Verbs, AD from
        // Complements.
        signScript.InteractionData["READ"] = signScript.OnInteract;
        var door = Obj("Door", doorX, 0, tag: "Door");
        // The Doorstep child sits at the door's own position and carries the Interactable tag and
        // the collider. The Door itself carries only the Door tag.
        Add<Collider2D>(Obj("Doorstep", 0, 0, door.transform, "Interactable"));
        Add<EndLevelTrigger>(Obj("LevelEnd", endX, 0)).gameObject.AddComponent<Collider2D>();

        // A torch with a random flame, and sparks from a pool on each Space.
        var torch = Obj("Torch", 2, 2);
        Add<SpriteAnim>(torch);
        Add<PlayRandomAnim>(torch, "m_anims", new[] { Clip("Flicker"), Clip("Glow") });
        // The Spark object becomes a prefab handed to the PoolRequester.
        var spark = Engine.Prefab(Obj("Spark", 0, 1));
        Add<ObjectPoolingHelper>(Obj("Sparks", 0, 0));
        Add<PoolRequester>(Obj("PoolRequester", 0, 0), "stuff", spark);
    }
}
