/*
 * Gives pages a set of size-dependent values: when the page's size changes, the content's height
 * and width are copied into properties and four font sizes are scaled from the content height,
 * with the scale chosen by content width. Each property raises a change notification only when its
 * value differs. Once all are updated, the virtual OnSizeChanged hook runs so subclasses can apply
 * them.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Evritro.Mobile.Forms.Core.Views;

namespace Evritro.Mobile.SppMobile.Views
{
    public class BaseSppPage : BasePage
    {
        private double    _contentHeight;
        /// <summary>
        /// The setter compares with the stored value and returns early, so bindings are notified
        /// only on a real change; the width and the four font sizes repeat the same pattern.
        /// </summary>
        protected virtual double ContentHeight
        {
            get => _contentHeight;
            set
            {
                if( _contentHeight == value )
                    return;
                _contentHeight = value;
                OnPropertyChanged( nameof( ContentHeight ) );
            }
        }
        private double    _contentWidth;

        protected virtual double ContentWidth
        {
            get => _contentWidth;

            set
            {
                if( _contentWidth == value )
                    return;
                _contentWidth = value;
                OnPropertyChanged( nameof( ContentWidth ) );
            }
        }

        private double    _smallFontSize;

        protected virtual double SmallFontSize
        {
            get => _smallFontSize;
            set
            {
                if( _smallFontSize == value )
                    return;
                _smallFontSize = value;
                OnPropertyChanged( nameof( SmallFontSize ) );
            }
        }

        private double    _normalFontSize;

        protected virtual double NormalFontSize
        {
            get => _normalFontSize;

            set
            {
                if( _normalFontSize == value )
                    return;

                _normalFontSize = value;
                OnPropertyChanged( nameof( NormalFontSize ) );
            }
        }

        private double    _largeFontSize;

        protected virtual double LargeFontSize
        {
            get => _largeFontSize;

            set
            {
                if( _largeFontSize == value )
                    return;
                _largeFontSize = value;
                OnPropertyChanged( nameof( LargeFontSize ) );
            }
        }

        private double    _extraLargeFontSize;

        protected virtual double ExtraLargeFontSize
        {
            get => _extraLargeFontSize;

            set
            {
                if( _extraLargeFontSize == value )
                    return;

                _extraLargeFontSize = value;
                OnPropertyChanged( nameof( ExtraLargeFontSize ) );
            }
        }

        /// <summary>
        /// Subscribing in the constructor means every subclass page gets its extents recomputed on
        /// each size change without any wiring of its own.
        /// </summary>
        public BaseSppPage()
        {
            SizeChanged += InitializeExtents;
        }
        /// <summary>
        /// Evaluated once per page instance: 0 on iOS and 10 on every other platform.
        /// </summary>
        private readonly double _spaceFactor = DeviceInfo.Platform == DevicePlatform.iOS ? 0 : 10;

        #region Private Methods

        /// <summary>
        /// Reads Content directly, so a subclass must set Content before the page is first sized.
        /// All properties are assigned before OnSizeChanged is called, so an override reads the
        /// values for the new size.
        /// </summary>
        private void InitializeExtents(Object sender, EventArgs e)
        {
            ContentHeight = Content.Height;
            ContentWidth = Content.Width;
            LargeFontSize = CalculateLargeFontSize( Content );
            NormalFontSize = CalculateNormalFontSize( Content );
            SmallFontSize = CalculateSmallFontSize( Content );
            ExtraLargeFontSize = CalculateExtraLargeFontSize( Content );

            OnSizeChanged( sender, e );
        }

        protected virtual void OnSizeChanged( Object sender, EventArgs e ) {}

        /// <summary>
        /// Width picks the band (750 and up, 400 to 749, below 400) and height sets the size. For
        /// example, content 500 wide and 800 high falls in the middle band, giving 800 * 0.02 = 16.
        /// The three sibling methods use the same bands with larger factors.
        /// </summary>
        private double CalculateSmallFontSize( View content )
        {
            if( content.Width >= 750 )
                return content.Height * 0.015;
            if( content.Width >= 400 )
                return content.Height * 0.02;
            return content.Height * 0.025;
        }

        private double CalculateNormalFontSize( View content )
        {
            if( content.Width >= 750 )
                return content.Height * 0.02;

            if( content.Width >= 400 )
                return content.Height * 0.025;

            return content.Height * 0.03;
        }

        /// <summary>
        /// The two wider bands share one factor, so content 500 by 800 and 900 by 800 both give 800
        /// * 0.045 = 36; only widths below 400 get the larger 0.05.
        /// </summary>
        private double CalculateLargeFontSize( View content )
        {
            if( content.Width >= 750 )
                return content.Height * 0.045;

            if( content.Width >= 400 )
                return content.Height * 0.045;

            return content.Height * 0.05;
        }

        private double CalculateExtraLargeFontSize( View content )
        {
            if( content.Width >= 750 )
                return content.Height * 0.06;

            if( content.Width >= 400 )
                return content.Height * 0.065;

            return content.Height * 0.07;
        }

        #endregion
    }
}
