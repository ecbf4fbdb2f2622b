/*
 * Marks a method for Unity interception: CreateHandler passes the listed parameter names and this
 * attribute's Order to a new NotNullHandler.
 */
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.InterceptionExtension;
using SolreNix.Core.AOP.Handler;

namespace SolreNix.Core.AOP.Attribute
{
    /// <summary>
    /// AOP非空校验：列出的参数不能为null或空
    /// </summary>
    public class NotNullAttribute : HandlerAttribute
    {
        /// <summary>
        /// With no names the array is empty, and the handler then checks nothing.
        /// </summary>
        public NotNullAttribute(params string[] parameterNames)
        {
            ParameterNames = parameterNames;
        }

        private string[] _parameterNames;
        public string[] ParameterNames
        {
            get { return _parameterNames; }
            set { _parameterNames = value; }
        }

        public override ICallHandler CreateHandler(IUnityContainer container)
        {
            return new NotNullHandler(ParameterNames, Order);
        }
    }
}
