namespace Encore.Exception
{
    /// <summary>
    /// Raised by the library when a call fails; the original exception is kept as inner.
    /// </summary>
    public class EncoreNetException : System.Exception
    {
        public EncoreNetException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
