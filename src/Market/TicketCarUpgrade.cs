/*
 * A ticket for one upgrade of one car type with a current level and a price per level; the id
 * joins the car number and an upgrade letter. The level is saved alongside the base fields and is
 * raised by TransactionUpgrade or set directly by Store.
 */
using System;
using UnityEngine;

namespace Market {
    [Serializable]
    public class TicketCarUpgrade : Ticket {
        [SerializeField]
        private ePlayerCarType m_carType;
        [SerializeField]
        private eUpgradeType m_upgradeType;
        [SerializeField]
        private int m_upgradeLevel;
        [SerializeField]
        int[] m_price;

        /// <summary>
        /// Example: car value 1 with Brake gives "C1B"; an upgrade type with no letter keeps '0',
        /// giving "C10".
        /// </summary>
        public TicketCarUpgrade(ePlayerCarType carType, eUpgradeType upgradeType, int upgradeLevel) : base(string.Empty, string.Empty, string.Empty, string.Empty, 1){
            char c = '0';
            if (upgradeType == eUpgradeType.Engine) {
                c = 'E';
            } else if (upgradeType == eUpgradeType.Brake) {
                c = 'B';
            } else if (upgradeType == eUpgradeType.Handling) {
                c = 'H';
            }
            m_id = "C" + (int)carType + c;
            this.m_idIAP = m_id;
            m_carType = carType;
            m_upgradeType = upgradeType;
            m_upgradeLevel = upgradeLevel;
        }

        public ePlayerCarType carType { get { return this.m_carType; } }

        public eUpgradeType upgradeType { get { return this.m_upgradeType; } }

        public int upgradeLevel {
            get {
                return this.m_upgradeLevel;
            }
            set {
                this.m_upgradeLevel = value;
            }
        }

        /// <summary>
        /// Price for the current level, e.g. level 0 reads m_price[0]; it follows the level, so it
        /// changes after an upgrade.
        /// </summary>
        public int actualPrice { get { return this.m_price[this.m_upgradeLevel]; } }

        public override SimpleJSON.JSONNode Node() {
            SimpleJSON.JSONNode node = base.Node();
            node["Car"] = ((int)carType).ToString();
            node["Upgrade Type"] = ((int)upgradeType).ToString();
            node["Upgrade Level"] = upgradeLevel.ToString();
            return node;
        }

        /// <summary>
        /// Restores car, type and level from the node after the base fields.
        /// </summary>
        public override void Parse(SimpleJSON.JSONNode node) {
            base.Parse(node);
            if (node != null) {
                m_carType = (ePlayerCarType)node["Car"].AsInt;
                m_upgradeType = (eUpgradeType)node["Upgrade Type"].AsInt;
                m_upgradeLevel = node["Upgrade Level"].AsInt;
            }
        }
    }
}
