/*
 * Drives the example game through the test engine and checks what a player would see: scene
 * changes from the menu through both levels, menu selection and its sounds, quitting, sprite
 * animation clips, the scrolling background and the object pool. Each test loads a scene with
 * LoadScene, feeds key presses and frames, then reads components back with Find or by tag and
 * asserts on them.
 */
using System.Linq;
using ELLATRA;
using ELLATRA.SceneController;
using ELLATRA.Utils;
using PowerTools;
using PowerTools.Anim;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The menu, the levels' flow and the level's other scripts, as the start builds them.</summary>
public class GameFlowTests : GameTest
{
    /// <summary>
    /// Joins the names of all loaded scenes with commas, so a single loaded scene compares equal to
    /// its bare name, and two scenes loaded at once would read as "Menu,Fade".
    /// </summary>
    static string Scenes() => string.Join(",", SceneManager.GetAllScenes().Select(s => s.name));

    /// <summary>
    /// Teleports the character onto the level's end trigger, then runs 12 frames so the trigger and
    /// any scene load it starts have time to finish.
    /// </summary>
    static void ReachLevelEnd()
    {
        Find<CharacterController>().transform.position = Find<EndLevelTrigger>().transform.position;
        Frames(12);
    }

    [Fact]
    public void TheGameGoesFromTheMenuThroughBothLevelsToTheWin()
    {
        LoadScene("Menu");
        bool paused = false;
        EventManager.StartListening(GameEvents.ON_GAME_PAUSE, () => paused = true);

        Press(KeyCode.Return);
        Assert.Contains("sound: event:/UI/Interaction", Sounds);
        // Keeps a scene string only when it differs from the last one kept, so over the 10 frames
        // the list records the order of transitions rather than one entry per frame.
        var seen = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 10; i++)
        {
            Frames(1);
            if (seen.LastOrDefault() != Scenes()) seen.Add(Scenes());
        }
        Assert.Equal(new[] { "Menu", "Fade", "Level1" }, seen);

        ReachLevelEnd();
        Assert.Equal("Level2", Scenes());
        Assert.Equal(1, Find<SceneController>().SceneLevel.currentLevelIndex);
        Assert.False(paused);

        ReachLevelEnd();
        Assert.True(paused);
        // Reads the manager's state by field name; reaching the end of the last level sets GameWin
        // and raises the pause event while Level2 stays loaded.
        Assert.Equal(GameState.GameWin, Engine.Get<GameState>(Find<GameManager>(), "m_gameState"));
        Assert.Equal("Level2", Scenes());
    }

    [Fact]
    public void ThereIsNoLevelAfterTheLast()
    {
        LoadScene("Menu");
        var controller = Find<SceneController>();
        // Marks the second game level as current, so asking for the next level must return false
        // and leave the menu as the only scene.
        controller.SceneLevel.currentLevel = controller.SceneLevel.gameLevels[1];

        Assert.False(controller.LoadNextGameLevel());
        Frames(10);
        Assert.Equal("Menu", Scenes());
    }

    [Fact]
    public void TheMenuSelectsWithASoundAndExits()
    {
        LoadScene("Menu");
        Press(KeyCode.DownArrow);
        Assert.Equal("Exit", EventSystem.current.currentSelectedGameObject.name);
        Assert.Equal(new[] { "sound: event:/UI/Select", "sound: event:/UI/Select" }, Sounds);

        Press(KeyCode.Return);
        Assert.Equal("sound: event:/UI/Interaction", Sounds.Last());
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void EscapeQuits()
    {
        LoadScene("Menu");
        Press(KeyCode.Escape);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SpriteAnimationsPlayByIndexAndAtRandom()
    {
        LoadScene("Level1");
        var torch = Find<PlayRandomAnim>();
        var anim = torch.GetComponent<SpriteAnim>();
        Assert.Contains(anim.Clip, torch.m_anims);

        torch.SetClip(1);
        torch.SetClip(2);
        Assert.Same(torch.m_anims[1], anim.Clip);

        var key = GameObject.FindGameObjectsWithTag("Grabbable")[0];
        key.GetComponent<SpriteAnimController>().PlayAnimationByIndex(1);
        Assert.Equal("KeyHeld", key.GetComponent<SpriteAnim>().Clip.name);
    }

    [Fact]
    public void TheBackgroundScrollsWithTime()
    {
        LoadScene("Level1");
        // 29 frames of 1/30 second run about 0.97 seconds, after which the background's texture
        // offset is expected near (0.5, 0.5).
        Frames(29);
        var offset = Find<UW>().GetComponent<Image>().material.mainTextureOffset;
        AssertNear(new Vector3(0.5f, 0.5f, 0), offset);
    }

    [Fact]
    public void SpaceTakesACopyOutOfThePool()
    {
        LoadScene("Level1");
        // The pool's objects sit under a root named after the pool with " - Pool" appended, and
        // all 20 start inactive.
        var root = GameObject.FindGameObjectsWithTag("Untagged").First(g => g.name == "new Pool - Pool").transform;
        Assert.Equal(20, root.childCount);
        Assert.All(Enumerable.Range(0, 20), i => Assert.False(root.GetChild(i).gameObject.activeSelf));

        Press(KeyCode.Space);
        Assert.True(root.GetChild(0).gameObject.activeSelf);
        Assert.False(root.GetChild(1).gameObject.activeSelf);
        Assert.False(ObjectPooling.IsInPool(root.GetChild(0).gameObject, "new Pool"));
        Assert.True(ObjectPooling.IsInPool(root.GetChild(1).gameObject, "new Pool"));
    }
}
