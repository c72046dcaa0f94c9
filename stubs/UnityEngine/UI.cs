// Stands in for the Unity engine's UI and scene loading, with only what the scripts of src/ and the example call.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool selected;
        /// <summary>
        /// Selecting never clears another button here. In Unity, one object is selected at a time.
        /// </summary>
        public void Select() => selected = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Stand-in only: the host's scene builders by build index, and the index loaded.
        public static Action[] scenes;
        public static int scene = -1;
        static int next = -1;

        public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;

        // At the end of the frame every object goes and the next scene is built.
        internal static void Load()
        {
            if (next < 0)
                return;
            GameObject.all.Clear();
            PlayerLoop.runs.Clear();
            PlayerLoop.touching.Clear();
            scene = next;
            next = -1;
            scenes[scene]();
        }
    }
}
