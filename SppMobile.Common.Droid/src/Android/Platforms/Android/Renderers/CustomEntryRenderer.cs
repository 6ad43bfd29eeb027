/*
 * Declares an internal class that has no members and no base class, so it adds no behaviour of its
 * own.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using AView = Android.Views.View;
using Microsoft.Maui.Graphics.Platform;

namespace SppMobile.Common.Android.Platforms.Android.Renderers;

internal class CustomEntryRenderer
{
}
