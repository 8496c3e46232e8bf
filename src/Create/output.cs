/*
 * Holds one name, value and type triple as three independent strings behind plain get/set
 * properties, with no validation or conversion; each field stays null until set, and the class is
 * marked serializable so its three private fields can be written out with it.
 */
using System;

namespace DorlaNix.Create
{
    /// <summary>
    /// from table output
    /// </summary>
    [Serializable]
    public class output
    {
        #region 变量定义

        /// <summary>
        /// Backing field for Name, read and written only through that property, so it is null until
        /// a caller assigns it.
        /// </summary>
        private string m_strName;
        private string m_strValue;        
        private string m_strType;

        #endregion

        #region 函数定义

        /// <summary>
        /// Nothing
        /// </summary>
        public output()
        {
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
            }
        }

        /// <summary>
        /// Value
        /// </summary>
        public string Value
        {
            get
            {
                return m_strValue;
            }
            set
            {
                m_strValue = value;
            }
        }

        /// <summary>
        /// Type
        /// </summary>
        public string Type
        {
            get
            {
                return m_strType;
            }
            set
            {
                m_strType = value;
            }
        }
        #endregion
    }
}
