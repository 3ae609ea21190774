// Stand-in for Yandex AppMetrica: events are reported through Engine.Report, nothing is sent.
using System.Collections.Generic;
using System.Linq;

// named by src's ConfigUpdateHandler only
public struct YandexAppMetricaConfig
{
}

public class AppMetrica
{
    public static readonly AppMetrica Instance = new AppMetrica();

    public void ReportEvent(string message)
    {
        ReportEvent(message, new Dictionary<string, object>());
    }

    public void ReportEvent(string message, IDictionary<string, object> parameters)
    {
        UnityEngine.Engine.Report("analytics: appmetrica " + message + string.Concat(parameters.Select(p => " " + p.Key + "=" + p.Value)));
    }
}
