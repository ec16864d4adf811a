/*
 * Exposes a key-to-action table that CharacterCommands copies into its item commands when the
 * character enters this object's trigger. OnInteract only logs a message.
 */
using System.Collections.Generic;
using ELLATRA;
using Databox.OdinSerializer;
using UnityEngine;
using UnityEngine.Events;

public class InteractableObject : MonoBehaviour, Interactable
{
    public bool IsActive { get; set; }

    [OdinSerialize]
    private Dictionary<string, UnityAction> m_interactionData = new Dictionary<string, UnityAction>();
    public Dictionary<string, UnityAction> InteractionData { get => m_interactionData; }

    public void OnInteract()
    {
        Debug.Log("Interactiong...");
    }
}
