/*
 * Buys a ticket with real money through OpenIAB. Excecute subscribes to IAPListener and starts the
 * purchase, and true only means that the request was sent. The outcome arrives later through the
 * three handlers, and each of them removes all three subscriptions once it acts. Price and
 * Exchange are fixed at 0 and null.
 */
using OnePF;

namespace Market
{
	public class TransactionIAP : ITransaction
	{
		
		public event TransactionHandler Success;
		public event TransactionHandler Fail;
		
		protected float m_quantity;
		
		protected Ticket m_ticket;

		private bool m_buyOnce;
		
		public TransactionIAP(Ticket ticket, float quantity, bool buyOnce)
		{
			this.m_ticket = ticket;
			this.m_buyOnce = buyOnce;
			this.m_quantity = quantity;
		}
		
		public float Price
		{
			get { return 0; }
			
			set {}
		}
		
		public float Quantity
		{
			get { return m_quantity; }
			
			set { m_quantity = value; }
		}
		
		public Ticket Ticket
		{
			get { return m_ticket; }
			
			set { m_ticket = value; }
		}
		
		public Currency Exchange
		{
			get { return null; }
			
			set {}
		}
		
		public bool BuyOnce
		{
			get { return m_buyOnce; }
			
			set { m_buyOnce = value; }
		}
		
		public virtual bool Excecute()
		{
			if (BuyOnce && Ticket.IsBought()) 
			{
				if (Fail != null) 
				{
					Fail (this);
				}
				return false;
			}

			// A ticket that is not IAP returns false and raises no event.
			if(Ticket.IsIAP())
			{
				IAPListener.Instance.PurchaseSucceded += PurchaseSucceded;
				IAPListener.Instance.PurchaseFailed += PurchaseFailed;
				IAPListener.Instance.BillingNotSupported += BillingNotSupported;
				OpenIAB.purchaseProduct(Ticket.IdIAP, string.Empty);
				return true;
			}
			
			return false;
		}
		
		protected virtual void PurchaseSucceded(Purchase obj)
		{
			// Results for other SKUs are ignored and the subscriptions stay in place, so this
			// transaction keeps waiting for its own product.
			if(obj == null || obj.Sku != Ticket.IdIAP)
				return;

			// Repeatable items are consumed so they can be bought again; buy-once items stay
			// owned.
			if(!BuyOnce)
				OpenIAB.consumeProduct(obj);

			// If Store.Give fails, neither event fires, but the handlers are still removed.
			if(Store.Instance.Give(Ticket, Quantity))
			{
				if(Success != null)
					Success(this);
			}
			IAPListener.Instance.PurchaseSucceded -= PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed -= PurchaseFailed;
			IAPListener.Instance.BillingNotSupported -= BillingNotSupported;
		}
		
		protected virtual void PurchaseFailed(string obj)
		{
			if(Fail != null)
				Fail(this);
			IAPListener.Instance.PurchaseSucceded -= PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed -= PurchaseFailed;
			IAPListener.Instance.BillingNotSupported -= BillingNotSupported;
		}
		
		protected virtual void BillingNotSupported(string obj)
		{
			if(Fail != null)
				Fail(this);
			IAPListener.Instance.PurchaseSucceded -= PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed -= PurchaseFailed;
			IAPListener.Instance.BillingNotSupported -= BillingNotSupported;
		}
	}
}
