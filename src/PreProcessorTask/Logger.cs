using System;

namespace Melmedex.Core.CodeGeneration.PreProcessTask
{
    // These generated files don't keep an up-to-date reference to the SDK, so we need to wrap the options in some magic here
    internal class Logger
    {
        private delegate void LogMessage(string message, params object[] args);
        LogMessage _infoLogger;
        LogMessage _debugLogger;

        /// <summary>
        /// Binds by name through reflection, so LogObject needs public instance LogInfo and
        /// LogDebug methods taking (string, object[]); otherwise construction fails rather than a
        /// later logging call.
        /// </summary>
        public Logger(object LogObject)
        {
            var type = LogObject.GetType();
            var infomethod = type.GetMethod("LogInfo");
			_infoLogger = (LogMessage)Delegate.CreateDelegate(typeof(LogMessage),LogObject,infomethod);
            var debugmethod = type.GetMethod("LogDebug");
			_debugLogger = (LogMessage)Delegate.CreateDelegate(typeof(LogMessage),LogObject,debugmethod);
        }

        public void LogInfo(string message, params object[] args)
        {
            _infoLogger(message, args);
        }

        public void LogDebug(string message, params object[] args)
        {
            _debugLogger(message, args);
        }
    }
}
