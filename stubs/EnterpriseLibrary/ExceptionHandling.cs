// Replacement for the part of Enterprise Library Exception Handling that ExceptionHandler calls:
// every policy writes the exception to the trace listeners and asks for no rethrow.
using System;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public static class ExceptionPolicy
    {
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            Trace.WriteLine(string.Format("[{0}] {1}", policyName, exceptionToHandle));
            return false;
        }
    }
}
