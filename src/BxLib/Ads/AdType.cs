/*
 * Lists ad formats numbered from two, so the default value zero matches no member.
 */
namespace BxLib.Ads
{
    public enum AdType{
        Banner = 2,
        Interstitial = 3,
        Rewarded = 4,
        Native = 5 
    }
}
