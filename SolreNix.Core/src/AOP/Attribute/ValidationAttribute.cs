/*
 * Marks a target for Unity interception so that its calls pass through a ValidationHandler built
 * from the given Type and the Order inherited from HandlerAttribute. Unity calls CreateHandler
 * while it wires up the interception pipeline. The attribute only carries settings and does no
 * checking itself.
 */
using System;
using Microsoft.Practices.Unity.InterceptionExtension;
using Microsoft.Practices.Unity;
using Framework.Core.AOP.Handler;
using SolreNix.Core.AOP.Attribute;

namespace SolreNix.Core.AOP.Attribute
{
    /// <summary>
    /// AOP验证
    /// </summary>
    public class ValidationAttribute : HandlerAttribute
    {
        #region 构造函数
        /// <summary>
        /// The only constructor requires the Type, which is stored and then handed to the handler
        /// when Unity asks for one.
        /// </summary>
        public ValidationAttribute (Type type)
	    {
            Type = type;
	    }
        #endregion

        #region 属性扩展
        private Type _type;
        public Type Type
        {
            get { return _type; }
            set { _type = value; } 
        }

        private string _dataBaseName;
        public string DataBaseName
        {
            get { return _dataBaseName; }
            set { _dataBaseName = value; }
        }

        private bool _isDistributed;
        public bool IsDistributed
        {
            get { return _isDistributed; }
            set { _isDistributed = value;}
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 实现创建拦截器的方法
        /// </summary>
        /// <param name="container">ioc容器</param>
        /// <returns>拦截器</returns>
        public override ICallHandler CreateHandler(IUnityContainer container)
        {
            return new ValidationHandler(Type, Order);
        }
        #endregion
    }
}
