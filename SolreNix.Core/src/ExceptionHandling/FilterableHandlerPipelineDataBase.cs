/*
 * Configuration element for a named, filterable exception handler pipeline: it reads its handler
 * elements from the required exceptionHandlers collection and turns them into container
 * registrations, followed by one singleton registration of the pipeline itself. The pipeline's
 * construction expression comes from a virtual method that subclasses must override.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq.Expressions;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ContainerModel;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration;

namespace SolreNix.Core.ExceptionHandling
{
    public class FilterableHandlerPipelineDataBase:NameTypeConfigurationElement
    {
        private const string exceptionHandlersProperty = "exceptionHandlers";

        [ConfigurationProperty(exceptionHandlersProperty, IsRequired = true)]
        public NameTypeConfigurationElementCollection<ExceptionHandlerData, CustomHandlerData> ExceptionHandlers
        {
            get { return (NameTypeConfigurationElementCollection<ExceptionHandlerData, CustomHandlerData>)base[exceptionHandlersProperty]; }
            set { base[exceptionHandlersProperty] = value; }
        }

        protected IEnumerable<string> GetHandlerRegistrationKeys()
        {
            // Builds the same prefix as GetRegistrations, so for Name "Range" both pass
            // "FilterHandler.Range" and the returned names match the handler registrations
            // produced there.
            string filterName = string.Format("FilterHandler.{0}", Name);
            foreach (var data in ExceptionHandlers)
            {
                foreach (TypeRegistration registration in data.GetRegistrations(filterName))
                {
                    // Registrations that are not for IExceptionHandler are skipped and contribute
                    // no key.
                    TypeRegistration<IExceptionHandler> handlerRegistration = registration as TypeRegistration<IExceptionHandler>;
                    if (handlerRegistration != null)
                    {
                        yield return registration.Name;
                    }
                }
            }
        }

        public IEnumerable<TypeRegistration> GetRegistrations(IConfigurationSource configSource)
        {
            string filterName = string.Format("FilterHandler.{0}", Name);

            foreach (var data in ExceptionHandlers)
            {
                foreach (TypeRegistration registration in data.GetRegistrations(filterName))
                {
                    // Handler registrations are yielded before the pipeline registration, in the
                    // collection's order.
                    yield return registration;
                }
            }



            // Because this is an iterator, the creation expression is requested only when
            // enumeration reaches this point, after all handler registrations have already been
            // yielded.
            TypeRegistration<FilterableHandlerPipeline> factoryRegistration =new TypeRegistration<FilterableHandlerPipeline>(GetFilterableHandlerPipelineCreationExpression(configSource))
                                                                                                {
                                                                                                    Name = Name,
                                                                                                    Lifetime = TypeRegistrationLifetime.Singleton
                                                                                                };

                    yield return factoryRegistration;
        }

        /// <summary>
        /// The base version throws NotImplementedException, so GetRegistrations fails at its last
        /// step unless a subclass overrides this.
        /// </summary>
        protected virtual Expression<System.Func<FilterableHandlerPipeline>> GetFilterableHandlerPipelineCreationExpression(IConfigurationSource configSource)
        {
            throw new System.NotImplementedException("This method must be implemented by subclass.");
        }
    }
}
