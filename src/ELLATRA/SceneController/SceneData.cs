/*
 * Names a scene and its LoadSceneMode for SceneController, plus a runtime completion callback that
 * SceneController sets on each request.
 */
using ELLATRA.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ELLATRA.SceneController
{
   [CreateAssetMenu(menuName = "SceneManager/SceneData",fileName = "New SceneData")]
   public class SceneData : ScriptableObject
    {
        [SerializeField]private LoadSceneMode m_loadMode;

        [SerializeField]private string m_sceneName;

        /// <summary>
        /// Not serialized, so it holds only what the last RequestingLoadScene call assigned during
        /// this session.
        /// </summary>
        private System.Action m_onLoadingScene;

        private GameState m_endLoadingState;

        public string SceneName
        {
            get { return m_sceneName; }
            set { m_sceneName = value; }
        }

        public GameState EndLoadingState => m_endLoadingState;
        public LoadSceneMode LoadMode => m_loadMode;

        public System.Action OnLoadingScene
        {
            get { return m_onLoadingScene; }
            set { m_onLoadingScene = value; }
        }

    }
}
