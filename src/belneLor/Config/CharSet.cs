using System;

namespace belneLor.Config
{
    /// <summary>
    /// Pairs a character set name with its numeric code. ToString returns the name, so an instance
    /// can go straight into a ComboBox.
    /// </summary>
    class CharSet
    {
        #region Private members
        private string _Name;
        private int _Code;
        #endregion Private members

        #region Public Properties
        /// <summary>
        /// Gets or sets <code>String</code> field described Name of CharSet
        /// </summary>
        /// <value></value>
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// Gets or sets <code>int</code> field of CharSet number
        /// </summary>
        /// <value></value>
        public int Code
        {
            get
            {
                return _Code;
            }
            set
            {
                _Code = value;
            }
        }
        #endregion Public Properties
        /// <summary>
        /// This value will be showing in ComboBox list
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Only the name is shown; Code has to be read from the selected item.
            return _Name;
        }
    }
}
