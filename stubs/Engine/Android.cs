// Stand-in for the Android side (UnityEngine.AndroidJavaClass): plain. Every call is logged as
// "Android: class.method(args)"; CallStatic<T> answers from Answers (filled by the start, keyed by
// method name), or default(T) when the start gave no answer.
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return Answers.TryGetValue(methodName, out object answer) ? (T)answer : default(T);
        }

        void Log(string methodName, object[] args)
        {
            Loop.Log("Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }
}
