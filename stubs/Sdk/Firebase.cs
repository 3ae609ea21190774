// Stand-in for the Firebase SDK (Analytics, Messaging): events are reported through Engine.Report, nothing is sent.
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string name;
        public object value;

        // the SDK's string and long overloads in one
        public Parameter(string parameterName, object parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            UnityEngine.Engine.Report("analytics: firebase " + name + string.Concat(parameters.Select(p => " " + p.name + "=" + p.value)));
        }
    }
}

namespace Firebase.Messaging
{
    // Only imported by src; no message arrives.
    public static class FirebaseMessaging
    {
    }
}
