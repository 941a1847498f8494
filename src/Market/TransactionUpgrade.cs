/*
 * Buys one upgrade level with a virtual currency at the price for the level held at construction.
 */
using UnityEngine;

namespace Market {
    public class TransactionUpgrade : TransactionVirtual {
        public TransactionUpgrade(TicketCarUpgrade ticket, Currency currency) : base(ticket.actualPrice, 1, ticket, currency, false) {
        }
        /// <summary>
        /// The level goes up only when the base purchase succeeds; the price was fixed from
        /// actualPrice in the constructor, before this increment.
        /// </summary>
        public override bool Excecute() {
            if (base.Excecute()) {
                TicketCarUpgrade carUpgrade = (TicketCarUpgrade)Ticket;
                carUpgrade.upgradeLevel++;
                return true;
            }
            return false;
        }
    }
}
