/*
 * Contract for the main page address, plus brightness, loading and share actions, each driven by
 * one argument.
 */
using CommonLibrary.Model;

namespace InterfaceLibrary.BLL
{
    public interface IFuncationBLL
    {
        string GetMainPageUrl();

        void OpenBrightness(FuncationBLLModel.BrightnessMode brightness);

        void OpenLoading(string content);

        void OpenShare(string content);
    }
}
