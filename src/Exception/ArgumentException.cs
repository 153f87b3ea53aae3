namespace Encore.Exception
{
    /// <summary>
    /// An argument error of the library; derives from System.ArgumentException so that callers
    /// catching that type still catch it.
    /// </summary>
    public class ArgumentException : System.ArgumentException
    {
        public ArgumentException(string message, string paramName)
            : base(message, paramName)
        {
        }
    }
}
