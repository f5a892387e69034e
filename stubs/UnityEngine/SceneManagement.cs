// A plain stand-in for the Unity engine, which is not rebuilt: loading a scene from the builder
// that the host registered for its build index.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;

        public GameObject[] GetRootGameObjects() => GameObject.loaded.FindAll(o => o.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        //what builds each scene, by build index, registered by the host
        public static readonly Dictionary<int, System.Action> builders = new Dictionary<int, System.Action>();

        static int active;
        static int? pending;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        //done after the current frame
        public static void LoadScene(int buildIndex) => pending = buildIndex;

        //drops the loaded scene's objects and builds the pending scene anew
        internal static void LoadPending()
        {
            if (pending is int buildIndex)
            {
                pending = null;
                active = buildIndex;
                GameObject.loaded.Clear();
                builders[buildIndex]();
            }
        }
    }
}
