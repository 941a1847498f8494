/*
 * A serializable currency with an id, a name and a stock amount; only the stock is written to and
 * read back from the save JSON, so the id and name come from the inspector setup.
 */
using System;
using UnityEngine;

namespace Market {
    [Serializable]
    public class Currency : IItemStorageable {

        [SerializeField]
        protected string m_id;
        [SerializeField]
        protected float m_stock;
        [SerializeField]
        protected string m_name;

        public Currency(string id, float stock, string name) {
            this.m_id = id;
            this.m_stock = stock;
            this.m_name = name;
        }

        public string Id { get { return this.m_id; } set { this.m_id = value; } }
        public float Stock { get { return this.m_stock; } set { this.m_stock = value; } }
        public string Name { get { return this.m_name; } set { this.m_name = value; } }

        /// <summary>
        /// Only Stock is stored, as a string, under "Stock"; Store.Save keys this node by the
        /// currency's Id, so the Id is not repeated inside it.
        /// </summary>
        public virtual SimpleJSON.JSONNode Node() {
            SimpleJSON.JSONClass rootNode = new SimpleJSON.JSONClass();
            rootNode["Stock"] = Stock.ToString();
            return rootNode;
        }
        /// <summary>
        /// A null node leaves the current stock untouched, so a missing save keeps the value set in
        /// the inspector.
        /// </summary>
        public virtual void Parse(SimpleJSON.JSONNode node) {
            if (node == null) {
                return;
            }
            Stock = node["Stock"].AsFloat;
        }
    }
}
