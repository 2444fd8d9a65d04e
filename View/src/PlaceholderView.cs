/*
 * Declares an empty class in the View namespace with no fields or methods.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Telephony;
using AndroidX.Core.Content;
using AndroidX.Activity.Result;

namespace View
{
    public class PlaceholderView
    {
    }
}
