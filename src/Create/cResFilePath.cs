/*
 * Holds one resource file entry as plain serializable properties (name, file path, define flag,
 * value and state), each backed by a private field with no checks on what is stored.
 */
using System;

namespace DorlaNix.Create
{
    [Serializable]
    public class cResFilePath
    {
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _FilePath;

        public string FilePath
        {
            get { return _FilePath; }
            set { _FilePath = value; }
        }


        private string _DefineFlag;

        public string DefineFlag
        {
            get { return _DefineFlag; }
            set { _DefineFlag = value; }
        }

        /// <summary>
        /// Value and State start as empty strings, while Name, FilePath and DefineFlag stay null
        /// until set.
        /// </summary>
        private string _Value = "";

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        private string _State = "";

        public string State
        {
            get { return _State; }
            set { _State = value; }
        }

    }
}
