/*
 * Every read and write reloads Config.xml from the program directory, so nothing is cached and a
 * missing or malformed file throws on each call. Keys are element names directly under the root; a
 * write saves the whole document back.
 */
using System;
using System.IO;
using System.Xml;

namespace TorreVex
{
    /// <summary>
    /// 程序配置：读写程序目录下Config.xml中根节点的子节点(TorreVex与DormeZa共用)
    /// </summary>
    public class xmlConfig
    {
        private readonly string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.xml");

        /// <summary>
        /// 读取配置项，不存在时返回null
        /// </summary>
        public string ReadConfig(string key)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            // The XmlNode indexer returns the first child element with that name, so any duplicate
            // after it is never read or written.
            XmlNode node = doc.DocumentElement[key];
            return node == null ? null : node.InnerText;
        }

        /// <summary>
        /// 写入配置项，不存在时新建
        /// </summary>
        public void WriteConfig(string key, string value)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlNode node = doc.DocumentElement[key];
            if (node == null)
                node = doc.DocumentElement.AppendChild(doc.CreateElement(key));
            node.InnerText = value;
            doc.Save(path);
        }
    }
}
