/*
 * Exception filter that reads a named public property by reflection and matches when the value,
 * parsed as a long from its ToString text, lies in the inclusive range. A null exception, a
 * missing property, a null value or text that does not parse never matches. Example: with bounds
 * 100 and 200, a value of 150 matches and 201 does not.
 */
using System;
using System.Reflection;

namespace SolreNix.Core.ExceptionHandling
{
    /// <summary>
    /// Matches an exception whose numeric property (e.g. SqlException.Number) lies in
    /// [LowerBound, UpperBound]. An exception without the property does not match.
    /// </summary>
    public class PropertyValueRangeFilter : IFilter
    {
        public PropertyValueRangeFilter(string propertyName, long lowerBound, long upperBound)
        {
            PropertyName = propertyName;
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }

        public string PropertyName { get; private set; }

        public long LowerBound { get; private set; }

        public long UpperBound { get; private set; }

        public bool IsMatch(Exception exception)
        {
            if (exception == null) return false;
            PropertyInfo property = exception.GetType().GetProperty(PropertyName);
            if (property == null) return false;
            object value = property.GetValue(exception, null);
            if (value == null) return false;
            long number;
            // Going through the text lets int, short and long properties compare alike; an enum
            // value's text is its name, which does not parse, so it fails.
            if (!long.TryParse(value.ToString(), out number)) return false;
            return number >= LowerBound && number <= UpperBound;
        }
    }
}
