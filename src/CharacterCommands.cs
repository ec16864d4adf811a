/*
 * Maps input keys to actions for a character: when a key event is raised, CheckCommand runs the
 * matching character command and then the matching item command, if there is one. Item commands
 * are copied from an InteractableObject when the character enters its trigger, and they are
 * cleared when the character leaves any trigger. So the item actions on offer depend on what the
 * character is touching.
 */
using ELLATRA;
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine.Events;

[Serializable]
public class CharacterCommands : SerializedMonoBehaviour
{
    private CharacterController m_character;

    [OdinSerialize]
    private Dictionary<string, UnityAction> m_charCommands = new Dictionary<string, UnityAction>();

    [OdinSerialize]
    private Dictionary<string, UnityAction> m_itemCommnads = new Dictionary<string, UnityAction>();

    private void Awake()
    {
        m_character = GetComponent<CharacterController>();
    }

    private void OnEnable() => EventManager.StartListening<string>(GameEvents.ON_INPUT_KEY_FINISH, CheckCommand);

    private void OnDisable() => EventManager.StopListening<string>(GameEvents.ON_INPUT_KEY_FINISH, CheckCommand);

    /// <summary>
    /// Both tables are checked separately, so a key found in each runs the character action first
    /// and then the item action; a key found in neither does nothing.
    /// </summary>
    private void CheckCommand(string _key)
    {
        if (m_charCommands.ContainsKey(_key))
            m_charCommands[_key].Invoke();

        if (m_itemCommnads.ContainsKey(_key))
            m_itemCommnads[_key].Invoke();
    }

    private void OnTriggerEnter2D(UnityEngine.Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Interactable"))
        {
            m_character.Stop();
        }

        var interactable = collision.GetComponent<InteractableObject>();
        if (interactable == null)
            return;

        foreach (var item in interactable.InteractionData)
        {
            // A key shared by overlapping interactables keeps the last one's command.
            m_itemCommnads[item.Key] = item.Value;
        }
    }

    private void OnTriggerExit2D(UnityEngine.Collider2D other)
    {
        // Clears every item command, including ones added by other interactables the character may
        // still overlap.
        m_itemCommnads.Clear();
    }
}
