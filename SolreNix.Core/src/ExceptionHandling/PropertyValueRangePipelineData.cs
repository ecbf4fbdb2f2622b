/*
 * Configuration element for a filtered exception pipeline whose values live in the base
 * configuration collection. propertyName is required, while the bounds default to long.MinValue
 * and long.MaxValue, so an omitted bound places no limit. The creation expression builds the
 * configured handlers first and then returns a factory that pairs them with a
 * PropertyValueRangeFilter.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ContainerModel;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace SolreNix.Core.ExceptionHandling
{
    /// <summary>
    /// Configuration of a PropertyValueRangePipeline: the property and its range, and the handlers.
    /// </summary>
    public class PropertyValueRangePipelineData : FilterableHandlerPipelineDataBase
    {
        [ConfigurationProperty("propertyName", IsRequired = true)]
        public string PropertyName
        {
            get { return (string)base["propertyName"]; }
            set { base["propertyName"] = value; }
        }

        [ConfigurationProperty("lowerBound", DefaultValue = long.MinValue)]
        public long LowerBound
        {
            get { return (long)base["lowerBound"]; }
            set { base["lowerBound"] = value; }
        }

        [ConfigurationProperty("upperBound", DefaultValue = long.MaxValue)]
        public long UpperBound
        {
            get { return (long)base["upperBound"]; }
            set { base["upperBound"] = value; }
        }

        protected override Expression<Func<FilterableHandlerPipeline>> GetFilterableHandlerPipelineCreationExpression(IConfigurationSource configSource)
        {
            // Registration names are prefixed per pipeline; a pipeline named "Sql" gives
            // "FilterHandler.Sql".
            string prefix = string.Format("FilterHandler.{0}", Name);
            // Only IExceptionHandler type registrations are kept, and the handlers are created
            // here, so every pipeline the returned expression creates shares these same handler
            // objects.
            List<IExceptionHandler> handlers = ExceptionHandlers
                .SelectMany(data => data.GetRegistrations(prefix))
                .OfType<TypeRegistration<IExceptionHandler>>()
                .Select(registration => registration.Create())
                .ToList();
            // The values are copied to locals so the expression closes over plain values instead
            // of reading this configuration element later.
            string propertyName = PropertyName;
            long lowerBound = LowerBound;
            long upperBound = UpperBound;
            return () => new PropertyValueRangePipeline(new PropertyValueRangeFilter(propertyName, lowerBound, upperBound), handlers);
        }
    }
}
