/*
 * Groups several transactions and runs them together. Excecute subscribes to each child's events
 * and runs the children in order. The group's Success fires once the number of child successes
 * reaches the number of children. Any child Fail raises the group's Fail at once. The ITransaction
 * properties are fixed placeholders.
 */
using System.Collections.Generic;

namespace Market
{
	public class TransactionMultiple : ITransaction
	{
		public event TransactionHandler Success;

		public event TransactionHandler Fail;

		private ITransaction[] m_transactions;


		private int m_successN;

		public TransactionMultiple(IEnumerable<ITransaction> transactions)
		{
			m_successN = 0;
			SetTransactions(transactions);
		}

		/// <summary>
		/// Counts and then copies, so transactions is enumerated twice; setting Transactions
		/// replaces the array but leaves m_successN unchanged.
		/// </summary>
		protected void SetTransactions(IEnumerable<ITransaction> transactions)
		{
			int n = 0;
			foreach (ITransaction t in transactions) 
			{
				n ++;
			}
			m_transactions = new ITransaction[n];
			n = 0;
			
			foreach (ITransaction t in transactions) 
			{
				m_transactions[n++] = t;
			}
		}

		public float Price 
		{
			get { return 0; }
			
			set {}
		}

		public float Quantity 
		{
			get { return 0; }
			
			set {}
		}

		public Ticket Ticket 
		{
			get { return null; }
			
			set {}
		}
		
		public Currency Exchange
		{
			get { return null; }
			
			set {}
		}

		public bool BuyOnce
		{
			get { return false; }
			
			set {}
		}

		public ITransaction[] Transactions
		{
			get { return m_transactions; }
			
			set { SetTransactions(value); }
		}
		
		public bool Excecute()
		{
			// Returns true only if every child returned true, yet every child still runs after one
			// fails.
			bool b = true;
			foreach (ITransaction t in m_transactions) 
			{
				t.Success += new TransactionHandler (TransactionSuccess);
				t.Fail += new TransactionHandler (TransactionFail);
				if(!t.Excecute())
					b = false;
			}

			return b;
		}

		private void TransactionFail(ITransaction transaction)
		{
			if (Fail != null) 
			{
				Fail(this);
			}
		}

		private void TransactionSuccess(ITransaction transaction)
		{
			// With 3 children, Success fires on the third child success; asynchronous children
			// such as IAP purchases can report after Excecute has returned.
			m_successN ++;
			
			if (m_successN >= m_transactions.Length)
			{
				if(Success != null)
					Success(this);
			}
		}
	}
}
