/*
 * Gives the screen edge for a banner; Bottom takes the value one.
 */
namespace BxLib.Ads
{
    public enum BannerPosition{
        Top = 0,
        Bottom 
    }
}
