/*
 * Asset type, created from the Interactions create menu, that stores an action together with an
 * interaction key string.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "Interaction Data", menuName = "Interactions/ New Interaction Data")]
public class InteractionData : ScriptableObject
{
    [SerializeField] UnityAction m_action;
    [SerializeField] string m_interactionKey = " ";
}
