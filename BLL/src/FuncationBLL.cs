/*
 * Bridges web-page requests to device features: it builds the main page address with an encrypted
 * token, holds the screen at full brightness and later restores it, shows or hides a loading
 * spinner, and opens the system share sheet from a JSON description. Brightness keeps the earlier
 * level in CurrentBrightValue between an Open call and a later Back call. The token path runs
 * through Base64Decode and then EncryptAES256_STD.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Acr.UserDialogs;
using CommonLibrary;
using CommonLibrary.Model;
using Newtonsoft.Json;
using InterfaceLibrary.BLL;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using BLL;

namespace BLL
{
    public class FuncationBLL : IFuncationBLL
    {
        public float CurrentBrightValue { get; set; }

        public string GetMainPageUrl()
        {
            // Picks the base address by mode and stores it in UseWebUrl, so anything reading that
            // property afterwards sees the address this call used; any mode other than Latest gets
            // the test address.
            UseWebUrl = PelvirexAPI.AppMode == FuncationBLLModel.UrlMode.Latest ? PelvirexAPI.DefaultWebUrl : PelvirexAPI.TestWebUrl;
            string outString = UseWebUrl;
            List<string> PromotionParams = new List<string>();

            clsWebUrlToken clswebtoken = new clsWebUrlToken()
            {
                Source = PelvirexAPI.AppName,
                DeviceID = Settings.APP_TOKEN,
                FCMToken = Settings.FCM_TOKEN,
                Version = PelvirexAPI.AppVersion
            };

            // EncryptAES256_STD turns the decoded key and IV strings into UTF-8 bytes, so those
            // byte counts must suit AES (16, 24 or 32 for the key, 16 for the IV), or assigning
            // them throws.
            string key = Base64Decode(PelvirexAPI.ApiKey);
            string iv = Base64Decode(PelvirexAPI.ApiIV);
            // The token JSON is encrypted and Base64 encoded, then URL-encoded, because Base64
            // output can hold '+', '/' and '=', which a query string would otherwise misread.
            PromotionParams.Add("?token=" + HttpUtility.UrlEncode(EncryptAES256_STD(JsonConvert.SerializeObject(clswebtoken), key, iv)));
            foreach (string str in PromotionParams)
            {
                outString += str;
            }

            return outString;
        }

        public string UseWebUrl { get; set; } = PelvirexAPI.DefaultWebUrl;
        private string _useWebUrl = "";

        //亮度控制
        public void OpenBrightness(FuncationBLLModel.BrightnessMode brightness)
        {
            // The work goes to a new thread that at once posts back to the main thread, where
            // brightness and preferences are changed; this call returns before the change happens.
            Thread thread = new Thread(delegate ()
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (Preferences.ContainsKey("DeviceIsBrightnessOn"))
                    {
                        Preferences.Remove("DeviceIsBrightnessOn");
                    }

                    switch (brightness)
                    {
                        case FuncationBLLModel.BrightnessMode.Open:
                            Preferences.Set("DeviceIsBrightnessOn", true); //持續螢幕亮
                            // Keeps the level in effect before forcing maximum: for example 0.4 is
                            // stored and the screen goes to 1, so Back can later restore 0.4.
                            CurrentBrightValue = Plugin.Maui.ScreenBrightness.ScreenBrightness.Default.Brightness;
                            Plugin.Maui.ScreenBrightness.ScreenBrightness.Default.Brightness = 1;
                            break;
                        case FuncationBLLModel.BrightnessMode.Back:
                            Preferences.Set("DeviceIsBrightnessOn", false);//恢復螢幕亮度
                            // If Open never ran, CurrentBrightValue is still 0, so the current
                            // level is reused and Back leaves brightness unchanged rather than
                            // setting it to 0.
                            CurrentBrightValue = CurrentBrightValue == 0 ? Plugin.Maui.ScreenBrightness.ScreenBrightness.Default.Brightness : CurrentBrightValue;
                            Plugin.Maui.ScreenBrightness.ScreenBrightness.Default.Brightness = CurrentBrightValue;
                            break;
                    }
                });
            });

            thread.Start();
        }

        //跑圈圈
        public void OpenLoading(string content)
        {
            // Only "show", in any letter case, shows the spinner; every other value hides it.
            if (content.ToLower().Equals("show"))
            {
                UserDialogs.Instance.ShowLoading("", MaskType.Clear);
            }
            else
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        //分享功能
        public void OpenShare(string content)
        {
            try
            {
                // Malformed JSON, a missing Type or a failure thrown here is caught and ignored; a
                // Type other than text or uri shares nothing.
                clsShareCode shareCode = JsonConvert.DeserializeObject<clsShareCode>(content);

                if (shareCode.Type.ToLower().Equals("text"))
                {
                    ShareTextRequest request = new ShareTextRequest
                    {
                        Title = shareCode.Title,
                        Text = shareCode.Text
                    };

                    Share.RequestAsync(request);
                }
                else if (shareCode.Type.ToLower().Equals("uri"))
                {
                    ShareTextRequest request = new ShareTextRequest
                    {
                        Title = shareCode.Title,
                        Uri = shareCode.Uri
                    };

                    Share.RequestAsync(request);
                }
            }
            catch (Exception)
            {

            }
        }

        private string EncryptAES256_STD(string toEncrypt, string key, string iv)
        {
            string cipherresult = string.Empty; // Declare the string used to hold
                                                // the encrypted text.

            using (Aes myAes = Aes.Create())
            {
                // Aes defaults to CBC mode with PKCS7 padding, so the cipher text is padded to a
                // multiple of 16 bytes, with a whole extra block when the input is already
                // aligned.
                myAes.Key = Encoding.UTF8.GetBytes(key);
                myAes.IV = Encoding.UTF8.GetBytes(iv);

                //Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, myAes.CreateEncryptor(myAes.Key, myAes.IV), CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            //Write all data to the stream.
                            swEncrypt.Write(toEncrypt);
                        }
                        // Read only after the StreamWriter is disposed, which flushes it and
                        // closes the CryptoStream so the final padded block reaches msEncrypt.
                        cipherresult = Convert.ToBase64String(msEncrypt.ToArray()); // Base64 轉碼
                    }
                }

                return cipherresult;
            }
        }

        private static string Base64Decode(string ABase64)
        {
            // Throws FormatException when the input is not valid Base64.
            byte[] bytes = Convert.FromBase64String(ABase64);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
