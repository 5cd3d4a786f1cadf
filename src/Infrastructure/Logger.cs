/*
 * Log finds its caller's class and method names from the current stack trace and prefixes
 * non-empty notes with a dash separator; the private constructor leaves only the static method
 * usable.
 */
using System.Diagnostics;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Resources;

namespace CosmeticCase.Infrastructure
{
    public class Logger
    {

        private Logger() { }
        public static void Log(string notes = "")
        {

            StackTrace stackTrace = new StackTrace();
            string className = stackTrace.GetFrame(1).GetMethod().DeclaringType.Name;
            string methodName = stackTrace.GetFrame(1).GetMethod().Name;
            if (!string.IsNullOrEmpty(notes))
            {
                notes = " - " + notes;
            }

        }



    }
}
