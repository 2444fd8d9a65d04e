/*
 * Nests two enums, used by PelvirexAPI.AppMode and IFuncationBLL.OpenBrightness.
 */
namespace CommonLibrary.Model
{
    public class FuncationBLLModel
    {
        public enum UrlMode { Latest, Test }

        public enum BrightnessMode { Bright, Open, Back, Pending }
    }
}
