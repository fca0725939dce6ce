// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement), for running the game without the engine.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // As in Unity the load completes in the next frame: the scene's objects go, then the game's one scene
        // (build index 0) is built anew by the host's Host.Program.BuildScene.
        public static void LoadScene(int sceneBuildIndex)
        {
            new SceneLoad();
        }

        private class SceneLoad : AsyncOperation
        {
            protected override void OnCompleted()
            {
                foreach (var root in Engine.roots.ToArray())
                {
                    Object.DestroyImmediate(root);
                }

                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var buildScene = assembly.GetType("Host.Program")?.GetMethod("BuildScene");
                    if (buildScene != null)
                    {
                        buildScene.Invoke(null, null);
                        return;
                    }
                }

                Debug.LogError("LoadScene: no Host.Program.BuildScene builds the scene");
            }
        }
    }
}
