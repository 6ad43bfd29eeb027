/*
 * A Button whose text keeps its written case and which plays a shrink-and-restore pulse on each
 * click, scaling to 0.8 and back to 1.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.Forms.Core.Views
{
    public class AnimatedButton : Button
    {
        private const uint DefaultAnimationTime = 70;

        public uint AnimationTime { get; set; } = DefaultAnimationTime;

        public AnimatedButton()
        {
            TextTransform = TextTransform.None;

            Clicked += async (sender, e) =>
                       {
                           try
                           {
                               var btn = (AnimatedButton)sender;
                               // The two steps are awaited in turn, so one pulse lasts twice
                               // AnimationTime, 140 ms by default.
                               await btn.ScaleTo(0.8, AnimationTime);
                               await btn.ScaleTo(1, AnimationTime);
                           }
                           catch (Exception)
                           {
                           }
                       };
        }
    }
}
