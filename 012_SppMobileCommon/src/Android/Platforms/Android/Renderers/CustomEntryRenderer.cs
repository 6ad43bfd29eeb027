using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Evritro.Mobile.SppMobile.Utils;
using AView = Android.Views.View;
using Microsoft.Maui.Graphics.Platform;
using Evritro.Mobile.SppMobile.Platforms.Controls.BaseContentView;

namespace SppMobile.Common.Android.Platforms.Android.Renderers;

internal class CustomEntryRenderer
{
}
