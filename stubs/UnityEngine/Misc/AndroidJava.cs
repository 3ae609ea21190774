// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass: no Java VM; calls are reported through Engine.Report.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        // A Java object result is a new stand-in named after the call; other results are unknown (default).
        protected T Result<T>(string name)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);
        }

        protected T Record<T>(string method, object[] args)
        {
            Engine.Report("android: " + className + "." + method + "(" + string.Join(", ", args) + ")");
            return Result<T>(className + "." + method);
        }

        public void Call(string method, params object[] args) { Record<object>(method, args); }

        public T Call<T>(string method, params object[] args) { return Record<T>(method, args); }

        public T GetStatic<T>(string field) { return Result<T>(className + "." + field); }

        public T CallStatic<T>(string method, params object[] args) { return Record<T>(method, args); }

        // names the object in the reported calls that take it
        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
