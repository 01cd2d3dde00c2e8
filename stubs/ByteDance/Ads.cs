// Stand-in for the ad SDK's ad types (ByteDance.Union): the SDK is served by no registry and no ad service is
// reached here. The game's listener interfaces name these types; nothing in the game creates or calls them.
namespace ByteDance.Union
{
    public sealed class BannerAd
    {
    }

    public sealed class DrawFeedAd
    {
    }

    public sealed class ExpressAd
    {
    }

    public sealed class FeedAd
    {
    }

    public sealed class InteractionAd
    {
    }

    public sealed class NativeAd
    {
    }

    public sealed class SplashAd
    {
    }
}
