// Stand-in for Enterprise Library's Validation block (not served by any package registry here):
// only the members that Encore.Utilities.XmlSchemaValidator calls, written from those calls.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    /// <summary>The validator that produced a result; XmlSchemaValidator passes none.</summary>
    public abstract class Validator
    {
    }

    /// <summary>One validation failure.</summary>
    public class ValidationResult
    {
        public ValidationResult(string message, object target, string key, string tag, Validator validator)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    /// <summary>The failures of one validation; valid when it holds none.</summary>
    public class ValidationResults : IEnumerable<ValidationResult>
    {
        private readonly List<ValidationResult> _results = new List<ValidationResult>();

        public void AddResult(ValidationResult validationResult)
        {
            _results.Add(validationResult);
        }

        public bool IsValid
        {
            get { return _results.Count == 0; }
        }

        public int Count
        {
            get { return _results.Count; }
        }

        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return _results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
