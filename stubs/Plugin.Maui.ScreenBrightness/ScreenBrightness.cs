// Stand-in for the Plugin.Maui.ScreenBrightness package, which NuGet does not serve here: the
// screen holds its level (0.5 at start) and writes each level it is set to.
namespace Plugin.Maui.ScreenBrightness
{
    public class ScreenBrightness
    {
        public static ScreenBrightness Default { get; } = new ScreenBrightness();

        float brightness = 0.5f;

        public float Brightness
        {
            get => brightness;
            set
            {
                brightness = value;
                Console.WriteLine(FormattableString.Invariant($"brightness: {value}"));
            }
        }
    }
}
