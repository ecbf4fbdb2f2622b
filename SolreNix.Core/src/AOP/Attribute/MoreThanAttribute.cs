/*
 * Declares an interception attribute that stores a parameter name and an integer threshold, and
 * hands them with its Order to a MoreThanHandler when the Unity interception extension asks for a
 * call handler.
 */
using System;

using Microsoft.Practices.Unity.InterceptionExtension;

using Framework.Core.AOP.Handler;

namespace SolreNix.Core.AOP.Attribute
{
    /// <summary>
    /// 1. 用于验证超出数值
    /// </summary>
    public class MoreThanAttribute : HandlerAttribute
    {
        public override Microsoft.Practices.Unity.InterceptionExtension.ICallHandler CreateHandler(Microsoft.Practices.Unity.IUnityContainer container)
        {
            // A new handler is built on each call, so changing the properties afterwards affects
            // only handlers created later.
            return new MoreThanHandler(ParameterName, MoreThanNumber, Order);
        }

        public MoreThanAttribute(string parameterName, int moreThanNumber)
        {
            this.ParameterName = parameterName;
            this.MoreThanNumber = moreThanNumber;
        }

        private string parameterName;
        public string ParameterName 
        {
            get { return parameterName; }
            set { parameterName = value; }
        }

        private int moreThanNumber;

        public int MoreThanNumber
        {
            get { return moreThanNumber; }
            set { moreThanNumber = value; }
        }   
    }
}
