/*
 * Wraps the SDK's class logger behind the few trace calls the plug-in makes, so services take one
 * injectable logger. Performance traces go out at debug level, marked as such.
 */
using System;
using Genetec.Sdk.Diagnostics.Logging.Core;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Core
{
    public class LoggerWrapper
    {
        private readonly Logger _logger;

        public LoggerWrapper(Logger logger)
        {
            _logger = logger;
        }

        public virtual void TraceError(string message) => _logger.TraceError(message);

        public virtual void TraceError(Exception exception, string message) => _logger.TraceError(exception, message);

        public virtual void TraceWarning(string message) => _logger.TraceWarning(message);

        public virtual void TracePerformance(string message) => _logger.TraceDebug($"[Performance] {message}");
    }
}
