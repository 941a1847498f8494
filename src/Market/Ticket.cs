/*
 * Defines the base purchasable ticket: ids, name, description, owned quantity and an equipped
 * flag, saved to and loaded from JSON nodes that Store keys by Id. Parse equips through
 * Store.Instance, so loading needs the store singleton. Tickets compare and hash by Id. TicketPack
 * adds a copied array of item and quantity pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Market {
    [Serializable]
    public class Ticket : IItemStorageable {
        [SerializeField]
        protected string m_id;
        [SerializeField]
        protected string m_idIAP;

        [SerializeField]
        protected string m_description;
        [SerializeField]
        protected string m_name;
        /// <summary>
        /// Without SerializeField this protected field is not serialized by Unity, so Equipped
        /// starts false and is only restored from the save file.
        /// </summary>
        protected bool m_equipped;
        [SerializeField]
        protected float m_quantity;

        public Ticket(string id, string inapId, string name, string description, float quantity) {
            m_id = id;
            m_idIAP = inapId;
            m_quantity = quantity;
            m_description = description;
            m_name = name;
            m_equipped = false;
        }

        public string Id { get { return this.m_id; } set { this.m_id = value; } }
        public string IdIAP { get { return this.m_idIAP; } set { this.m_idIAP = value; } }
        public string Description { get { return this.m_description; } set { this.m_description = value; } }
        public string Name { get { return this.m_name; } set { this.m_name = value; } }
        public bool Equipped { get { return this.m_equipped; } set { this.m_equipped = value; } }
        public float Quantity { get { return this.m_quantity; } set { this.m_quantity = value; } }

        /// <summary>
        /// Owned means a quantity above zero.
        /// </summary>
        public virtual bool IsBought() {
            if (Quantity > 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes Equipped and Quantity as strings; subclasses add their own keys to this node.
        /// </summary>
        public virtual SimpleJSON.JSONNode Node() {
            SimpleJSON.JSONClass ticknode = new SimpleJSON.JSONClass();
            ticknode.Value = Id;
            ticknode["Equipped"] = Equipped.ToString();
            ticknode["Quantity"] = Quantity.ToString();
            return ticknode;
        }
        /// <summary>
        /// A saved Equipped flag is applied through Store.Equip, which ignores it when the quantity
        /// is 0 or below.
        /// </summary>
        public virtual void Parse(SimpleJSON.JSONNode node) {
            if (node == null) {

                return;
            }

            bool equipped = false;
            float quantity = 0;
            equipped = node["Equipped"].AsBool;
            quantity = node["Quantity"].AsFloat;
            if (quantity != 0) {
                Debug.Log("Parse" + node["Id"]);
                // The saved quantity replaces the one the catalogue starts with.
                Quantity = quantity;
            }
            if (equipped){
                Store.Instance.Equip(this);
            }
        }

        /// <summary>
        /// True when IdIAP is non-empty; car and upgrade tickets copy Id into IdIAP, so Store.Start
        /// maps them too.
        /// </summary>
        public bool IsIAP() {
            if (m_idIAP.Length > 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Two tickets are equal when their Ids match; GetHashCode agrees by hashing the Id.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is Ticket) {
                Ticket t = (Ticket)obj;
                return Id.Equals(t.Id);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode() {
            return Id.GetHashCode();
        }
    }

    [Serializable]
    public class PackItem {
        public string item;
        public float quantity;
    }
    [Serializable]
    public class TicketPack : Ticket {
        [SerializeField]
        protected PackItem[] m_items;

        public TicketPack(string id, string inapId, string name, string description, float quantity, IEnumerable<PackItem> items) : base(id, inapId, name, description, quantity) {
            SetItems(items);
        }
        public PackItem[] Items { get { return m_items; } set { SetItems(value); } }
        /// <summary>
        /// Enumerates the source twice, once to count and once to copy, so it must give the same
        /// sequence both times.
        /// </summary>
        public void SetItems(IEnumerable<PackItem> items) {
            int count = 0;
            IEnumerator<PackItem> enumerator = items.GetEnumerator();
            while (enumerator.MoveNext()) {
                count++;
            }
            m_items = new PackItem[count];
            count = 0;
            foreach (PackItem item in items) {
                m_items[count++] = item;
            }
        }
    }
}
