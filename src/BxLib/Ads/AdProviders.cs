/*
 * Lists the ad networks a platform can target, numbered upward from zero, ending with none.
 */
namespace BxLib.Ads
{
    public enum AdProviders{
        adcolony = 0,
        applovin,
        admob,
        chartboost,
        facebook,
        startapp,
        vungle,
        heyzap,
        googleanalytics,
        unityads,
        inmobi,
        none
    }
}
