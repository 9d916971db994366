// Stand-in for the Unity engine that hosts the KSP mod: only the members the mod calls, as plain
// state that the host (a test or the example) sets and reads. It renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>What Destroy was called on, for the host to read.</summary>
        public static readonly List<Object> Destroyed = new List<Object>();

        public static void Destroy(Object obj) => Destroyed.Add(obj);
    }

    public class MonoBehaviour : Object
    {
        public static void print(object message) => Console.WriteLine(message);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Texture2D : Object
    {
        public string File;
    }
}
