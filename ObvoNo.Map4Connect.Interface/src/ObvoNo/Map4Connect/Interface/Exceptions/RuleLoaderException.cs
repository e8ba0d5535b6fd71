/*
 * Exception raised while loading rules, carrying the line number passed in alongside its message.
 */
namespace ObvoNo.Map4Connect.Interface.Exceptions
{
    using System;

    public class RuleLoaderException : Exception
    {
        public int CurrentLineNumber { get; private set; }

        public RuleLoaderException(string message, int lineNumber) : base(message)
        {
            CurrentLineNumber = lineNumber;
        }
    }
}
