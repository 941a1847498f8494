/*
 * An in-app purchase that turns ads off after the base success handling runs.
 */
using OnePF;

namespace Market {
    public class TransactionRemoveAds : TransactionIAP {
        public TransactionRemoveAds(Ticket ticket, bool buyOnce) : base(ticket, 1, buyOnce) { }

        protected override void PurchaseSucceded(Purchase obj) {
            base.PurchaseSucceded(obj);
            BxLib.Ads.BxAds.instance.SetAdsEnabled(false);
        }
    }
}
