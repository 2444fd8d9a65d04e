/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace Navigation
{
    public class PlatformClass1
    {
        public PlatformClass1()
        {
        }
    }
}
