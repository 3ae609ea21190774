// Stand-in for the DevToDev analytics SDK: events and payments are reported through Engine.Report, nothing is sent.
using System.Collections.Generic;
using System.Linq;

namespace DevToDev
{
    public class CustomEventParams
    {
        public List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

        // the SDK's string and int overloads in one
        public void AddParam(string key, object value)
        {
            parameters.Add(new KeyValuePair<string, object>(key, value));
        }
    }

    public static class Analytics
    {
        public static void CustomEvent(string eventName)
        {
            CustomEvent(eventName, new CustomEventParams());
        }

        public static void CustomEvent(string eventName, CustomEventParams eventParams)
        {
            UnityEngine.Engine.Report("analytics: devtodev " + eventName + string.Concat(eventParams.parameters.Select(p => " " + p.Key + "=" + p.Value)));
        }

        public static void InAppPurchase(string purchaseId, string purchaseType, int purchaseAmount, int purchasePrice, string purchaseCurrency)
        {
            UnityEngine.Engine.Report("analytics: devtodev inapp " + purchaseId + " type=" + purchaseType + " amount=" + purchaseAmount + " price=" + purchasePrice + " " + purchaseCurrency);
        }

        public static void RealPayment(string paymentId, float inAppPrice, string inAppName, string inAppCurrencyISOCode)
        {
            UnityEngine.Engine.Report("analytics: devtodev payment " + paymentId + " " + inAppName + " price=" + inAppPrice + " " + inAppCurrencyISOCode);
        }
    }
}
