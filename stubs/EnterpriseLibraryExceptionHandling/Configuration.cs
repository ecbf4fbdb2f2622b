// Stand-in for Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration (Enterprise
// Library Exception Handling Application Block): the handler configuration elements that
// SolreNix.Core's pipeline configuration holds.
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ContainerModel;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration
{
    /// <summary>
    /// Configuration of one exception handler.
    /// </summary>
    public class ExceptionHandlerData : NameTypeConfigurationElement
    {
        /// <summary>
        /// The registrations that build this handler; the handler is named namePrefix.Name.
        /// </summary>
        public virtual IEnumerable<TypeRegistration> GetRegistrations(string namePrefix)
        {
            System.Type handlerType = Type;
            yield return new TypeRegistration<IExceptionHandler>(
                () => (IExceptionHandler)System.Activator.CreateInstance(handlerType))
            {
                Name = namePrefix + "." + Name,
                Lifetime = TypeRegistrationLifetime.Transient
            };
        }
    }

    /// <summary>
    /// Configuration of a handler of a custom type.
    /// </summary>
    public class CustomHandlerData : ExceptionHandlerData
    {
    }
}
