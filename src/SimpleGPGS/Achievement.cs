using UnityEngine;

namespace SimpleGPGS
{
    /// <summary>
    /// Class representing a Google Play Game achievement.
    /// </summary>
    [System.Serializable]
    public class Achievement
    {
        /// <summary>
        /// The numeric values line up with the integers that Int2State decodes.
        /// </summary>
        public enum State
        {
            /// <summary>
            /// The achievement is unlocked.
            /// </summary>
            Unlocked = 0,

            /// <summary>
            /// The achievement is not unlocked but its name, description and other information is fully visible.
            /// </summary>
            Revealed = 1,

            /// <summary>
            /// The is an achievement to be unlocked in the future and the player should know nothing aboutit's name, description and other information.
            /// </summary>
            Hidden = 2
        }

        public enum Type
        {
            /// <summary>
            /// A regular achievement that can be unlocked only once per player.
            /// </summary>
            Standard = 0,  

            /// <summary>
            /// A multistep achievement.
            /// </summary>
            Incremental = 1
        }
        
        [SerializeField]
        private string m_id;

        [SerializeField]
        private string m_name;

        [SerializeField]
        private string m_description;

        [SerializeField]
        private int m_steps;

        [SerializeField]
        private int m_totalSteps;

        [SerializeField]
        private State m_state;

        [SerializeField]
        private Type m_type;

        public Achievement()
        {
            this.id = string.Empty;
            this.name = string.Empty;
            this.description = string.Empty;
            this.steps = 0;
            this.totalSteps = 0;
            // New achievements start as Revealed and Standard, which are the same values used as
            // defaults for unknown codes.
            this.state = State.Revealed;
            this.type = Type.Standard;
        }

        public string id
        {
            get
            {
                return this.m_id;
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
                return this.m_name;
            }
            set
            {
                m_name = value;
            }
        }

        public string description
        {
            get
            {
                return this.m_description;
            }
            set
            {
                m_description = value;
            }
        }

        public int steps
        {
            get
            {
                return this.m_steps;
            }
            set
            {
                this.m_steps = value;
            }
        }

        public int totalSteps
        {
            get
            {
                return this.m_totalSteps;
            }
            set
            {
                m_totalSteps = value;
            }
        }

        public State state
        {
            get
            {
                return m_state;
            }
            set
            {
                m_state = value;
            }
        }

        /// <summary>
        /// An unknown integer maps to Revealed rather than throwing.
        /// </summary>
        public static State Int2State(int i)
        {
            switch (i)
            {
                case (int)State.Unlocked:
                    return State.Unlocked;
                case (int)State.Revealed:
                    return State.Revealed;
                case (int)State.Hidden:
                    return State.Hidden;
                default:
                    return State.Revealed;
            }
        }

        public Type type
        {
            get
            {
                return this.m_type;
            }
            set
            {
                this.m_type = value;
            }
        }

        /// <summary>
        /// An unknown integer maps to Standard.
        /// </summary>
        public static Type Int2Type(int i)
        {
            switch (i)
            {
                case (int)Type.Standard:
                    return Type.Standard;
                case (int)Type.Incremental:
                    return Type.Incremental;
                default:
                    return Type.Standard;
            }
        }
    }
}
