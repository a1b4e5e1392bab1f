/*
 * WriteLine takes a line of text and returns without using it.
 */
namespace Pyro.Utils
{
    public static class TimeDebug
    {
        public static void WriteLine(string line)
        {
        }
    }
}
