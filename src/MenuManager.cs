/*
 * Menu button handlers: each one plays an FMOD one-shot. Selection has its own sound, start loads
 * the next level through SceneController, and exit quits the application.
 */
using ELLATRA.SceneController;
using ELLATRA.Utils;
using FMODUnity;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    [SerializeField, EventRef] private string m_interactionSFX;
    [SerializeField, EventRef] private string m_buttonSelectSFX;

    public void ButtonSelect()
    {
        RuntimeManager.PlayOneShot(m_buttonSelectSFX);
    }

    public void StartGame()
    {
        RuntimeManager.PlayOneShot(m_interactionSFX);
        Singleton<SceneController>.Instance.LoadNextGameLevel();
    }

    public void ExitGame()
    {
        RuntimeManager.PlayOneShot(m_interactionSFX);
        Application.Quit();
    }
}
