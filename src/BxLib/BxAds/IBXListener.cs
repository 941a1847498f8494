/*
 * Declares callbacks for the closing of several kinds of ad, a rewarded close with a state string,
 * and a consent result with changed, current and restart flags.
 */
namespace BxLib.BxAds
{
    public interface IBXListener
    {

        void onAdLoadClosed();

        void onAdWinClosed();

        void onAdLoseClosed();

        void onAdExitClosed();

        void onAdRewardedClosed(string state);

        void onConsentResult(bool hasChanged, bool currentValue, bool restartApp);

    }
}
