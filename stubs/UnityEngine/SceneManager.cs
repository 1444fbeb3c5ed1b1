// Part of the stand-in for the Unity engine, which can't be had here.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Destroys every live object, as Unity's scene load does, then builds the new scene.
        /// </summary>
        public static void LoadScene(Action build)
        {
            foreach (GameObject go in GameObject.live.ToList()) Object.Destroy(go);
            build();
        }
    }
}
