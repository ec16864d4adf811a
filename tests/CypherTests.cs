using System.Linq;
using ELLATRA;
using TMPro;
using UnityEngine;

public class CypherTests : GameTest
{
    static string[] Buttons() => Find<InputController>().cypherButton.Select(b => b.GetComponentInChildren<TextMeshProUGUI>().text).ToArray();

    [Fact]
    public void SpellingTurnsTheSelectedRotorAndShowsItsSymbol()
    {
        LoadScene("Level1");
        Assert.Equal(new[] { "@", "@", "<", "<" }, Buttons());

        Frames(6);
        Press(KeyCode.RightArrow);
        Press(KeyCode.W);

        Assert.Equal(new[] { "@", "#", "<", "<" }, Buttons());
        Assert.Equal("sound: event:/UI/RotateCypher", Sounds.Last());
    }
}
