/*
 * Holds one serializable leaderboard entry: a score value, its rank and the Player it belongs to.
 * The values live in private fields marked SerializeField so Unity can save them, and the public
 * properties read and write those fields directly. Both numbers are long, so scores beyond the int
 * range fit.
 */
using UnityEngine;

namespace SimpleGPGS
{
    [System.Serializable]
    public class Score
    {
        [SerializeField] 
        private long m_score;

        [SerializeField] 
        private long m_rank;

        [SerializeField]
        private Player m_player;

        /// <summary>
        /// Score number.
        /// </summary>
        public long score {
            get { return m_score; }
            set { m_score = value; }
        }

        /// <summary>
        /// Score rank.
        /// </summary>
        public long rank {
            get { return m_rank; }
            set { m_rank = value; }
        }
        
        /// <summary>
        /// Player of score.
        /// </summary>
        public Player player
        {
            get { return m_player; }
            set { m_player = value; }
        }
    }
}
