/*
 * Holds a leaderboard's id, name and score ordering as Unity-serializable data, and converts raw
 * integers to the ordering enum.
 */
using UnityEngine;

namespace SimpleGPGS
{
    /// <summary>
    /// A Google Play Game leaderboard.
    /// </summary>
    [System.Serializable]
    public class Leaderboard
    {
		/// <summary>
		/// Unknown is -1, outside the two values accepted from integers, and Int2Sorting returns it
		/// for anything else.
		/// </summary>
		public enum Sorting
        {
            Unknown = -1,                
            SmallerIsBetter = 0,       
            LargerIsBetter = 1
        }
        
        /// <summary>
        /// The private fields carry SerializeField so Unity stores them, while the public
        /// properties remain the API.
        /// </summary>
        [SerializeField]
        private string m_id;

        [SerializeField]
        private string m_name;
        
        [SerializeField]
        private Sorting m_sort;

        /// <summary>
        /// A default-built leaderboard ranks larger scores higher and has an empty, not null, id
        /// and name.
        /// </summary>
        public Leaderboard()
        {
            this.id = string.Empty;
            this.name = string.Empty;
            this.sort = Sorting.LargerIsBetter;
        }
        
		public Leaderboard(string id, string name, Sorting sort)
        {
            this.id = id;
            this.name = name;
            this.sort = sort;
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

        public Sorting sort
        {
            get
            {
                return m_sort;
            }
            set
            {
                m_sort = value;
            }
        }

        /// <summary>
        /// Maps 0 and 1 to their members and every other value to Unknown; for example, 1 gives
        /// LargerIsBetter while 2 or -1 gives Unknown. The default constructor instead starts at
        /// LargerIsBetter.
        /// </summary>
        public static Sorting Int2Sorting(int i)
        {
            switch (i)
            {
                case (int)Sorting.SmallerIsBetter:
                    return Sorting.SmallerIsBetter;
                case (int)Sorting.LargerIsBetter:
                    return Sorting.LargerIsBetter;
                default:
                    return Sorting.Unknown;
            }
        }
    }
}
