/*
 * Describes a purchase with a price, a quantity, a Ticket, an Exchange currency and a buy-once
 * flag.
 */
namespace Market {
    public interface ITransaction {
        event TransactionHandler Success;
        event TransactionHandler Fail;
    
        float Price { get; set; }
        float Quantity { get; set; }
    
        Ticket Ticket { get; set; }
        Currency Exchange { get; set; }
    
        bool BuyOnce { get; set; }
        bool Excecute();
    }
}

namespace Market 
{
    /// <summary>
    /// Success and Fail handlers receive an ITransaction as their only argument.
    /// </summary>
    public delegate void TransactionHandler (ITransaction transaction);
}
