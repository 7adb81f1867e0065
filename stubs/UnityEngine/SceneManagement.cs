// Stand-in for the Unity engine's scene loading, which these machines lack: scenes are built by the
// host, by build index, and loaded at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Stand-in only: the host's scenes by build index; each builds its objects and returns the root ones.</summary>
        public static Func<GameObject[]>[] scenes;
        static Scene active;
        static int? next;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            next = sceneBuildIndex;
        }

        internal static void EndOfFrame()
        {
            if (next == null) return;
            List<GameObject> keep = PlayerLoop.kept.SelectMany(PlayerLoop.Tree).ToList();
            PlayerLoop.Remove(PlayerLoop.live.Where(g => !keep.Contains(g)).ToList());
            active.buildIndex = next.Value;
            next = null;
            PlayerLoop.Wake(scenes[active.buildIndex]());
        }
    }
}
