/*
 * Fetches an update list file from a configured address and compares the version it names with
 * this assembly's version.
 */
using System;
using System.IO;
using System.Net;

namespace TorreVex
{
    /// <summary>
    /// 在线更新：下载服务器上的UpdateList.xml，并与本程序版本比较
    /// </summary>
    public class AppUpdater
    {
        /// <summary>
        /// 服务器上UpdateList.xml的地址
        /// </summary>
        public string UpdaterUrl { get; set; }

        /// <summary>
        /// 把UpdateList.xml下载到本地目录
        /// </summary>
        public void DownAutoUpdateFile(string localDir)
        {
            // Creates the folder if missing; an UpdateList.xml already there is overwritten.
            Directory.CreateDirectory(localDir);
            using (WebClient client = new WebClient())
                client.DownloadFile(UpdaterUrl, Path.Combine(localDir, "UpdateList.xml"));
        }

        /// <summary>
        /// 服务器版本高于本程序版本时返回true
        /// </summary>
        public bool CheckForUpdate(string serverXmlFile)
        {
            Version server;
            string text = new XmlFiles(serverXmlFile).GetNodeValue("AutoUpdater/Application/Version");
            return Version.TryParse(text, out server) && server > typeof(AppUpdater).Assembly.GetName().Version;
        }
    }
}
