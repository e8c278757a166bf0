// Stand-in for the game engine's scene manager (UnityEngine.SceneManagement): a load takes effect at
// the next frame, and the start builds the scene of that name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static AsyncOperation pendingOperation;

        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }

        /// <summary>Loaded at a frame once allowSceneActivation is true; until then progress stays at 0.9.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pendingOperation = new AsyncOperation { scene = sceneName };
            return pendingOperation;
        }
        internal static void Activate(AsyncOperation operation) { pendingOperation = operation; }

        internal static void LoadPending()
        {
            AsyncOperation op = pendingOperation;
            if (op != null && op.activate && !op.isDone)
            {
                pendingOperation = null;
                Engine.LoadNow(op.scene);
                op.isDone = true;
            }
            if (Engine.pendingScene != null)
            {
                string s = Engine.pendingScene;
                Engine.pendingScene = null;
                Engine.LoadNow(s);
            }
        }
    }
}
