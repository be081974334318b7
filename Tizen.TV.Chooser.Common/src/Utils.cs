/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
namespace Tizen.TV.Chooser.Common
{
    public class Utils
    {
        public Utils()
        {
        }
    }
}
