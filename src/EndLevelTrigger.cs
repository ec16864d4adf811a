/*
 * Raises ON_LEVEL_END whenever any collider enters this object's 2D trigger.
 */
using ELLATRA;
using UnityEngine;

public class EndLevelTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        EventManager.TriggerEvent(GameEvents.ON_LEVEL_END);       
    }
}
