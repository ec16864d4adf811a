/*
 * Reads the keyboard each frame to drive the Cypher. Up/down or W/S turn the selected rotor,
 * left/right or A/D move the selection between rotors 0 and 3, and Return or Space submit the key.
 * The buttons are relabelled with each rotor's Symbol whenever Cypher raises OnLetterChange, and
 * the mouse cursor is hidden and locked at start.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputController : MonoBehaviour
{
    /// <summary>
    /// Rotor and selection keys take effect only once Time.time is past this value, which starts at
    /// 0.2 s.
    /// </summary>
    private float nextTime = 0.2f;

    public Button[] cypherButton;

    public int indexHorizontal = 0;

    private Cypher m_cypher;

    private void Awake()
    {
        // Uses whichever Cypher FindObjectOfType returns first.
        m_cypher = GameObject.FindObjectOfType<Cypher>();
    }

    private void Start()
    {
        CypherChangeSelection();

        // Turn cursor off
        Cursor.visible = false;

        // Lock cursor
        Cursor.lockState = CursorLockMode.Locked;
    }

    private void OnEnable()
    {
        Cypher.OnLetterChange += SetupButtons;
    }

    private void OnDisable()
    {
        Cypher.OnLetterChange -= SetupButtons;
    }

    private void Update()
    {
        HandlerInput();
    }

    private void HandlerInput()
    {
        if ((Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)) && Time.time > nextTime)
            m_cypher.ChangeRotorPosition(indexHorizontal, 1);

        if ((Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)) && Time.time > nextTime)
            m_cypher.ChangeRotorPosition(indexHorizontal, -1);

        if ((Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) && Time.time > nextTime)
        {
            indexHorizontal--;
            if (indexHorizontal < 0)
                indexHorizontal = 0;
        }
        if ((Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) && Time.time > nextTime)
        {
            indexHorizontal++;
            // Clamps rather than wraps, which keeps the selection within rotors 0 to 3.
            if (indexHorizontal > 3)
                indexHorizontal = 3;
        }

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
            m_cypher.SubmitKey();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("pause");
        }
    }

    private void SetupButtons(List<CypherLetter> _key)
    {
        for (int i = 0; i < cypherButton.Length; i++)
        {
            // Button i shows rotor i's symbol, so the list needs at least as many entries as there
            // are buttons.
            cypherButton[i].GetComponentInChildren<TextMeshProUGUI>().text = _key[i].Symbol;
        }
    }

    public void CypherChangeSelection()
    {
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(cypherButton[0].gameObject);
    }
}
