/*
 * Checks the Level1 cypher through real key presses: Spell sends keys one by one to the
 * InputController. Buttons reads the symbol shown on each of the four rotor buttons. Every
 * submitted key word is recorded through ON_INPUT_KEY_FINISH. The rotors start at the symbols for
 * "GGRR", and the tests follow how column moves, rotor turns and submits change the buttons, the
 * recorded words, sounds and the character.
 */
using System.Collections.Generic;
using System.Linq;
using ELLATRA;
using TMPro;
using UnityEngine;

/// <summary>The cypher and the commands of the first level, as the start builds them.</summary>
public class CypherTests : GameTest
{
    readonly Cypher cypher;
    readonly InputController input;
    readonly List<string> keys = new List<string>();

    public CypherTests()
    {
        LoadScene("Level1");
        cypher = Find<Cypher>();
        input = Find<InputController>();
        EventManager.StartListening<string>(GameEvents.ON_INPUT_KEY_FINISH, keys.Add);
        Frames(6);
    }

    /// <summary>
    /// One symbol per rotor column, in the order of input.cypherButton.
    /// </summary>
    string[] Buttons() => input.cypherButton.Select(b => b.GetComponentInChildren<TextMeshProUGUI>().text).ToArray();

    void Spell(params KeyCode[] presses)
    {
        foreach (var key in presses) Press(key);
    }

    [Fact]
    public void SpellingTurnsTheSelectedRotorAndShowsItsSymbol()
    {
        Assert.Equal(new[] { "@", "@", "<", "<" }, Buttons());

        // Right moves to rotor 1, and W turns it forward once, with a single rotate sound.
        Spell(KeyCode.RightArrow, KeyCode.W);

        Assert.Equal(new[] { "@", "#", "<", "<" }, Buttons());
        Assert.Equal(new[] { "sound: event:/UI/RotateCypher" }, Sounds.Where(s => s.Contains("Cypher")));
    }

    [Fact]
    public void RotorsWrapAtBothEndsOfTheirPool()
    {
        // Turning rotor 0 back from its first symbol wraps to its last, "=".
        Spell(KeyCode.DownArrow);
        Assert.Equal("=", Buttons()[0]);
        Assert.Equal(0, cypher.GetNextIndex(0));
        Assert.Equal(6, cypher.GetPreviousIndex(0));

        Spell(KeyCode.UpArrow);
        Assert.Equal("@", Buttons()[0]);

        // D twice reaches rotor 2, and S turns it back, wrapping to ")".
        Spell(KeyCode.D, KeyCode.D, KeyCode.S);
        Assert.Equal(")", Buttons()[2]);
        // Rotor 3 is still at its first symbol, so its previous index wraps to 11, the last of the
        // 12 in its pool.
        Assert.Equal(11, cypher.GetPreviousIndex(3));
    }

    [Fact]
    public void RotorsReadTheirOwnPool()
    {
        // These first letters give the starting word GGRR.
        Assert.Equal("G", cypher.GetRotorLetter(1)[0].Letter);
        Assert.Equal("R", cypher.GetRotorLetter(2)[0].Letter);
        Assert.Equal(12, cypher.GetRotorLetter(3).Length);
    }

    [Fact]
    public void TheRotorColumnIsClampedToTheFourRotors()
    {
        Spell(KeyCode.A);
        // The column never goes below 0, and five presses to the right stop at 3.
        Assert.Equal(0, input.indexHorizontal);
        Spell(KeyCode.D, KeyCode.D, KeyCode.D, KeyCode.D, KeyCode.RightArrow);
        Assert.Equal(3, input.indexHorizontal);
    }

    [Fact]
    public void SubmitSendsTheKeyAndRunsItsCharacterCommand()
    {
        // Turning rotors 1 and 3 forward once each changes GGRR to GORT, which Return submits.
        Spell(KeyCode.D, KeyCode.W, KeyCode.D, KeyCode.D, KeyCode.W, KeyCode.Return);
        Frames(3);

        Assert.Equal(new[] { "GORT" }, keys);
        Assert.Equal("sound: event:/UI/SubmitCypher", Sounds.First(s => s.Contains("Cypher") && !s.Contains("Rotate")));
        Assert.True(Find<CharacterController>().transform.position.x > 0);
    }

    [Fact]
    public void AKeyInNeitherTableDoesNothing()
    {
        // Space submits the unchanged GGRR, which matches no command, so nothing moves and nothing
        // throws.
        Spell(KeyCode.Space);
        Frames(3);
        Assert.Equal(new[] { "GGRR" }, keys);
        Assert.Equal(Vector3.zero, Find<CharacterController>().transform.position);
        Assert.DoesNotContain(Log, l => l.StartsWith("exception"));
    }

    [Fact]
    public void ItemCommandsWorkOnlyWhileTouchingTheInteractable()
    {
        var character = Find<CharacterController>();
        EventManager.TriggerEvent(GameEvents.ON_INPUT_KEY_FINISH, "READ");
        // From x 0 the character does not touch the key at x 4, so READ logs nothing. At x 4 it
        // logs once, and back at 0 the count stays at one.
        Assert.DoesNotContain("log: Interactiong...", Log);

        character.transform.position = new Vector3(4, 0, 0);
        Frames(1);
        EventManager.TriggerEvent(GameEvents.ON_INPUT_KEY_FINISH, "READ");
        Assert.Single(Log, "log: Interactiong...");

        character.transform.position = new Vector3(0, 0, 0);
        Frames(1);
        EventManager.TriggerEvent(GameEvents.ON_INPUT_KEY_FINISH, "READ");
        Assert.Single(Log, "log: Interactiong...");
    }
}
