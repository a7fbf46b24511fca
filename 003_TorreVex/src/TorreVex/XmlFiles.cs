/*
 * XmlDocument that loads the given file in its constructor, so parse and I/O errors surface there,
 * and reads single nodes by XPath.
 */
using System.Xml;

namespace TorreVex
{
    /// <summary>
    /// 读取XML文件中按路径指定的节点
    /// </summary>
    public class XmlFiles : XmlDocument
    {
        public XmlFiles(string xmlFile)
        {
            Load(xmlFile);
        }

        /// <summary>
        /// 取节点文本，如"AutoUpdater/Application/Version"，不存在时返回空串
        /// </summary>
        public string GetNodeValue(string xpath)
        {
            XmlNode node = SelectSingleNode(xpath);
            // InnerText joins the text of all descendants of the first matching node.
            return node == null ? "" : node.InnerText;
        }
    }
}
