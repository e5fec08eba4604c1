/*
 * Turns an exception into log text. FormatToken builds a short token from the first stack frame's
 * type, its method and the exception type. FormatException builds a long report with the type, the
 * message, the inner exception, one line per frame and the raw ToString output. FormatMessage
 * joins both under a handled flag.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Gecko.FenraVel.Droid.Infrastructure.Services
{
    public static class FormatterService
    {
        public static string FormatToken(Exception exception)
        {
            var frames = new StackTrace(exception, true).GetFrames();
            // GetFrames returns null when the exception has no stack trace, for example one that
            // was never thrown, and the token is then empty.
            if (frames == null)
            {
                return string.Empty;
            }

            // The projection is lazy, so First evaluates only the frame where the exception was
            // thrown. An InvalidOperationException thrown in Foo.Bar gives "Foo Bar
            // InvalidOperationException".
            var traces = frames.Select(frame => new Tuple<string, string>(frame.GetMethod().DeclaringType.Name, frame.GetMethod().Name));
            var trace = traces.First();
            return string.Format("{0} {1} {2}", trace.Item1, trace.Item2, exception.GetType().Name);
        }

        public static string FormatException(Exception exception)
        {
            var exceptionString = new StringBuilder();
            // This trace is built without file information, so the per-frame lines below come from
            // method metadata only.
            var frames = new StackTrace(exception).GetFrames();

            exceptionString.AppendFormat("Exception: {0}", exception.GetType());
            exceptionString.Append(Environment.NewLine);
            exceptionString.AppendFormat("Message: {0}", exception.Message);
            exceptionString.Append(Environment.NewLine);

            if (exception.InnerException != null)
            {
                exceptionString.AppendFormat("Inner Exception: {0}", exception.InnerException.GetType());
                exceptionString.Append(Environment.NewLine);
                exceptionString.AppendFormat("Inner Message: {0}", exception.InnerException.Message);
                exceptionString.Append(Environment.NewLine);
            }

            exceptionString.Append(Environment.NewLine);

            if (frames != null)
            {
                foreach (var frame in frames)
                {
                    var method = frame.GetMethod();
                    // Frames whose method cannot be resolved are skipped, so they add no line to
                    // the report.
                    if (method == null)
                    {
                        continue;
                    }

                    if (method.DeclaringType != null)
                    {
                        exceptionString.AppendFormat("{0} ", method.DeclaringType);
                    }

                    exceptionString.AppendFormat("{0} ", method.Name);

                    var parameters = method.GetParameters();
                    if (parameters.Length > 0)
                    {
                        exceptionString.Append("( ");
                    }

                    foreach (var parameter in parameters)
                    {
                        // Each parameter is written as its type and then its name, so a single int
                        // parameter named count appears as "( System.Int32 count )".
                        exceptionString.AppendFormat("{0} {1}", parameter.ParameterType, parameter.Name);
                    }

                    if (parameters.Length > 0)
                    {
                        exceptionString.Append(" )");
                    }

                    exceptionString.Append(Environment.NewLine);
                }
            }

            exceptionString.Append(Environment.NewLine);

            // Appends the exception's full ToString, which repeats the stack trace in the
            // runtime's own format after the per-frame lines.
            exceptionString.AppendFormat("Raw:\n{0}", exception);

            return exceptionString.ToString();
        }

        public static string FormatMessage(Exception exception, bool handled)
        {
            var token = FormatToken(exception);
            var formattedException = FormatException(exception);
            // Placeholder 3 is the handled flag and 1 is the newline, so the output reads
            // "IsHandled: True", then "Token: ...", then the report, each on its own line.
            return string.Format("IsHandled: {3}{1}Token: {0}{1}{2}{1}", token, Environment.NewLine, formattedException, handled);
        }
    }
}
