using System.IO;

namespace GARVAVEL.Common
{
    /// <summary>
    /// 邮件附件内容
    /// </summary>
    public class MailAttachInfo
    {
        private Stream content;

        /// <summary>
        /// 文件流
        /// </summary>
        public Stream Content
        {
            get { return content; }
            // Stores the caller's stream as given; this class never copies, rewinds or disposes
            // it.
            set { content = value; }
        }
        /// <summary>
        /// 文件名
        /// </summary>
        public string Name { get; set; }
    }
}
