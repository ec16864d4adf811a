/*
 * Holds a rotor letter lock, with four rotors by default: rotors 0 and 1 pick from the verb pieces
 * and the rest pick from the complement pieces. Turning a rotor wraps its index within its pool,
 * plays a sound and raises OnLetterChange with the current letters. Submitting joins each rotor's
 * Letter into a string and raises ON_INPUT_KEY_FINISH with it, which is the key CharacterCommands
 * looks up.
 */
using ELLATRA;
using FMODUnity;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CypherLetter
{
    [SerializeField] private string m_letter;
    [SerializeField] private string m_symbol;

    public string Letter { get { return m_letter; } }

    public string Symbol { get { return m_symbol; } }
}

[System.Serializable]
public class CypherRotor
{
    /// <summary>
    /// Index into the rotor's letter pool; ChangeRotorPosition wraps it back into range after each
    /// step.
    /// </summary>
    [SerializeField]
    private int m_currentLetter;

    public CypherRotor(int _currentLetter)
    {
        m_currentLetter = _currentLetter;
    }

    public int LetterIndex
    {
        get { return m_currentLetter; }
        set { this.m_currentLetter = value; }
    }
}

public class Cypher : MonoBehaviour
{
    [SerializeField] private CypherRotor[] m_rotots = new CypherRotor[4];

    [SerializeField]
    private CypherLetter[] m_possibleVerbPices = new CypherLetter[0];

    [SerializeField]
    private CypherLetter[] m_possibleComplementPices = new CypherLetter[0];

    [SerializeField, EventRef]
    private string m_rotateCypher = "";

    [SerializeField, EventRef]
    private string m_submitCypher = "";

    public delegate void LetterChangeHandler(List<CypherLetter> _key);
    public static event LetterChangeHandler OnLetterChange;

    private void Start()
    {
        if (OnLetterChange != null)
            OnLetterChange(GetCypherSymbol());

        EventManager.TriggerEvent(GameEvents.ON_CYPHER_READY);
    }

    public void ChangeRotorPosition(int _rotorIndex, int _rotorDirection)
    {
        CypherRotor tempRotor = m_rotots[_rotorIndex];
        // The rotor steps first and wraps afterwards: index 0 with direction -1 becomes -1, which
        // wraps to the pool's last index.
        tempRotor.LetterIndex += _rotorDirection;
        tempRotor.LetterIndex = CleanRotorIndex(tempRotor.LetterIndex, _rotorIndex);

        RuntimeManager.PlayOneShot(m_rotateCypher);

        if (OnLetterChange != null)
            OnLetterChange(GetCypherSymbol());
    }

    public void SubmitKey()
    {
        RuntimeManager.PlayOneShot(m_submitCypher);
        EventManager.TriggerEvent(GameEvents.ON_INPUT_KEY_FINISH, GetCypherKey());
    }

    private int CleanRotorIndex(int _possibleLetterIndex, int _rotorPosition)
    {
        // Wraps by a single step only: anything past the end becomes 0 and anything negative
        // becomes the last index, so 5 in a pool of 4 gives 0, not 1. With an empty pool lastIndex
        // is -1 and the result is 0.
        int lastIndex = GetCorretPoolLetters(_rotorPosition).Length - 1;

        if (_possibleLetterIndex > lastIndex)
            return 0;

        if (_possibleLetterIndex < 0)
            return lastIndex;

        return _possibleLetterIndex;
    }

    #region Rotor Calculations
    /// <summary>
    /// Reports the neighbouring index without changing the rotor, using the same wrap as a real
    /// turn.
    /// </summary>
    public int GetNextIndex(int _rotorIndex)
    {
        int nextIndex = m_rotots[_rotorIndex].LetterIndex + 1;
        return CleanRotorIndex(nextIndex, _rotorIndex);
    }

    public int GetPreviousIndex(int _rotorIndex)
    {
        int previousIndex = m_rotots[_rotorIndex].LetterIndex - 1;
        return CleanRotorIndex(previousIndex, _rotorIndex);
    }

    public CypherLetter[] GetRotorLetter(int _rotorIndex) => GetCorretPoolLetters(_rotorIndex);
    #endregion

    private CypherLetter[] GetCorretPoolLetters(int _rotorPosition) => _rotorPosition > 1 ? m_possibleComplementPices : m_possibleVerbPices;

    private void DebugCypher()
    {
        Debug.Log("Cypher key: " + GetCypherKey());
    }

    private List<CypherLetter> GetCypherSymbol()
    {
        List<CypherLetter> cypherSymbol = new List<CypherLetter>();

        for (int i = 0; i < m_rotots.Length; i++)
        {
            if (i <= 1)
                cypherSymbol.Add(m_possibleVerbPices[m_rotots[i].LetterIndex]);
            else
                cypherSymbol.Add(m_possibleComplementPices[m_rotots[i].LetterIndex]);
        }

        return cypherSymbol;
    }

    /// <summary>
    /// Joins the Letter values in rotor order; for example verb letters "a" and "b" with complement
    /// letters "c" and "d" give "abcd".
    /// </summary>
    private string GetCypherKey()
    {
        string key = "";

        for (int i = 0; i < m_rotots.Length; i++)
        {
            if (i <= 1)
                key += m_possibleVerbPices[m_rotots[i].LetterIndex].Letter;
            else
                key += m_possibleComplementPices[m_rotots[i].LetterIndex].Letter;
        }

        return key;
    }
}
