/*
 * Loads scenes one at a time from a queue, polled each frame by a singleton MonoBehaviour.
 * RequestingLoadScene attaches an optional completion callback to a SceneData and enqueues it.
 * Update then drives ManagerLoadingScene, which starts an async load for the queue head and waits
 * for it to finish. When it finishes, the entry is dequeued, its callback and the static
 * OnLoadingSceneComplete event fire, and the next entry starts on a later frame. LoadNextGameLevel
 * chains the fade scene and the next level of the GameLevel asset through such a callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ELLATRA.Utils;
using System;

namespace ELLATRA.SceneController
{
    public class SceneController : Singleton<SceneController>
    {
        [SerializeField]public SceneData m_mainScene;

        [SerializeField]public SceneData m_fadeScene;

        /// <summary>
        /// Holds pending loads. The head stays in the queue while it loads and is removed only when
        /// its operation is done.
        /// </summary>
        Queue<SceneData> m_sceneToLoad = new Queue<SceneData>();

        AsyncOperation m_loadingScene = null;

        [SerializeField]private GameLevel m_sceneLevel;
        public delegate void LoadingSceneComplete();

        public static event LoadingSceneComplete OnLoadingSceneComplete;

        public GameLevel SceneLevel => m_sceneLevel;

        public static string CurrentScene => SceneManager.GetActiveScene().path;

        private SceneData currentScene;
        private void Start()
        {
            // Matches by scene path, because CurrentScene returns the active scene's path. With no
            // match, currentLevel is null and LoadNextGameLevel starts at index 0.
            m_sceneLevel.currentLevel = m_sceneLevel.gameLevels.Find(x => x.SceneName == CurrentScene);
        }

        private void Update()
        {
            if (m_sceneToLoad == null) return;

            if (m_sceneToLoad.Count > 0)
            {
                ManagerLoadingScene();
            }
        }

        public void RequestingLoadScene(SceneData _scene,Action _onLoadingDone = null)
        {
            // The callback is stored on the shared SceneData asset, not per request. Queuing the
            // same asset twice before it loads leaves both entries with the latest callback.
            _scene.OnLoadingScene = _onLoadingDone;
            m_sceneToLoad.Enqueue(_scene);
        }

        public void ReloadCurrentScene()
        {
            RequestingLoadScene(m_sceneLevel.currentLevel);
        }

        public void LoadMainScene()
        {
            RequestingLoadScene(m_mainScene);
        }

        public void UnloadScene(string sceneName)
        {
            SceneManager.UnloadScene(sceneName);
        }
        private void ManagerLoadingScene()
        {
            // With no load in progress, this starts the queue head; polling resumes next frame.
            if (m_loadingScene == null)
            {
                currentScene = m_sceneToLoad.Peek();
                m_loadingScene = LoadScene(currentScene);
                return;
            }
            else if (m_loadingScene != null)
            {
                // Unity stops reporting progress near 0.9 while activation is held back, so this
                // threshold releases activation at that point.
                if(m_loadingScene.progress >= 0.89f)
                {
                    m_loadingScene.allowSceneActivation = true;
                }

                if(m_loadingScene.isDone)
                {
                    // Dequeuing before the callback means a callback that queues another scene, as
                    // LoadNextGameLevel's does, appends behind a finished entry. That load starts
                    // on a later frame, once m_loadingScene is cleared.
                    var OnLoadingDone = m_sceneToLoad.Dequeue().OnLoadingScene;
                    if(OnLoadingDone != null)
                    {
                        OnLoadingDone();
                    }

                    if(OnLoadingSceneComplete != null)
                    {
                        OnLoadingSceneComplete.Invoke();
                    }

                    
                    m_loadingScene = null;
                }
            }
        }

        private AsyncOperation LoadScene(SceneData _data)
        {
            Application.backgroundLoadingPriority = ThreadPriority.Low;

            return SceneManager.LoadSceneAsync(_data.SceneName,_data.LoadMode);
        }

        private void RemoveScene(SceneData _data)
        {
            SceneManager.UnloadSceneAsync(_data.SceneName);
        }

        /// <summary>
        /// Loads the fade scene first. Its callback unloads every other scene, advances
        /// currentLevel and queues the real level behind the fade. Answers false, loading nothing,
        /// when there is no next level.
        /// </summary>
        public bool LoadNextGameLevel()
        {
            // Example: with 4 levels, currentLevel at index 2 gives 3, and at index 3 gives 4,
            // which fails the check below. A currentLevel not in the list gives FindIndex -1,
            // hence 0.
            int nextLevelIndex = m_sceneLevel.currentLevel == null ? 0 : m_sceneLevel.gameLevels.FindIndex(x => x.SceneName == m_sceneLevel.currentLevel.SceneName) + 1;

            if (nextLevelIndex >= m_sceneLevel.gameLevels.Count)
                return false;

            RequestingLoadScene(m_fadeScene,()=> {
                                                     CleanOtherScene();

                    m_sceneLevel.currentLevel = m_sceneLevel.gameLevels[nextLevelIndex];

                  RequestingLoadScene(m_sceneLevel.currentLevel); });

            return true;
        }

        private void CleanOtherScene()
        {
            // Synchronously unloads every loaded scene whose name differs from the fade scene's,
            // leaving only the fade scene before the next level is queued.
            var scenes = SceneManager.GetAllScenes();
            for(int i = 0; i < scenes.Length; i++)
            {
                var scene = scenes[i];

                if (scene.name != m_fadeScene.SceneName)
                {
                    SceneManager.UnloadScene(scene);
                }
            }
        }
    }

       
}
