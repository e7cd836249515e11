namespace DataCompareAndSync.Plugin
{
    /// <summary>
    /// Class to hold menu item states.
    /// </summary>
    public sealed class MenuItemStates
    {
        /// <summary>
        /// Both states start as false. The setters only store values and raise no change events, so
        /// callers must read the state again to see an update.
        /// </summary>
        private bool m_Enabled;
        private bool m_Down;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="MenuItemStates"/> class.
        /// </summary>
        public MenuItemStates()
        {
            
        }

        /// <summary>
        /// Gets/sets enabled status.
        /// </summary>
        public bool Enabled 
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;                    
                }
            }
        }

        /// <summary>
        /// Gets/sets down status.
        /// </summary>
        public bool Down
        {
            get
            {
                return m_Down;
            }
            set
            {
                if (m_Down != value)
                {
                    m_Down = value;
                }
            }
        }

    }
}
