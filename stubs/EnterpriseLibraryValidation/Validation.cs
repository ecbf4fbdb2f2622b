// Stand-in for Microsoft.Practices.EnterpriseLibrary.Validation (Enterprise Library Validation
// Application Block): ValidationFactory.CreateValidator(Type) and its results, the members that
// Framework.Core's ValidationHandler calls. The rules are the DataAnnotations attributes on the
// type's properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    public static class ValidationFactory
    {
        public static Validator CreateValidator(Type targetType)
        {
            return new Validator(targetType);
        }
    }

    /// <summary>
    /// In the library Validator is abstract. Here one concrete class checks the DataAnnotations
    /// attributes on the type's properties itself.
    /// </summary>
    public class Validator
    {
        private readonly Type targetType;

        public Validator(Type targetType)
        {
            this.targetType = targetType;
        }

        public ValidationResults Validate(object target)
        {
            ValidationResults results = new ValidationResults();
            if (target == null)
            {
                results.AddResult(new ValidationResult("The object to validate is null.", null));
                return results;
            }
            foreach (PropertyInfo property in targetType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0) continue;
                object value = null;
                bool read = false;
                foreach (ValidationAttribute rule in property.GetCustomAttributes(typeof(ValidationAttribute), true))
                {
                    if (!read) { value = property.GetValue(target, null); read = true; }
                    if (!rule.IsValid(value))
                        results.AddResult(new ValidationResult(rule.FormatErrorMessage(property.Name), property.Name));
                }
            }
            return results;
        }
    }

    /// <summary>
    /// The library's result also carries the target, tag and validator. This stub keeps only the
    /// message and the key.
    /// </summary>
    public class ValidationResult
    {
        public ValidationResult(string message, string key)
        {
            Message = message;
            Key = key;
        }

        public string Message { get; private set; }

        public string Key { get; private set; }
    }

    public class ValidationResults : IEnumerable<ValidationResult>
    {
        private readonly List<ValidationResult> results = new List<ValidationResult>();

        public bool IsValid
        {
            get { return results.Count == 0; }
        }

        public void AddResult(ValidationResult result)
        {
            results.Add(result);
        }

        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return results.GetEnumerator();
        }
    }
}
