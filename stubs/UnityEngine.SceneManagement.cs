// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): only the members that the
// game's scripts call, and sceneLoaded, through which the host lays out the scene that loaded.
using System;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A loaded scene.
    /// </summary>
    public struct Scene
    {
        //-------------------------------------------------------------
        public string name { get; internal set; }
    }

    /// <summary>
    /// Loads scenes. A load finishes on the next frame: the objects of the scene in use are
    /// destroyed, the named scene becomes the active one, and sceneLoaded tells the host.
    /// </summary>
    public static class SceneManager
    {
        //-------------------------------------------------------------
        private static Scene activeScene;
        public static event Action<Scene> sceneLoaded;

        //-------------------------------------------------------------
        public static Scene GetActiveScene ()
        {
            return activeScene;
        }

        //-------------------------------------------------------------
        public static AsyncOperation LoadSceneAsync (string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.pendingLoad = () =>
            {
                Engine.UnloadScene();
                activeScene = new Scene { name = sceneName };
                operation.progress = 1f;
                operation.isDone = true;
                if (sceneLoaded != null)
                {
                    sceneLoaded(activeScene);
                }
            };
            return operation;
        }
    }
}
