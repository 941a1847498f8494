/*
 * Buys a ticket with in-game currency at a total cost of Price times Quantity in the Exchange
 * currency. Excecute checks the buy-once rule, then checks funds, gives the ticket and takes
 * payment. It raises Success only when all three steps succeed and Fail otherwise.
 */
namespace Market
{
	public class TransactionVirtual : ITransaction
	{
		private float m_price;
		
		private float m_quantity;
		
		private Ticket m_ticket;
		
		private Currency m_currency;

		private bool m_buyOnce;
		
		public event TransactionHandler Success;
		
		public event TransactionHandler Fail;

		public TransactionVirtual(float price, float quantity, Ticket ticket, Currency currency, bool buyOnce)
		{
			this.m_price = price;
			this.m_currency = currency;
			this.m_quantity = quantity;
			this.m_ticket = ticket;
			this.m_buyOnce = buyOnce;
		}

		public float Price
		{
			get { return m_price; }
			
			set { m_price = value; }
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
			get { return m_currency; }
			
			set { m_currency = value; }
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

			bool b = false;
			
			// For example, price 50 with quantity 3 asks Enough about 150 before anything is
			// given.
			if (Store.Instance.Enough (this.Exchange, this.Price * this.Quantity)) {

				// The ticket is given before payment is taken; if Take then fails, the ticket
				// stays given while Fail is raised.
				if (Store.Instance.Give(Ticket, Quantity))
				{
					if(Store.Instance.Take (this.Exchange, this.Price * this.Quantity))
					{
						if (Success != null)
							Success (this);
						
						b = true;
					}
					
				}
			}
			
			if (!b) {
				if (Fail != null)
					Fail (this);

				return false;
			}

			return true;
		}
	}
}
