// Stand-in for the engine (UnityEngine): displays, gizmos and the Android bridge of this desktop machine.
using System;

namespace UnityEngine
{
    public class Display
    {
        /// One monitor.
        public static Display[] displays { get; } = { new Display() };

        public int systemWidth { get { return 1920; } }
        public int systemHeight { get { return 1080; } }
    }

    /// Editor drawing; nothing is drawn here.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    /// There is no Java VM on this machine: as the engine does off Android, every call throws.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw new Exception("JNI: Init'd AndroidJavaClass with null ptr!"); }
        public T Call<T>(string methodName, params object[] args) { throw new Exception("JNI: no Java VM"); }
        public T GetStatic<T>(string fieldName) { throw new Exception("JNI: no Java VM"); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
