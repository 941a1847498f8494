/*
 * A ticket for one car type whose id is built from that type and also used as its IAP id; it
 * stores a price and saves the car type with the base fields.
 */
using System;
using UnityEngine;

namespace Market {
    [Serializable]
    public class TicketCar : Ticket {
        [SerializeField]
        private ePlayerCarType m_carType;
        [SerializeField]
        int m_price;
        /// <summary>
        /// Example: a car type with value 2 gets Id and IdIAP "C2" and a starting quantity of 1.
        /// </summary>
        public TicketCar(ePlayerCarType carType) : base(string.Empty, string.Empty, string.Empty, string.Empty, 1) {
            m_id = "C" + (int)carType;
            this.m_idIAP = m_id;
            m_carType = carType;
        }

        public ePlayerCarType carType { get { return this.m_carType; } }
        public int getPrice { get { return this.m_price; } }

        public override SimpleJSON.JSONNode Node() {
            SimpleJSON.JSONNode node = base.Node();
            node["Car"] = ((int)carType).ToString();
            return node;
        }

        /// <summary>
        /// The saved car type replaces the constructed one when a node is present.
        /// </summary>
        public override void Parse(SimpleJSON.JSONNode node) {
            base.Parse(node);
            if (node != null) {
                m_carType = (ePlayerCarType)node["Car"].AsInt;
            }
        }
    }
}
