/*
 * Holds a player's id, name and two image URLs as Unity-serializable data with plain get/set
 * properties.
 */
using UnityEngine;

namespace SimpleGPGS
{
    /// <summary>
    /// Class representing a Google Play Game player.
    /// </summary>
    [System.Serializable]
    public class Player
    {
        [SerializeField]
        private string m_id;                //!< The player's unique id.

        [SerializeField]
        private string m_name;              //!< The player's name.

        /// <summary>
        /// The two image URLs are stored independently; nothing checks one or derives it from the
        /// other.
        /// </summary>
        [SerializeField]
        private string m_highresImageUrl;

        [SerializeField]
        private string m_lowresImageUrl;

        /// <summary>
        /// Uses empty strings rather than null, so a default player can be read without null
        /// checks.
        /// </summary>
        public Player()
        {
            this.id = string.Empty;
            this.name = string.Empty;
            this.highresImageUrl = string.Empty;
            this.lowresImageUrl = string.Empty;
        }

        /// <summary>
        /// The argument order puts the low-res URL before the high-res one, the reverse of the
        /// field order, so positional calls must pass lowresImageUrl third.
        /// </summary>
        public Player(string id, string name, string lowresImageUrl, string highrestImageUrl)
        {
            this.id = id;
            this.name = name;
            this.lowresImageUrl = lowresImageUrl;
            this.highresImageUrl = highrestImageUrl;
        }

        public string id
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }

        public string name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        public string highresImageUrl
        {
            get
            {
                return m_highresImageUrl;
            }
            set
            {
                m_highresImageUrl = value;
            }
        }

        public string lowresImageUrl
        {
            get
            {
                return m_lowresImageUrl;
            }
            set
            {
                m_lowresImageUrl = value;
            }
        }
    }
}
