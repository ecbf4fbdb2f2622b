/*
 * Pipeline whose filter must be a PropertyValueRangeFilter; the attribute links it to
 * PropertyValueRangePipelineData, and the constructor only forwards to the base null checks.
 */
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace SolreNix.Core.ExceptionHandling
{
    [ConfigurationElementType(typeof(PropertyValueRangePipelineData))]
    public class PropertyValueRangePipeline : FilterableHandlerPipeline
    {
        public PropertyValueRangePipeline(PropertyValueRangeFilter filter, IEnumerable<IExceptionHandler> exceptionHandlers) : base(filter,exceptionHandlers)
        { }
    }
}
