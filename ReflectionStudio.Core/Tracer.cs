/*
 * Writes one error trace line: the exception's type name and message, a newline, then the caller's
 * message.
 */
using System;
using System.Diagnostics;

namespace ReflectionStudio.Core.Logging
{
    public static class Tracer
    {
        public static void Error(string message, Exception ex)
        {
            Trace.TraceError("{0}: {1}{2}{3}", ex.GetType().Name, ex.Message, Environment.NewLine, message);
        }
    }
}
