/*
 * Buys a car ticket for its price, quantity 1, in the given currency.
 */
using UnityEngine;

namespace Market {
    public class TransactionCar : TransactionVirtual {
        public TransactionCar(TicketCar ticket, Currency currency) : base(ticket.getPrice, 1, ticket, currency, true) {
        }
    }
}
