// Stands in for the device test framework (DTF) that runs the home screen's test cases (065) on the TV: called members
// only. Each check and each case run is written to standard output, one a line: "DTF PASS name" or "DTF FAIL name",
// a case that throws as "DTF FAIL Class.Method: message".
using System;
using System.Reflection;

public static class DTF
{
    public static void ASSERT(string name, bool result)
    {
        Console.WriteLine((result ? "DTF PASS " : "DTF FAIL ") + name);
    }

    /// <summary>The check with the case and the source line it stands in.</summary>
    public static void ASSERT(string name, bool result, string testCase, string file, int line)
    {
        ASSERT(name + " (" + testCase + ", " + System.IO.Path.GetFileName(file) + ":" + line + ")", result);
    }

    public static void Invoke(MethodInfo method, object target)
    {
        string name = method.DeclaringType.Name + "." + method.Name;
        try
        {
            method.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("DTF FAIL " + name + ": " + e.InnerException?.Message);
        }
    }
}
