/*
 * Turns an exception into log text: a short token naming where it was thrown, a multi-line report,
 * and a message that joins both with a handled flag. FormatMessage calls FormatToken and then
 * FormatException on the same exception and combines their output. The two private helpers feed
 * only the token. The token uses short names from the first stack frame, while the report prints
 * full type names for every frame. No state is kept between calls.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Gecko.FenraVel.Droid.Infrastructure.Services
{
    public static class ExceptionFormatterService
    {
        /// <summary>
        /// Builds "Class Method ExceptionType" from the first frame of the exception's trace, which
        /// is where it was thrown; an InvalidOperationException thrown in Reader.Load gives "Reader
        /// Load InvalidOperationException".
        /// </summary>
        public static string FormatToken(Exception exception)
        {
            // The true argument also asks for file and line info, but the token reads only the
            // method and its type.
            var frames = new StackTrace(exception, true).GetFrames();

            // An exception that was created but never thrown has no frames, and the caller then
            // gets an empty token.
            if (frames == null)
            {
                return string.Empty;
            }

            // Each helper falls back to a bracketed placeholder, so a frame without a method or
            // declaring type still yields three words.
            var frame = frames
                .Select(stackFrame => new { Class = GetClassName(stackFrame), Method = GetMethodName(stackFrame) })
                .First();

            var token = string.Format(
                "{0} {1} {2}",
                frame.Class,
                frame.Method,
                exception.GetType().Name);

            return token;
        }

        /// <summary>
        /// Report layout: the type and message, then only the first inner exception (deeper ones
        /// appear only in the Raw part), a blank line, one line per frame, another blank line, and
        /// finally the exception's full ToString text.
        /// </summary>
        public static string FormatException(Exception exception)
        {
            //Build Exception
            var stringBuilder = new StringBuilder();
            var frames = new StackTrace(exception).GetFrames();

            //Exception Field
            stringBuilder.AppendFormat("Exception: {0}", exception.GetType());
            stringBuilder.Append(Environment.NewLine);

            //Message Field
            stringBuilder.AppendFormat("Message: {0}", exception.Message);
            stringBuilder.Append(Environment.NewLine);

            //Inner Exception
            if (exception.InnerException != null)
            {
                stringBuilder.AppendFormat("Inner Exception: {0}", exception.InnerException.GetType());
                stringBuilder.Append(Environment.NewLine);
                    
                stringBuilder.AppendFormat("Inner Message: {0}", exception.InnerException.Message);
                stringBuilder.Append(Environment.NewLine);
            }

            stringBuilder.Append(Environment.NewLine);
            
            //StackFrame
            if (frames != null)
            {
                // Frames without method info are dropped, so this list can be shorter than the
                // real stack.
                foreach (var frame in frames)
                {
                    var method = frame.GetMethod();

                    if (method == null)
                    {
                        continue;
                    }

                    if (method.DeclaringType != null)
                    {
                        // Writes the full type name with its namespace, unlike the token, which
                        // uses the short name.
                        stringBuilder.AppendFormat("{0} ", method.DeclaringType);
                    }

                    stringBuilder.AppendFormat("{0} ", method.Name);
                    var parameters = method.GetParameters();

                    if (parameters.Length > 0)
                    {
                        stringBuilder.Append("( ");
                    }

                    foreach (var parameter in parameters)
                    {
                        // Each parameter is written as its full type followed by its name, such as
                        // "System.String path".
                        stringBuilder.AppendFormat("{0} {1}", parameter.ParameterType, parameter.Name);
                    }

                    if (parameters.Length > 0)
                    {
                        stringBuilder.Append(" )");
                    }

                    stringBuilder.Append(Environment.NewLine);
                }
            }

            stringBuilder.Append(Environment.NewLine);
            //Exception all Text
            stringBuilder.AppendFormat("Raw:\n{0}", exception);
            
            //Export to String
            var exceptionText = stringBuilder.ToString();
            return exceptionText;
        }

        /// <summary>
        /// The placeholders are used out of order: {3} is handled, {1} the line break, {0} the
        /// token and {2} the report, so the text reads "IsHandled: True", then "Token: ...", then
        /// the report, each followed by a line break.
        /// </summary>
        public static string FormatMessage(Exception exception, bool handled)
        {
            var token = FormatToken(exception);
            var formattedException = FormatException(exception);
            
            var message = string.Format(
                "IsHandled: {3}{1}Token: {0}{1}{2}{1}",
                token, Environment.NewLine, formattedException, handled);

            return message;
        }
                
        /// <summary>
        /// Returns the declaring type's short name, or a bracketed text saying whether the frame,
        /// the method or the type was null.
        /// </summary>
        private static string GetClassName(StackFrame frame)
        {
            if (frame == null)
            {
                return "[class was null]";
            }

            var method = frame.GetMethod();

            if (method == null)
            {
                return "[method was null]";
            }

            var clazz = method.DeclaringType;

            if (clazz == null)
            {
                return "[declaring type was null]";
            }

            return clazz.Name;
        }

        /// <summary>
        /// Runs the same null checks as GetClassName without the type step; a null frame gets the
        /// same "[class was null]" text.
        /// </summary>
        private static string GetMethodName(StackFrame frame)
        {
            if (frame == null)
            {
                return "[class was null]";
            }

            var method = frame.GetMethod();

            if (method == null)
            {
                return "[method was null]";
            }

            return method.Name;
        }
    }
}
