/*
 * Sells a pack for real money through OpenIAB. When the purchase for the pack's SKU succeeds, the
 * pack ticket is given once and then each item transaction runs in order. It subscribes to
 * IAPListener in its constructor, not in Excecute, and no handler here removes those
 * subscriptions.
 */
using System.Collections.Generic;
using OnePF;

namespace Market
{
	public class TransactionIAPPack : ITransaction
	{
		
		public event TransactionHandler Success;
		public event TransactionHandler Fail;

		protected Ticket m_ticket;

		protected ITransaction[] m_items;
		
		private bool m_buyOnce;
		
		public TransactionIAPPack(Ticket ticket, IEnumerable<ITransaction> items, bool buyOnce)
		{
			this.m_ticket = ticket;
			this.m_buyOnce = buyOnce;
			
			// Two passes copy the sequence into an array, the first to count and the second to
			// fill, so items is enumerated twice.
			int n = 0;
			foreach (ITransaction t in items) 
			{
				n ++;
			}
			m_items = new ITransaction[n];
			n = 0;
			
			foreach (ITransaction t in items) 
			{
				m_items[n++] = t;
			}

			IAPListener.Instance.PurchaseSucceded += PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed += PurchaseFailed;
			IAPListener.Instance.BillingNotSupported += BillingNotSupported;
		}
		
		public float Price
		{
			get { return 0; }
			
			set {}
		}
		
		public float Quantity
		{
			// Quantity is always 1, so the pack ticket is granted once per purchase.
			get { return 1; }
			
			set {}
		}
		
		public Ticket Ticket
		{
			get { return m_ticket; }
			
			set { m_ticket = value; }
		}

		public ITransaction[] Items
		{
			get { return m_items; }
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

			if(Ticket.IsIAP())
			{
				OpenIAB.purchaseProduct(Ticket.IdIAP, string.Empty);
				return true;
			}
			
			return false;
		}
		
		protected virtual void PurchaseSucceded(Purchase obj)
		{
			if(obj == null || obj.Sku != Ticket.IdIAP)
				return;

			// The items' return values are ignored; Success fires after all of them have run.
			if(Store.Instance.Give(Ticket, Quantity))
			{
				foreach(ITransaction t in m_items)
				{
					t.Excecute ();
				}

				if(Success != null)
					Success(this);
			}
		}
		
		/// <summary>
		/// Any purchase failure raises Fail, since the error carries no SKU to match against this
		/// pack.
		/// </summary>
		protected virtual void PurchaseFailed(string obj)
		{
			if(Fail != null)
				Fail(this);
		}
		
		protected virtual void BillingNotSupported(string obj)
		{
			if(Fail != null)
				Fail(this);
		}
	}
}
