/*
 * Lists reasons an ad request can fail, which error callbacks receive together with a message
 * string.
 */
namespace BxLib.Ads
{
    public enum BxAdsErrorCode {
        Unknown = 0,
        PlacementCustomCondition,
        AdsDisabled,
        CacheNull,
        NoFill,
        NetworkProviderNull,
        Timeout,
    }
}
