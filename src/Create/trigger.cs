/*
 * Carries the description of a single trigger: its name, its owner, and five string flags for the
 * update, delete and insert events and for the after and instead-of kinds. Every property is a
 * direct get/set over a private field, nothing is validated or converted, and each field stays
 * null until set; the class is serializable along with these fields.
 */
using System;

namespace DorlaNix.Create
{
    /// <summary>
    /// table trigger
    /// </summary>
    [Serializable]
    public class trigger
    {
        #region 变量定义
        string m_trigger_name;
        string m_trigger_owner;
        /// <summary>
        /// The five flag fields are strings rather than booleans, so whatever text a caller stores
        /// is returned unchanged; no code here interprets them.
        /// </summary>
        string m_isupdate;
        string m_isdelete;
        string m_isinsert;
        string m_isafter;
        string m_isinsteadof;
        #endregion

        /// <summary>
        /// Nothing
        /// </summary>
        public trigger()
	    {
        }

        #region 属性定义

        /// <summary>
        /// Name and owner are kept as separate properties; nothing here joins them into a qualified
        /// name.
        /// </summary>
        public string trigger_name
        {
            get
            {
                return m_trigger_name;
            }

            set
            {
                m_trigger_name = value;
            }
        }

        public string trigger_owner
        {
            get
            {
                return m_trigger_owner;
            }

            set
            {
                m_trigger_owner = value;
            }
        }

        public string isupdate
        {
            get
            {
                return m_isupdate;
            }

            set
            {
                m_isupdate = value;
            }
        }

        public string isdelete
        {
            get
            {
                return m_isdelete;
            }

            set
            {
                m_isdelete = value;
            }
        }

        public string isinsert
        {
            get
            {
                return m_isinsert;
            }

            set
            {
                m_isinsert = value;
            }
        }

        public string isafter
        {
            get
            {
                return m_isafter;
            }

            set
            {
                m_isafter = value;
            }
        }

        public string isinsteadof
        {
            get
            {
                return m_isinsteadof;
            }

            set
            {
                m_isinsteadof = value;
            }
        }

       #endregion

    }
}
