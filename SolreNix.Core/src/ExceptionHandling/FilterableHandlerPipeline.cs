/*
 * Pairs an IFilter with a sequence of exception handlers, both fixed at construction and exposed
 * read-only through properties with private setters.
 */
using System.Collections.Generic;

using Microsoft.Practices.Unity.Utility;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;


namespace SolreNix.Core.ExceptionHandling
{
    public class FilterableHandlerPipeline
    {
        private IFilter filter;
        private IEnumerable<IExceptionHandler> handlers;

        public IFilter Filter { get { return this.filter; } private set { filter = value; } }

        public IEnumerable<IExceptionHandler> ExceptionHandlers { get { return this.handlers; } private set { handlers = value; } } 

        public FilterableHandlerPipeline(IFilter filter, IEnumerable<IExceptionHandler> exceptionHandlers)
        {
            // Both checks throw on null, so an instance never holds a null filter or handler list;
            // an empty handler sequence is still accepted.
            Guard.ArgumentNotNull(filter, "filter");
            Guard.ArgumentNotNull(exceptionHandlers, "exceptionHandlers");

            this.Filter = filter;
            this.ExceptionHandlers = exceptionHandlers;
        }
    }
}
