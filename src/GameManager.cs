/*
 * Listens for ON_LEVEL_END while enabled and asks the SceneController to load the next level, and
 * the game state becomes GameWin when that call returns false. ChangeGameState stores the new
 * state and raises the matching event. MainMenu and LevelTransiction raise no event.
 */
using ELLATRA;
using ELLATRA.SceneController;
using ELLATRA.Utils;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    [SerializeField]
    GameState m_gameState;

    private void OnEnable()
    {
        EventManager.StartListening(GameEvents.ON_LEVEL_END, OnLevelEnd);
    }

    private void OnDisable()
    {
        EventManager.StopListening(GameEvents.ON_LEVEL_END, OnLevelEnd);
    }

    public void OnLevelEnd()
    {
        // A false result from LoadNextGameLevel is the only path into a state change in this
        // class.
        if (!Singleton<SceneController>.Instance.LoadNextGameLevel())
        {
            ChangeGameState(GameState.GameWin);
        }
    }

    private void ChangeGameState(GameState _nextGameState)
    {
        m_gameState = _nextGameState;

        switch (m_gameState)
        {
            case GameState.Running:
                OnGameRunning();
                break;
            case GameState.Pause:
                OnGamePause();
                break;
            // GameWin goes through OnGameOver, which raises ON_GAME_PAUSE.
            case GameState.GameWin:
                OnGameOver();
                break;
            case GameState.MainMenu:
            case GameState.LevelTransiction:
            default:
                break;
        }
    }

    private void OnGameRunning()
    {
        EventManager.TriggerEvent(GameEvents.ON_GAME_RUNING);
    }

    private void OnGamePause()
    {
        EventManager.TriggerEvent(GameEvents.ON_GAME_PAUSE);
    }

    private void OnGameOver()
    {
        EventManager.TriggerEvent(GameEvents.ON_GAME_PAUSE);
    }
}
