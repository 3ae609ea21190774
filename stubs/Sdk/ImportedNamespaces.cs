// Stand-in for SDK names that src imports without using any member: the ad-network namespaces of
// src/MenuManager.Update.cs (PubnativeLite / HyBid, bn.Models.*, GameAppEvents) and the alias target
// Facebook.Unity.Event of src/MenuManager.BoostersLocations.cs: one empty type each so the imports resolve.

namespace PubnativeLite
{
    public static class HyBid
    {
    }
}

namespace bn.Models.Factory
{
    public static class ModelFactory
    {
    }
}

namespace bn.Models.Config
{
    public class ModelConfig
    {
    }
}

namespace bn.Models.Response
{
    public class ModelResponse
    {
    }
}

namespace GameAppEvents
{
    public static class GameAppEvent
    {
    }
}

namespace Facebook.Unity
{
    public class Event
    {
    }
}
