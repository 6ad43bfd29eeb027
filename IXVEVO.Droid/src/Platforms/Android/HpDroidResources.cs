/*
 * Supplies the color palette, keyed by name, that shared views look up through IResourceModule;
 * every entry is filled once in the constructor, and each read of Resources returns that same
 * dictionary.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using Evritro.Mobile.Forms.Core.Interfaces;

namespace IXVEVO.Droid.Platforms.Android
{
    public class HpDroidResources : IResourceModule
    {
        /// <summary>
        /// Returns the live dictionary rather than a copy, so a caller that adds or changes an
        /// entry alters it for every later reader.
        /// </summary>
        public ResourceDictionary Resources => _dictionary;

        /// <summary>
        /// Created with the instance, so Resources is never null.
        /// </summary>
        private readonly ResourceDictionary _dictionary = new ResourceDictionary();

        /// <summary>
        /// ResourceDictionary.Add throws on a key that is already present, so each name may appear
        /// only once here or construction fails.
        /// </summary>
        public HpDroidResources()
        {
            // FromArgb parses hex strings, and six digits carry no alpha, giving an opaque color;
            // Parse also accepts named colors such as White.
            _dictionary.Add("MainAppColor", Color.FromArgb("0096d6"));
            _dictionary.Add("ButtonColor", Color.Parse("White"));
            _dictionary.Add("ButtonTextColor", Color.Parse("Black"));
            _dictionary.Add("MainButtonIconColor", Color.FromArgb("0096d6"));
            _dictionary.Add("MainTextColor", Color.FromArgb("ffffff"));
            _dictionary.Add("SecondaryTextColor", Color.FromArgb("595959"));
            _dictionary.Add("ThirdTextColor", Color.FromArgb("FFFFFF"));
            _dictionary.Add("PinColor", Color.FromArgb("ffffff"));
            _dictionary.Add("ButtonEnabledTextColor", Color.FromArgb("FFFFFF"));
            _dictionary.Add("ButtonDisabledTextColor", Color.FromArgb("FFAA19"));
            _dictionary.Add("DocumentCounterPanelColor", Color.Parse("White"));
            _dictionary.Add("DocumentCounterPanelIconColor", Color.FromArgb("595959"));
            _dictionary.Add("DocumentCounterPanelTextColor", Color.FromArgb("595959"));
            _dictionary.Add("DocumentCounterPanelButtonColor", Color.FromArgb("87dbff"));
            _dictionary.Add("DocumentCounterPanelButtonTextColor", Color.FromArgb("595959"));
            _dictionary.Add("JobListViewFrameLineColor", Color.FromArgb("595959"));
            _dictionary.Add("ScanDocumentsBackgroundColor", Color.FromArgb("E6E7E9"));
            _dictionary.Add("ScanDocumentsTextColor", Color.FromArgb("000000"));

            // colors for the background
            _dictionary.Add("BackgroundStartColor", Color.FromArgb("87dbff"));
            _dictionary.Add("BackgroundEndColor", Color.FromArgb("0ab4fc"));

            // Secondary button colors
            _dictionary.Add("SecondaryButtonColor", Color.Parse("White"));
            _dictionary.Add("SecondaryButtonTextColor", Color.FromArgb("595959"));
            _dictionary.Add("SecondaryButtonIconColor", Color.FromArgb("595959"));

            _dictionary.Add("ThirdButtonIconColor", Color.FromArgb("0096d6"));
            _dictionary.Add("ThirdButtonColor", Color.FromArgb("0096d6"));
            _dictionary.Add("ThirdButtonTextColor", Color.Parse("White"));
            _dictionary.Add("FourthButtonColor", Color.Parse("White"));
            _dictionary.Add("FourthButtonIconColor", Color.Parse("White"));
            _dictionary.Add("FourthButtonTextColor", Color.FromArgb("595959"));

            // Badge
            _dictionary.Add("BadgeColor", Color.Parse("White"));

            // List
            _dictionary.Add("ListSelected", Color.FromArgb("0096d6"));
            _dictionary.Add("ListSelectedText", Color.Parse("White"));
        }
    }
}
