/*
 * Marks a method for Unity interception so that its calls pass through a TransactionHandler. Unity
 * calls CreateHandler on the attribute, which builds the handler from the database name, the
 * distributed flag and the Order inherited from HandlerAttribute, so the settings given on the
 * attribute decide how the handler behaves. Because Inherited is false, overrides of a marked
 * method do not pick up the attribute.
 */
using System;
using System.Linq;
using Microsoft.Practices.Unity.InterceptionExtension;
using Microsoft.Practices.Unity;
using SolreNix.Core.AOP.Handler;

namespace SolreNix.Core.AOP.Attribute
{
    /// <summary>
    /// 完成AOP交易管理
    /// </summary>
    [AttributeUsage(AttributeTargets.Method ,Inherited=false )]
    public class TransactionAttribute : HandlerAttribute
    {

        #region 属性扩展
        /// <summary>
        /// 数据库名称
        /// </summary>
        private string _dataBaseName;

        public string DataBaseName
        {
            get { return _dataBaseName; }
            set { _dataBaseName = value; }
        }

        /// <summary>
        /// 是否启动分布式
        /// </summary>
        private bool _isDistributed;

        public bool IsDistributed
        {
            get { return _isDistributed; }
            set { _isDistributed = value; }
        }
        #endregion

        #region 构造函数
        public TransactionAttribute (string dataBaseName,bool isDistributed)
	    {
            DataBaseName = dataBaseName;
            IsDistributed = isDistributed;
	    }

        public TransactionAttribute (string dataBaseName)
            :this(dataBaseName,false)
	    {
        
        }

        /// <summary>
        /// With no arguments, the database name is an empty string and the distributed flag is
        /// false, as the chained constructors show.
        /// </summary>
        public TransactionAttribute ()
            :this(string.Empty,false)
	    {
            
	    }
        #endregion

        #region 公共方法
        public override ICallHandler  CreateHandler(IUnityContainer container)
        {
            return new TransactionHandler(DataBaseName, IsDistributed, base.Order); 
        }

        #endregion
    }
}
