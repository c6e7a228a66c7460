using System;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A database fault whose message is shown to the user; the message may be a format with
    /// arguments.
    /// </summary>
    public class DbFaultException : Exception
    {
        public DbFaultException(string message) : base(message)
        {
        }

        public DbFaultException(string format, params string[] args) : base(string.Format(format, args))
        {
        }
    }

    /// <summary>
    /// A query that failed, with the query text kept for the report.
    /// </summary>
    public class DbQueryException : DbFaultException
    {
        public DbQueryException(string message, string query) : base(message)
        {
            Query = query;
        }

        public string Query { get; }
    }
}
