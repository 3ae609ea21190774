/// <summary>
/// Signature for handlers that take a YandexAppMetricaConfig and return nothing.
/// </summary>
public delegate void ConfigUpdateHandler(YandexAppMetricaConfig config);
