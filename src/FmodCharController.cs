/*
 * Plays the FMOD footstep event once at this object's current position on each PlayFootstep call.
 */
using FMODUnity;
using UnityEngine;

public class FmodCharController : MonoBehaviour
{
    [SerializeField, EventRef] private string m_footsteps = " ";

    public void PlayFootstep()
    {
        RuntimeManager.PlayOneShot(m_footsteps, transform.position);
    }
}
