/*
 * Runs a test class in three phases by reflection: every method of the runtime type whose name
 * starts with "Precondition" is invoked through DTF.Invoke on this instance, then each "TC_"
 * method, then each "Postcondition" method. GetRuntimeMethods also returns private and static
 * methods, so subclasses can keep their test methods private. Within a phase, methods run in the
 * order reflection returns them.
 */
using System.Linq;
using System.Reflection;

namespace Testcase
{
    /// <summary>
    /// Provides a mechanism to invoke test cases.
    /// </summary>
    public class TC
    {
        public void Test()
        {
            var PreCond = GetType().GetRuntimeMethods().ToArray();
            foreach (var item in PreCond)
            {
                if (item.Name.StartsWith("Precondition"))
                {
                    DTF.Invoke(item, this);
                }
            }

            var TestCase = GetType().GetRuntimeMethods().ToArray();
            foreach (var item in TestCase)
            {
                if (item.Name.StartsWith("TC_") && !item.Name.StartsWith("Precondition"))
                {
                    DTF.Invoke(item, this);
                }
            }

            var PostCond = GetType().GetRuntimeMethods().ToArray();
            foreach (var item in PostCond)
            {
                if (item.Name.StartsWith("Postcondition"))
                {
                    DTF.Invoke(item, this);
                }
            }
        }
    }
}
