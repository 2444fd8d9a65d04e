/*
 * Empty class whose only member is a parameterless constructor with no state.
 */
using Plugin.Maui.ScreenBrightness;

namespace BLL
{
    public class PlatformClass1
    {
        public PlatformClass1()
        {

        }
    }
}
