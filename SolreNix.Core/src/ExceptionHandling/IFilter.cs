using System;

namespace SolreNix.Core.ExceptionHandling
{
    /// <summary>
    /// Decides whether a pipeline's handlers apply to an exception.
    /// </summary>
    public interface IFilter
    {
        bool IsMatch(Exception exception);
    }
}
