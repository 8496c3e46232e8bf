/*
 * Looks up a description string in an XML file beneath the application path: GetInfo loads
 * Common\InfoDesc.xml, walks every PAGEINFO child of the root element, and returns the description
 * attribute of the first entry whose name attribute equals InfoName.
 */
using DorlaNix.Units;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace DorlaNix.Units
{
	/// <summary>
	/// cXml 的摘要说明。
	/// </summary>
	public class cXml
	{
		public cXml()
		{
		}
        /// <summary>
        /// 取得信息描述
        /// </summary>
        public static string GetInfo(string PageName, string InfoName, string AppPath)
        {
            string InfoDes = "";
            string fileName = AppPath;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            // The file is opened and parsed again on every call; nothing is cached between
            // lookups.
            TextReader tr = new StreamReader(fileName + "\\Common\\InfoDesc.xml");
            // The reader is closed whether the load succeeds or throws.
            try
            {
                doc.Load(tr);
            }
            finally
            {
                tr.Close();
            }
            XmlNodeList nodes = doc.DocumentElement.ChildNodes;
            for (int n = 0;n<nodes.Count ;n++)
            {
                XmlElement root = (XmlElement)nodes[n];
                // PageName takes no part in the match, so the first matching name across all
                // PAGEINFO sections wins; children are cast to XmlElement, so a comment node at
                // either level would throw.
                if(root.Name == "PAGEINFO")
                {
                    XmlElement node;
                    XmlNodeList nodelist = root.ChildNodes;
                    for(int i=0;i<nodelist.Count;i++)
                    {
                        node = (XmlElement)nodelist[i];
                        if (InfoName == node.Attributes["name"].Value)
                        {
                            InfoDes = node.Attributes["description"].Value;
                            return InfoDes;
                        }
                    }
                }
            }
            // An empty string means no entry matched.
            return InfoDes;
        }
    }
}
