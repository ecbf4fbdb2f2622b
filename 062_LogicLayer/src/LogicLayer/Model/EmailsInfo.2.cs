using System;

using SendEmailList;

namespace LogicLayer.Model
{
    /// <summary>
    /// 邮箱发送地址对象
    /// </summary>
    internal class EmailsInfo
    {
        #region Constructors

        /// <summary>
        /// 初始化EmailsInfo类的新实例
        /// </summary>
        public EmailsInfo()
        { }

        #endregion

        #region  Properties

        /// <summary>
        /// Unlike SendEmailInfo, these getters do not substitute "" for null, so unset strings read
        /// as null.
        /// </summary>
        private string _emailaddr;
        /// <summary>
        /// 邮箱
        /// </summary>
        public String Emailaddr
        {
            set { _emailaddr = value; }
            get { return _emailaddr; }
        }

        private string _username;
        /// <summary>
        /// 用户名
        /// </summary>
        public String Username
        {
            set { _username = value; }
            get { return _username; }
        }

        private string _password;
        /// <summary>
        /// 邮箱授权码
        /// </summary>
        public String Password
        {
            // This is a plain string held in memory with no masking. The getter returns it as
            // stored.
            set { _password = value; }
            get { return _password; }
        }

        private string _nodes;
        /// <summary>
        /// 部门节点
        /// </summary>
        public String Nodes
        {
            set { _nodes = value; }
            get { return _nodes; }
        }
            
        /// <summary>
        /// When the property is never set, it reads as RemoteOffice (0), not Unknown (-1).
        /// </summary>
        private EmailIDDenominator _emailIDDenominator;
        /// <summary>
        /// 邮箱地址类型
        /// </summary>
        public EmailIDDenominator EmailIDDenominator
        {
            set { _emailIDDenominator = value; }
            get { return _emailIDDenominator; }
        }
        #endregion
    }
}
