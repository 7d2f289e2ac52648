/*
 * Stand-in for the platform SDK (not served): the class logger, writing each trace to standard
 * error with its level and category.
 */
using System;

namespace Genetec.Sdk.Diagnostics.Logging.Core
{
    public class Logger
    {
        private readonly string _category;

        private Logger(string category)
        {
            _category = category;
        }

        public static Logger CreateClassLogger(Type type) => new Logger(type.FullName);

        public void TraceError(Exception exception, string message) => Write("ERROR", $"{message} ({exception.GetType().Name}: {exception.Message})");

        public void TraceError(string message) => Write("ERROR", message);

        public void TraceWarning(string message) => Write("WARNING", message);

        public void TraceDebug(string message) => Write("DEBUG", message);

        private void Write(string level, string message)
        {
            Console.Error.WriteLine($"{DateTime.UtcNow:O} {level} [{_category}] {message}");
        }
    }
}
