/*
 * Buys m_quantity copies of a ticket pack with in-game currency, paying Price for each copy. Each
 * pass checks funds, gives one pack ticket, gives every item listed in the pack and then takes the
 * price. Each item name is looked up first as a ticket and then as a currency. A failing pass
 * makes the result false, but later passes still run, and one Success or Fail is raised at the
 * end.
 */
namespace Market
{
	public class TransactionVirtualPack : ITransaction
	{
		private float m_price;

		private int m_quantity;
		
		private TicketPack m_ticket;
		
		private Currency m_currency;
		
		private bool m_buyOnce;
		
		public event TransactionHandler Success;
		
		public event TransactionHandler Fail;
		
		public TransactionVirtualPack(float price, int quantity, TicketPack ticket, Currency currency, bool buyOnce)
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
			
			// The float setter truncates toward zero, so 2.9 becomes 2.
			set { m_quantity = (int) value; }
		}
		
		public Ticket Ticket
		{
			get { return m_ticket; }
			
			// A Ticket that is not a TicketPack makes this cast throw InvalidCastException.
			set { m_ticket = (TicketPack) value; }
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
		
		public bool Excecute()
		{
			if (BuyOnce && Ticket.IsBought()) 
			{
				if (Fail != null) 
				{
					Fail (this);
				}
				return false;
			}

			bool b = true;

			for(int i = 0; i < m_quantity; i++)
			{
				if (Store.Instance.Enough (this.Exchange, this.Price)) {
					
					if (Store.Instance.Give(Ticket, 1))
					{
						foreach (PackItem item in m_ticket.Items)
						{
							// An item name that matches neither a ticket nor a currency is skipped
							// with no error.
							Ticket t = Store.Instance.FindTicket(item.item);
							if(t != null)
							{
								Store.Instance.Give(t, item.quantity);
							}
							else
							{
								Currency c = Store.Instance.FindCurrency(item.item);
								if(c != null)
								{
									Store.Instance.Give(c, item.quantity);
								}
							}
						}
						
						if(!Store.Instance.Take (this.Exchange, this.Price))
						{
							b = false;
						}
					}
					else
					{
						b = false;
					}
				}
				else
				{
					b = false;
				}
			}

			if (b)
			{
				if (Success != null)
					Success (this);
			}
			else
			{
				if (Fail != null)
					Fail (this);
			}
			
			return b;
		}
	}
}
