/*
 * Covers the shared helpers: EventManager id-keyed listeners, ObjectPooling and its helper,
 * SceneController's load queue and levels, Singleton, scriptable numeric and text variables, and
 * HashUtils. The GameTest classes run in the engine and build what they need by hand, through
 * private fields set by name with Engine.Set. HashUtilsTests needs no engine.
 */
using System.Collections.Generic;
using System.Linq;
using ELLATRA;
using ELLATRA.SceneController;
using ELLATRA.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventManagerTests : GameTest
{
    [Fact]
    public void ListenersHearTheirEventWithZeroOneOrTwoArguments()
    {
        var heard = new List<string>();
        EventManager.Callback none = () => heard.Add("none");
        EventManager.Callback<int> one = a => heard.Add("one " + a);
        EventManager.Callback<int, string> two = (a, b) => heard.Add("two " + a + b);
        // Listeners are keyed by an int id; each id here has one signature.
        EventManager.StartListening(1, none);
        EventManager.StartListening(2, one);
        EventManager.StartListening(3, two);

        EventManager.TriggerEvent(1);
        EventManager.TriggerEvent(2, 5);
        EventManager.TriggerEvent(3, 6, "x");
        // An id with no listeners is ignored.
        EventManager.TriggerEvent(4);
        Assert.Equal(new[] { "none", "one 5", "two 6x" }, heard);

        EventManager.StopListening(1, none);
        EventManager.StopListening(2, one);
        EventManager.StopListening(3, two);
        EventManager.TriggerEvent(1);
        EventManager.TriggerEvent(2, 5);
        EventManager.TriggerEvent(3, 6, "x");
        // After StopListening the three callbacks stay silent, so the count stays at 3.
        Assert.Equal(3, heard.Count);
    }

    [Fact]
    public void AnotherSignatureIsIgnoredOnTriggerAndReplacesOnListen()
    {
        var heard = new List<string>();
        EventManager.StartListening<int>(1, a => heard.Add("int"));
        // A trigger whose arguments don't match the listener's signature reaches nothing.
        EventManager.TriggerEvent(1, "text");
        EventManager.TriggerEvent(1);
        Assert.Empty(heard);

        EventManager.StartListening<string>(1, a => heard.Add("string"));
        // The string listener has replaced the int one on id 1, so only the string trigger is
        // heard.
        EventManager.TriggerEvent(1, 5);
        EventManager.TriggerEvent(1, "text");
        Assert.Equal(new[] { "string" }, heard);
    }

    [Fact]
    public void CleanDropsEveryListener()
    {
        int heard = 0;
        EventManager.StartListening(1, () => heard++);
        EventManager.Clean();
        EventManager.TriggerEvent(1);
        Assert.Equal(0, heard);
    }
}

public class ObjectPoolingTests : GameTest
{
    [Fact]
    public void APoolGivesBackWhatWasPushedInOrder()
    {
        int resized = 0;
        ObjectPooling.CreatePool<string>("words", 2, () => resized++);
        ObjectPooling.CreatePool<string>("words", 2, () => resized++);
        // Creating a pool under a name already in use does not run its callback again.
        Assert.Equal(1, resized);

        string first = "a";
        // Push takes the item by ref or by value.
        ObjectPooling.Push(ref first, "words");
        ObjectPooling.Push("b", "words");
        Assert.True(ObjectPooling.IsInPool("b", "words"));
        Assert.False(ObjectPooling.IsInPool("c", "words"));

        Assert.True(ObjectPooling.Get(out string got, "words"));
        // Get hands back the first item pushed and takes it out of the pool.
        Assert.Equal("a", got);
        Assert.False(ObjectPooling.IsInPool("a", "words"));
    }

    [Fact]
    public void AnEmptyPoolGrowsAndAMissingOneAnswersFalse()
    {
        ObjectPooling.CreatePool<string>("words", 1, () => ObjectPooling.Push("grown", "words"));
        // The grow callback refills the empty pool, so both Gets succeed with "grown".
        Assert.True(ObjectPooling.Get(out string first, "words"));
        Assert.True(ObjectPooling.Get(out string second, "words"));
        Assert.Equal(new[] { "grown", "grown" }, new[] { first, second });

        // For a pool that does not exist, Get returns false with a default out value and Push
        // drops the item. Asking a string pool for an int also fails.
        Assert.False(ObjectPooling.Get(out string missing, "other"));
        Assert.Null(missing);
        ObjectPooling.Push("lost", "other");
        Assert.False(ObjectPooling.IsInPool("lost", "other"));
        Assert.False(ObjectPooling.Get(out int _, "words"));

        ObjectPooling.ClearDatabase();
        Assert.False(ObjectPooling.Get(out string _, "words"));
    }

    [Fact]
    public void PopulatePoolFillsCopiesUnderARootOrTheGivenParent()
    {
        var prefab = Engine.Prefab(Obj("Coin"));
        var parent = Obj("Parent").transform;
        ObjectPooling.CreatePool<GameObject>("coins", 5);
        ObjectPoolingHelper.PopulatePool(new ObjectPoolRequest("coins", 2, prefab));
        ObjectPoolingHelper.PopulatePool(new ObjectPoolRequest("coins", 1, prefab, parent, true));

        // Copies without a parent go under a root named "<pool> - Pool" and stay inactive. A copy
        // with a parent and true goes under that parent active, and still counts as pooled.
        var root = GameObject.FindGameObjectsWithTag("Untagged").Single(g => g.name == "coins - Pool").transform;
        Assert.Equal(2, root.childCount);
        Assert.False(root.GetChild(0).gameObject.activeSelf);
        Assert.True(parent.GetChild(0).gameObject.activeSelf);
        Assert.True(ObjectPooling.IsInPool(parent.GetChild(0).gameObject, "coins"));
    }

    [Fact]
    public void ASceneUnloadOrTheHelpersDestructionClearsThePools()
    {
        Engine.RegisterScene("Other", () => { });
        var helper = Add<ObjectPoolingHelper>(Obj("Helper"));
        // The helper is kept across the load, so the pools are cleared by the scene change itself.
        Object.DontDestroyOnLoad(helper);
        ObjectPooling.CreatePool<string>("words");
        SceneManager.LoadSceneAsync("Other", LoadSceneMode.Single).allowSceneActivation = true;
        Frames(4);
        Assert.False(ObjectPooling.Get(out string _, "words"));

        ObjectPooling.CreatePool<string>("words");
        // Destroying the helper clears the pools too.
        Object.Destroy(helper.gameObject);
        Frames(1);
        Assert.False(ObjectPooling.Get(out string _, "words"));
    }
}

public class SceneControllerTests : GameTest
{
    readonly SceneController controller;
    readonly List<string> done = new List<string>();
    readonly SceneData a, b;

    /// <summary>
    /// Additive unless told otherwise; the private scene name and mode are set by field name.
    /// </summary>
    static SceneData Data(string name, LoadSceneMode mode = LoadSceneMode.Additive)
    {
        var data = ScriptableObject.CreateInstance<SceneData>();
        Engine.Set(data, "m_sceneName", name);
        Engine.Set(data, "m_loadMode", mode);
        return data;
    }

    public SceneControllerTests()
    {
        a = Data("A");
        b = Data("B");
        var main = Data("Main", LoadSceneMode.Single);
        Engine.RegisterScene("A", () => Obj("InA"));
        Engine.RegisterScene("B", () => Obj("InB"));
        // Main builds the SceneController with Main as the main scene and A, B as the levels.
        Engine.RegisterScene("Main", () => Engine.Build(() =>
            Add<SceneController>(Obj("Controller"), "m_mainScene", main, "m_sceneLevel", new GameLevel { gameLevels = new List<SceneData> { a, b } })));
        Engine.LoadFirstScene("Main");
        controller = Find<SceneController>();
        // A static event, so every load completion in a test reaches this list until it is
        // removed.
        SceneController.OnLoadingSceneComplete += OnComplete;
    }

    void OnComplete() => done.Add("complete");

    static string Scenes() => string.Join(",", SceneManager.GetAllScenes().Select(s => s.name));

    [Fact]
    public void RequestedScenesLoadOneAtATimeWithTheirCallbacks()
    {
        controller.RequestingLoadScene(a, () => done.Add("A " + Scenes()));
        controller.RequestingLoadScene(b, () => done.Add("B " + Scenes()));
        Frames(5);
        // Requests run one at a time: after five frames only A is loaded. Its callback sees Main,A
        // before the complete event fires, and B follows after that.
        Assert.Equal(new[] { "A Main,A", "complete" }, done);
        Frames(5);
        Assert.Equal(new[] { "A Main,A", "complete", "B Main,A,B", "complete" }, done);
        SceneController.OnLoadingSceneComplete -= OnComplete;

        controller.UnloadScene("A");
        // UnloadScene by name acts at once, with no frames needed.
        Assert.Equal("Main,B", Scenes());
    }

    [Fact]
    public void TheCurrentLevelAndTheMainSceneReload()
    {
        Frames(1);
        Assert.Null(controller.SceneLevel.currentLevel);
        // A current level that is not in gameLevels gives index -1.
        Assert.Equal(-1, new GameLevel { currentLevel = Data("C"), gameLevels = new List<SceneData> { a, b } }.currentLevelIndex);

        controller.SceneLevel.currentLevel = b;
        Assert.Equal(1, controller.SceneLevel.currentLevelIndex);
        controller.ReloadCurrentScene();
        Frames(5);
        // Reloading the current level B loads it additively next to Main.
        Assert.Equal("Main,B", Scenes());

        controller.LoadMainScene();
        Frames(5);
        SceneController.OnLoadingSceneComplete -= OnComplete;
        // Main loads in Single mode, so it replaces the levels; CurrentScene is its asset path.
        Assert.Equal("Main", Scenes());
        Assert.Equal("Assets/Scenes/Main.unity", SceneController.CurrentScene);
    }
}

public class SingletonTests : GameTest
{
    [Fact]
    public void TheFirstInstanceIsFoundAndASecondCopyDestroysItself()
    {
        var first = Add<GameManager>(Obj("First"));
        Assert.Same(first, Singleton<GameManager>.Instance);

        var second = Add<GameManager>(Obj("Second"));
        Frames(1);
        // Uses == rather than Assert.Null because a destroyed UnityEngine.Object compares equal to
        // null while the reference is still set.
        Assert.True(second == null);
        Assert.Same(first, Singleton<GameManager>.Instance);
    }

    [Fact]
    public void TheDontDestroyOnLoadOneSurvivesASceneChange()
    {
        Engine.RegisterScene("Next", () => { });
        var parent = Obj("Parent");
        GameObject kept = null, lost = null;
        Engine.Build(() =>
        {
            kept = Add<SceneController>(Obj("Kept"), "dontDestroyOnLoad", true).gameObject;
            kept.transform.parent = parent.transform;
            lost = Add<GameManager>(Obj("Lost")).gameObject;
        });
        Engine.LoadFirstScene("Next");
        Assert.True(kept != null);
        // Kept across the load, the object is taken off its parent and becomes a root; the
        // GameManager without the flag is destroyed.
        Assert.Null(kept.transform.parent);
        Assert.True(lost == null);
    }
}

public class ScriptableValueTests : GameTest
{
    static NumericVariable Numeric(float start, params (ModifierType type, float amount)[] modifiers)
    {
        var variable = ScriptableObject.CreateInstance<NumericVariable>();
        Engine.Set(variable, "m_startingValue", start);
        Engine.Set(variable, "m_modifierList", modifiers.Select(m => Fields("m_modifierType", m.type, "m_ammount", m.amount)));
        return variable;
    }

    [Fact]
    public void ModifiersApplyInOrderThenTheClampThenListenersHear()
    {
        var variable = Numeric(0, (ModifierType.Row, 10), (ModifierType.Percentual, 10));
        var heard = new List<float>();
        variable.OnValueChage += heard.Add;

        variable.Value = 50;
        variable.Value = 95;
        variable.Value = -30;
        // Row adds 10, then Percentual adds 10%, then the value is clamped to 0 to 100. 50 gives
        // 60, then 66. 95 gives 105, then 115.5, clamped to 100. -30 gives -20, then -22, clamped
        // to 0.
        Assert.Equal(new[] { 66f, 100f, 0f }, heard);
    }

    [Fact]
    public void ResetAndEnablingGoBackToTheStartingValue()
    {
        var variable = Numeric(20, (ModifierType.Row, 10));
        variable.Value = 50;
        variable.Reset();
        // Reset runs the starting value through the modifiers: 20 + 10 = 30.
        Assert.Equal(30, variable.Value);

        var fresh = ScriptableObject.CreateInstance<NumericVariable>();
        Assert.Equal(0, fresh.Value);

        var text = ScriptableObject.CreateInstance<TextVariable>();
        Assert.Equal("", text.Value);
        string heard = null;
        text.OnValueChage += t => heard = t;
        text.Value = "hello";
        Assert.Equal("hello", heard);
        text.Reset();
        // Reset tells listeners too, with the empty starting text.
        Assert.Equal("", heard);
    }
}

public class HashUtilsTests
{
    [Fact]
    public void HashesAreSha256InUpperCaseHex()
    {
        // The known SHA-256 digest of "abc", written as uppercase hex.
        Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", HashUtils.GetHashString("abc"));
        // The raw hash is 32 bytes, even for empty input.
        Assert.Equal(32, HashUtils.GetHash("").Length);
    }
}
