/*
 * Checks the Level1 character: each test loads the scene anew, takes its CharacterController and
 * the first Grabbable-tagged object as the key, drives the character through its public commands,
 * and advances time with Frames. Private state is read by field name through Engine.Get, using the
 * names "item" and "baloon" as they stand. The key starts at (4, 0, 0), and a character at x 8
 * counts as next to the door. Positions are checked after enough frames for each action to finish.
 */
using System.Linq;
using ELLATRA;
using PowerTools;
using UnityEngine;

/// <summary>The character of the first level, as the start builds it.</summary>
public class CharacterTests : GameTest
{
    readonly CharacterController character;
    readonly GameObject key;

    public CharacterTests()
    {
        LoadScene("Level1");
        character = Find<CharacterController>();
        // Needs at least one Grabbable in Level1; the first found is the key every test works
        // with.
        key = GameObject.FindGameObjectsWithTag("Grabbable")[0];
    }

    static string Clip(Component c) => Clip(c.gameObject);
    static string Clip(GameObject g) => g.GetComponent<SpriteAnim>().Clip.name;
    /// <summary>
    /// Null whenever nothing is held, which the Take and Drop tests rely on.
    /// </summary>
    GameObject Held() => Engine.Get<GameObject>(character, "item");
    GameObject Balloon() => Engine.Get<GameObject>(character, "baloon");

    /// <summary>
    /// The 16 frames let the pickup finish, so callers can assert on the held item at once.
    /// </summary>
    void TakeKeyAt(float x)
    {
        character.transform.position = new Vector3(x, 0, 0);
        character.Take();
        Frames(16);
    }

    [Fact]
    public void WalkingMovesFacingTheWayUntilAnInteractableStopsIt()
    {
        character.GoLeft();
        Frames(3);
        // A localScale.x of -1 is how facing left shows.
        Assert.Equal(-1, character.transform.localScale.x);
        Assert.True(character.transform.position.x < 0);

        character.GoRight();
        Frames(3);
        Assert.Equal(1, character.transform.localScale.x);
        Assert.Equal("Walk", Clip(character));
        Assert.Equal(new Vector2(2, 0), character.GetComponent<Rigidbody2D>().velocity);

        // At 2 units per second the character stops near x 3.6, just short of the key at x 4.
        // There the velocity drops to zero and the clip goes back to Idle.
        Frames(90);
        AssertNear(3.6f, character.transform.position.x, 0.1f);
        Assert.Equal(Vector2.zero, character.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal("Idle", Clip(character));
    }

    [Fact]
    public void WalkingEndsWhenTheVelocityDropsToZero()
    {
        character.GoUp();
        Frames(2);
        // Zeroing the velocity by hand ends walking within one frame, so the walk state follows
        // the body's velocity rather than the command given.
        character.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Frames(1);
        Assert.Equal("Idle", Clip(character));
    }

    [Fact]
    public void TakeMovesTheNearKeyToTheHandAndItFollows()
    {
        TakeKeyAt(3);
        Assert.Same(key, Held());
        // The hand sits at (+0.5, +0.2) from the character: standing at x 3 puts the key at (3.5,
        // 0.2, 0).
        AssertNear(new Vector3(3.5f, 0.2f, 0), key.transform.position);
        Assert.Equal("KeyHeld", Clip(key));

        character.transform.position = new Vector3(1, 1, 0);
        Frames(1);
        // Moving to (1, 1) puts the key at (1.5, 1.2): the held item keeps the hand offset each
        // frame.
        AssertNear(new Vector3(1.5f, 1.2f, 0), key.transform.position);
    }

    [Fact]
    public void TakeDoesNothingWithNothingNearOrWhenHolding()
    {
        // From x -3 the key at x 4 is 7 units away, too far to take.
        TakeKeyAt(-3);
        Assert.Null(Held());
        AssertNear(new Vector3(4, 0, 0), key.transform.position);

        TakeKeyAt(3);
        // A second copy placed right where the character stands shows that Take while already
        // holding leaves it alone.
        var second = Object.Instantiate(key, null);
        second.transform.position = new Vector3(3, 0, 0);
        character.Take();
        Frames(6);
        Assert.Same(key, Held());
        AssertNear(new Vector3(3, 0, 0), second.transform.position);
    }

    [Fact]
    public void DropLandsTheItemUprightToTheFacingSide()
    {
        TakeKeyAt(3);
        // The tilt and the leftward facing make the drop prove both that it uprights the item and
        // that it lands on the facing side.
        key.transform.rotation = Quaternion.Euler(0, 0, 45);
        character.transform.localScale = new Vector3(-1, 1, 1);
        Frames(1);
        var handPosition = key.transform.position;

        character.Drop();
        Frames(15);
        // Facing left, the item lands 1 unit left of and 0.2 above the hand.
        AssertNear(handPosition + new Vector3(-1, 0.2f, 0), key.transform.position);
        Assert.Equal(Quaternion.identity, key.transform.rotation);
        AssertNear(Vector3.one, key.transform.localScale);
        Assert.Equal("KeyIdle", Clip(key));
        Assert.Null(Held());

        // After the drop the key no longer follows the character.
        character.transform.position = new Vector3(-5, 0, 0);
        Frames(1);
        AssertNear(handPosition + new Vector3(-1, 0.2f, 0), key.transform.position);
    }

    [Fact]
    public void DropWithNothingHeldDoesNothing()
    {
        character.Drop();
        Frames(15);
        AssertNear(new Vector3(4, 0, 0), key.transform.position);
        Assert.DoesNotContain(Log, l => l.StartsWith("exception"));
    }

    [Fact]
    public void OpenDoorAsksForAKeyThenWinsNextToTheDoor()
    {
        // With nothing held, OpenDoor only writes Key? into the first TextMeshProUGUI found.
        character.OpenDoor();
        Assert.Equal("Key?", Find<TMPro.TextMeshProUGUI>().text);

        TakeKeyAt(3);
        character.transform.position = new Vector3(8, 0, 0);
        character.OpenDoor();
        Assert.Equal("I won", Balloon().GetComponent<TMPro.TMP_Text>().text);
    }

    [Fact]
    public void SpeakShowsTheBalloonAndHidesItAfterFiveSeconds()
    {
        character.Speak("Hello");
        Assert.True(Balloon().activeSelf);
        Assert.Equal("Hello", Balloon().GetComponent<TMPro.TMP_Text>().text);

        // The checks at 140 and 160 frames fall either side of the five-second hide.
        Frames(140);
        Assert.True(Balloon().activeSelf);
        Frames(20);
        Assert.False(Balloon().activeSelf);
        AssertNear(Vector3.one, Balloon().transform.localScale);
    }

    [Fact]
    public void FootstepsPlayAtTheCharacterWhileWalking()
    {
        character.GoRight();
        Frames(12);
        // The x coordinate still begins with 0. after 12 frames of walking, so the sound plays at
        // the character's position.
        Assert.Contains(Sounds, s => s.StartsWith("sound: event:/Character/Footstep at (0."));
    }

    [Fact]
    public void AttachmentsKeepTheBalloonOnItsNode()
    {
        character.transform.position = new Vector3(-2, 1, 0);
        Frames(1);
        // The balloon node sits 1.5 above the character: (-2, 1) gives (-2, 2.5).
        AssertNear(new Vector3(-2, 2.5f, 0), Balloon().transform.position);
    }
}
