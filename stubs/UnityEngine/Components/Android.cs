// Stand-in for Unity's AndroidJavaClass and AndroidJavaObject, the device: Unity is served by no registry and
// there is no Java VM here. Each call is logged as "AndroidJava <class> <method> (<args>)"; an object result is
// a new AndroidJavaObject named after the member, any other result is the type's default.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args) { Log(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(methodName, args); }
        public T GetStatic<T>(string fieldName) { return Result<T>(fieldName, new object[0]); }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return m_ClassName;
        }

        private void Log(string member, object[] args)
        {
            Debug.Log("AndroidJava " + m_ClassName + " " + member + " (" + string.Join(", ", args) + ")");
        }

        private T Result<T>(string member, object[] args)
        {
            Log(member, args);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(member);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
