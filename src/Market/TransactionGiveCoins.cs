/*
 * An in-app purchase that, on success, adds a fixed amount to a currency and turns ads off.
 */
using OnePF;
using UnityEngine;


namespace Market {
    public class TransactionGiveCoins : TransactionIAP {
        float _quantity;
        Currency m_currency;

        public TransactionGiveCoins(Ticket ticket, Currency c, float quantity) : base(ticket, 1, false){
            m_currency = c;
            _quantity = quantity;  
        }

        /// <summary>
        /// Coins are added before the base handling runs, then ads are disabled.
        /// </summary>
        protected override void PurchaseSucceded (Purchase obj){
            Store.Instance.Give(m_currency, _quantity); 
            base .PurchaseSucceded (obj);
            BxLib.Ads.BxAds.instance.SetAdsEnabled (false);
        }
    }
}
