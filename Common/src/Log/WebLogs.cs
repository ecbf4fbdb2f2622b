/*
 * Appends one record per call to a daily XML file per log type, in a folder that defaults to the
 * application's Logs directory. Add builds the file path, creates the folder if it is missing,
 * then calls LogWrite under one static lock. LogWrite loads the file or seeds a new document,
 * prepends a WebLog element holding eight values, and rewrites the whole file.
 */
using System;

using System.Xml;
using System.Web;
using System.Web.Security;
using System.IO;

namespace Common.Log
{
    public class WebLogs
    {
        internal WebLogs() { }

        /// <summary>
        /// Assigns the static folder field, so building one instance redirects every later Add in
        /// the process, not only calls tied to this object.
        /// </summary>
        internal WebLogs(string LogPath)
        {
            logPath = LogPath;
        }

        /// <summary>
        /// The default is the application's physical path plus Logs and a separator. Its initializer reads
        /// HttpContext.Current, so this class must first be used during an HTTP request. Any new
        /// value must end with a path separator, because file paths are built by plain
        /// concatenation.
        /// </summary>
        internal static string FloderPath
        {
            get { return logPath; }
            set { logPath = value; }
        }

        //取得Logs目录的物理路径   
        private static string logPath = HttpContext.Current.Request.PhysicalApplicationPath.ToString() + "Logs" + Path.DirectorySeparatorChar;

        /// <summary>
        /// 添加一个记录日志，文件名：日志类型-年月日.xml
        /// </summary>
        public static void Add(string LogType, string UserName, string message, string Content, string IP, string Agent, string Url, string UrlReferrer)
        {
            // One file per log type per local day: LogType "SendEmailLog" gives "SendEmailLog-"
            // plus the date in yyyy-MM-dd form plus ".xml".
            string FileName = LogType + "-" + DateTime.Now.ToString("yyyy-MM-dd") + ".xml";

            //如果目录不存在，则创建
            if (!Directory.Exists(FloderPath))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(FloderPath);
            }

            //要添加日志的文件名
            string FilePath = logPath + FileName;

            // LogWrite reads, edits and rewrites the whole file, so two writers running at once
            // could both load the old content and one entry would be lost; the lock runs those
            // steps one at a time within this process.
            lock (writeLock) LogWrite(FilePath, UserName, message, Content, IP, Agent, Url, UrlReferrer);
        }

        /// <summary>
        /// One lock serves all log types, so writes to different files also wait for each other.
        /// </summary>
        private static readonly object writeLock = new object();

        private static void LogWrite(string filepath, string UserName, string message, string Content, string IP, string Agent, string Url, string UrlReferrer)
        {
            // Every exception is swallowed, so a failed load or save never reaches the caller and
            // that entry is dropped.
            try
            {
                XmlDocument doc = new XmlDocument();

                //如果文件不存在，则创建
                if (!File.Exists(filepath))
                {
                    // A new file starts with an empty WebLogs root and a stylesheet instruction
                    // naming report.xsl.
                    doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><?xml-stylesheet type=\"text/xsl\" href=\"report.xsl\"?><WebLogs></WebLogs>");
                }
                else
                {
                    doc.Load(filepath);
                }

                XmlElement xe1 = doc.CreateElement("WebLog");
                // PrependChild puts each new entry first, so the file reads newest to oldest.
                doc.DocumentElement.PrependChild(xe1);

                //创建标签
                XmlElement name = doc.CreateElement("UserName");
                XmlElement contents = doc.CreateElement("Message");
                XmlElement contentData = doc.CreateElement("Content");
                XmlElement createTime = doc.CreateElement("Time");
                XmlElement iPAddress = doc.CreateElement("IP");
                XmlElement userAgent = doc.CreateElement("Agent");
                XmlElement requestUrl = doc.CreateElement("Url");
                XmlElement urlReferrer = doc.CreateElement("Referrer");

                //创建文本节点
                XmlText textname = doc.CreateTextNode(UserName);
                XmlText textcontents = doc.CreateTextNode(message);
                XmlText textcontentData = doc.CreateTextNode(Content);
                // Time uses the current culture's default format, unlike the fixed yyyy-MM-dd in
                // the file name.
                XmlText textcreateTime = doc.CreateTextNode(DateTime.Now.ToString());
                XmlText textiPAddress = doc.CreateTextNode(IP);
                XmlText textuserAgent = doc.CreateTextNode(Agent);
                XmlText texrequestUrl = doc.CreateTextNode(Url);
                XmlText textocalUrl = doc.CreateTextNode(UrlReferrer);

                // This order fixes the children of each WebLog: UserName, Message, Content, Time,
                // IP, Agent, Url, Referrer.
                xe1.AppendChild(name);
                xe1.AppendChild(contents);
                xe1.AppendChild(contentData);
                xe1.AppendChild(createTime);
                xe1.AppendChild(iPAddress);
                xe1.AppendChild(userAgent);
                xe1.AppendChild(requestUrl);
                xe1.AppendChild(urlReferrer);

                //构建文本节点
                name.AppendChild(textname);
                // Text nodes escape characters such as < and & on save, so such input keeps the
                // file well-formed.
                contents.AppendChild(textcontents);
                contentData.AppendChild(textcontentData);
                createTime.AppendChild(textcreateTime);
                iPAddress.AppendChild(textiPAddress);
                userAgent.AppendChild(textuserAgent);
                requestUrl.AppendChild(texrequestUrl);
                urlReferrer.AppendChild(textocalUrl);

                // Save rewrites the file in full, so each call costs more as that day's entries
                // grow.
                doc.Save(filepath);
                doc = null;
            }
            catch
            {
            }
        }
    }
}
