/*
 * Pairs the current scene with the ordered level list; currentLevelIndex finds the current scene
 * by SceneName and returns -1 when it is not in the list.
 */
using ELLATRA.SceneController;
using System;
using System.Collections.Generic;

[Serializable]
public class GameLevel
{
    public int currentLevelIndex
    {
        get
        {
           return gameLevels.FindIndex(x => x.SceneName == currentLevel.SceneName);
        }
    }
    public SceneData currentLevel;
    public List<SceneData> gameLevels;
}
