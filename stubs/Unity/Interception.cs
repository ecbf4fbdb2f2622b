// Stand-in for Microsoft.Practices.Unity.InterceptionExtension (Unity 2 interception): call
// handlers, their attributes and the method-invocation types that SolreNix.Core's and
// Framework.Core's AOP handlers use, and a transparent proxy (RealProxy) that runs the handlers
// of the HandlerAttributes on an interface's methods (or on the class's methods that implement
// them), ordered by Order, before the target's method.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public delegate IMethodReturn InvokeHandlerDelegate(IMethodInvocation input, GetNextHandlerDelegate getNext);

    public delegate InvokeHandlerDelegate GetNextHandlerDelegate();

    public interface ICallHandler
    {
        IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext);

        int Order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public abstract class HandlerAttribute : Attribute
    {
        public abstract ICallHandler CreateHandler(IUnityContainer container);

        public int Order { get; set; }
    }

    public interface IParameterCollection
    {
        int Count { get; }

        object this[int index] { get; }

        ParameterInfo GetParameterInfo(int index);
    }

    /// <summary>
    /// Unity's IMethodInvocation also exposes MethodBase, Arguments and InvocationContext; this
    /// stub gives handlers only Inputs and Target.
    /// </summary>
    public interface IMethodInvocation
    {
        IParameterCollection Inputs { get; }

        object Target { get; }

        IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs);

        IMethodReturn CreateExceptionMethodReturn(Exception ex);
    }

    /// <summary>
    /// Unity's IMethodReturn also carries Outputs and InvocationContext; only ReturnValue and
    /// Exception exist here.
    /// </summary>
    public interface IMethodReturn
    {
        object ReturnValue { get; set; }

        Exception Exception { get; set; }
    }

    internal class ParameterCollection : IParameterCollection
    {
        private readonly object[] values;
        private readonly ParameterInfo[] parameters;

        public ParameterCollection(object[] values, ParameterInfo[] parameters)
        {
            this.values = values;
            this.parameters = parameters;
        }

        public int Count { get { return values.Length; } }

        public object this[int index] { get { return values[index]; } }

        public ParameterInfo GetParameterInfo(int index) { return parameters[index]; }
    }

    internal class MethodReturn : IMethodReturn
    {
        public object ReturnValue { get; set; }

        public Exception Exception { get; set; }
    }

    internal class MethodInvocation : IMethodInvocation
    {
        public MethodInvocation(object target, MethodBase method, object[] arguments)
        {
            Target = target;
            Inputs = new ParameterCollection(arguments, method.GetParameters());
        }

        public IParameterCollection Inputs { get; private set; }

        public object Target { get; private set; }

        public IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs)
        {
            // The outputs argument is ignored, unlike Unity, where it supplies the out and ref
            // values; this proxy takes those from the argument array that the target's call filled
            // in.
            return new MethodReturn { ReturnValue = returnValue };
        }

        public IMethodReturn CreateExceptionMethodReturn(Exception ex)
        {
            return new MethodReturn { Exception = ex };
        }
    }

    /// <summary>
    /// The transparent proxy interceptor.
    /// </summary>
    public class InterceptingProxy : RealProxy
    {
        private readonly Type interfaceType;
        private readonly object target;
        private readonly IUnityContainer container;

        private InterceptingProxy(Type interfaceType, object target, IUnityContainer container)
            : base(interfaceType)
        {
            this.interfaceType = interfaceType;
            this.target = target;
            this.container = container;
        }

        public static object Wrap(Type interfaceType, object target, IUnityContainer container)
        {
            return new InterceptingProxy(interfaceType, target, container).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo method = (MethodInfo)call.MethodBase;
            object[] arguments = call.Args;
            MethodInvocation invocation = new MethodInvocation(target, method, arguments);

            List<ICallHandler> handlers = GetHandlerAttributes(method)
                .Select(a => { ICallHandler h = a.CreateHandler(container); return h; })
                .OrderBy(h => h.Order)
                .ToList();

            int index = 0;
            GetNextHandlerDelegate getNext = null;
            getNext = delegate
            {
                if (index < handlers.Count)
                {
                    ICallHandler handler = handlers[index++];
                    return handler.Invoke;
                }
                return delegate(IMethodInvocation input, GetNextHandlerDelegate next)
                {
                    try
                    {
                        object result = method.Invoke(target, arguments);
                        return input.CreateMethodReturn(result, arguments);
                    }
                    catch (TargetInvocationException e)
                    {
                        return input.CreateExceptionMethodReturn(e.InnerException);
                    }
                };
            };

            IMethodReturn methodReturn = getNext()(invocation, getNext);
            if (methodReturn.Exception != null)
                return new ReturnMessage(methodReturn.Exception, call);
            return new ReturnMessage(methodReturn.ReturnValue, arguments, arguments.Length, call.LogicalCallContext, call);
        }

        private IEnumerable<HandlerAttribute> GetHandlerAttributes(MethodInfo interfaceMethod)
        {
            List<HandlerAttribute> attributes = interfaceMethod.GetCustomAttributes(typeof(HandlerAttribute), true).Cast<HandlerAttribute>().ToList();
            attributes.AddRange(interfaceType.GetCustomAttributes(typeof(HandlerAttribute), true).Cast<HandlerAttribute>());
            Type targetType = target.GetType();
            if (interfaceType.IsAssignableFrom(targetType))
            {
                InterfaceMapping map = targetType.GetInterfaceMap(interfaceType);
                int i = Array.IndexOf(map.InterfaceMethods, interfaceMethod);
                if (i >= 0)
                    attributes.AddRange(map.TargetMethods[i].GetCustomAttributes(typeof(HandlerAttribute), true).Cast<HandlerAttribute>());
            }
            return attributes;
        }
    }
}
