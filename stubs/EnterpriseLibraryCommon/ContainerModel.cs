// Stand-in for Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ContainerModel (Enterprise
// Library Common): the type registrations that configuration elements hand to a container.
using System;
using System.Linq.Expressions;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ContainerModel
{
    public enum TypeRegistrationLifetime
    {
        Singleton,
        Transient
    }

    public class TypeRegistration
    {
        protected TypeRegistration(LambdaExpression newExpression)
        {
            NewExpressionBody = newExpression;
            Lifetime = TypeRegistrationLifetime.Singleton;
        }

        public LambdaExpression NewExpressionBody { get; private set; }

        public string Name { get; set; }

        public TypeRegistrationLifetime Lifetime { get; set; }
    }

    /// <summary>
    /// A registration of TService, built by the given expression.
    /// </summary>
    public class TypeRegistration<TService> : TypeRegistration
    {
        public TypeRegistration(Expression<Func<TService>> expression)
            : base(expression)
        {
        }

        public TService Create()
        {
            return ((Expression<Func<TService>>)NewExpressionBody).Compile()();
        }
    }
}
