using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.SppMobile.Extensions;
using System;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace Evritro.Mobile.SppMobile.Views
{
    public abstract class BaseScanPage : BaseSppPage
    {
        #region Private Members
        
        protected readonly ILogger _logger;
        #endregion

        #region Protected Members
        
        
        /// <summary>
        /// This is our overall layout.
        /// </summary>
        protected Grid _mainLayout;

        /// <summary>
        /// This control is our actual scanner.
        /// </summary>
        protected ZXingScannerView _barcodeScanner;
        
        /// <summary>
        /// The logo image
        /// </summary>
        protected Image _logo;

        /// <summary>
        /// The sample QrCode image.  It is only used for instructional purposes.  The
        /// actual readable QrCode is in the bitmap resource.
        /// </summary>
        protected Image _sampleQrCode;

        /// <summary>
        /// The reticle is OVER our preview panel just to give the user
        /// an idea of the QrCode's "optimal" position within the preview.
        /// </summary>
        protected Image _reticle;

        /// <summary>
        /// Top-most instructional label
        /// </summary>
        protected Label _instructions1;

        /// <summary>
        /// The label under the sample QrCode.
        /// </summary>
        protected Label _instructions2;
        
        /// <summary>
        /// Our stack layout for the upper portion of the layout.
        /// </summary>
        protected StackLayout _topLayout;

        /// <summary>
        /// Our stack layout for the lower portion of the layout.
        /// </summary>
        protected StackLayout _bottomLayout;
        #endregion

        #region Abstract Methods
        #region Protected Methods
        /// <summary>
        /// Receives each decoded QR code on the main thread, with the scanner's analysis already
        /// paused by OnScanned.
        /// </summary>
        protected abstract Task OnScanResult(Result result);

        #endregion
        #endregion
        #region Protected Methods
        
        /// <summary>
        /// Calculate the font size for the labels above and below the scanner.
        /// This number is dependent on if we are in landscape or portrait and the
        /// overall height.
        /// </summary>
        /// <param name="content"></param>
        protected double CalculateTopTextFontSize(View content)
        {
            // The size scales with the content height and shrinks on wider content. For example, a
            // height of 800 gives 16 at a width of 750 or more, 20 at 400 to 749, and 24 below
            // 400.
            if (content.Width >= 750)
            {
                return content.Height * 0.020;
            }
            else if (content.Width >= 400)
            {
                return content.Height * 0.025;
            }
            else
            {
                return content.Height * 0.030;
            }
        }

        /// <summary>
        /// Gives 2% of the height at a width of 750 or more, and 2.5% otherwise.
        /// </summary>
        protected double CalculateBottomTextFontSize(View content)
        {
            double fontSize;
            if (content.Width >= 750)
            {
                return content.Height * 0.02;
            }
            else if (content.Width >= 400)
            {
                fontSize = content.Height * 0.025;
            }
            else
            {
                fontSize =  content.Height * 0.025;
            }
            
            return fontSize;
        }

        protected virtual ZXingScannerView CreateBarcodeScanner()
        {
            var result = new ZXingScannerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            result.OnScanResult += OnScanned;

            // Only QR codes are decoded. After a result, 1250 ms pass before another is reported,
            // and frames are analysed 5 ms apart.
            result.Options = new MobileBarcodeScanningOptions
            {
                PossibleFormats = new List<BarcodeFormat> {BarcodeFormat.QR_CODE},
                UseNativeScanning = true,
                DelayBetweenContinuousScans = 1250,
                AutoRotate = false,
                DelayBetweenAnalyzingFrames = 5
            };
            return result;
        }

        protected virtual Image CreateLogo()
        {
            var logo = new Image
            {
                Source = ResourceExtensions.GetImageSource("HeaderLogo",  "headerlogo.png")
            };
                
            logo.HorizontalOptions = LayoutOptions.Center;
            logo.VerticalOptions = LayoutOptions.Center;
            
            return logo;
        }
        
        
        protected virtual StackLayout CreateTopLayout()
        {
            var layout = new StackLayout
            {
                Padding = 10,
                Spacing = 10,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            
            
            layout.SetDynamicResource(BackgroundColorProperty, "MainAppColor");

            layout.Children.Add(_logo);
            layout.Children.Add(_instructions1);

            return layout;
        }
        

        protected virtual Label CreateInstructions1()
        {
            var result = new Label
            {
                FontSize = CalculateTopTextFontSize(Content)
            };
            result.VerticalOptions = LayoutOptions.Center;
   
            result.SetDynamicResource(Label.TextColorProperty, "MainTextColor");
            return result;
        }

        protected virtual Label CreateInstructions2()
        {
            var result = new Label();
            result.VerticalOptions = LayoutOptions.Center;
            
            result.SetDynamicResource(StyleProperty, "ScanInstructions");
            result.SetDynamicResource(Label.TextColorProperty, "MainTextColor");
            return result;
        }


        /// <summary>
        /// Create the stack layout which will house our "Instructions" label and our sample qr code
        /// </summary>
        /// <returns></returns>
        protected virtual StackLayout CreateBottomLayout()
        {
            var layout = new StackLayout
            {
                Padding = new Thickness(10,10,10,30),
                Spacing = 10,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            layout.SetDynamicResource(BackgroundColorProperty, "MainAppColor");
 
            layout.Children.Add(_sampleQrCode);
            layout.Children.Add(_instructions2);

            return layout;
        }

        /// <summary>
        /// Create the sample qrCode image.  WE create as a separate image since we adjust the size over the top of the preview.
        /// </summary>
        /// <returns></returns>
        protected virtual Image CreateSampleQrCode()
        {
            var result = new Image { Source = ImageSource.FromFile("qrcode.png") };
            return result;
        }

        /// <summary>
        /// Create our reticle image - This is an image placed over the middle of the image preview to assist
        /// the user in getting position.
        /// </summary>
        /// <returns></returns>
        protected virtual Image CreateReticle()
        {
            return new Image
            {
                Source = ImageSource.FromFile("reticle.png"),
                Opacity = 0.3f,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        }
        
        
        
        protected virtual void SetupBinding()
        {
            // Both scanning and analysing follow the view model's single IsScanning value.
            _barcodeScanner.SetBinding(ZXingScannerView.IsScanningProperty, "IsScanning");
            _barcodeScanner.SetBinding(ZXingScannerView.IsAnalyzingProperty, "IsScanning");
            
            _instructions1.SetBinding(Label.TextProperty, "Instructions1");
            _instructions2.SetBinding(Label.TextProperty, "Instructions2");
        }

        #endregion
        #region Constructors
        
        protected BaseScanPage(ILogger logger)
        {
            _logger = logger;
            
            // The page title follows the binding context's Title property.
            this.SetBinding(TitleProperty, $"{nameof(Title)}");
            
            SetDynamicResource(BackgroundColorProperty, "MainAppColor");
            NavigationPage.SetHasNavigationBar(this, false);
            
            // Row 0 is a fixed 70 units, and the rest is shared 2:7:2. For example, at a height of
            // 840 the remaining 770 gives 140, 490 and 140.
            Content = _mainLayout = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition() { Height = 70},
                    new RowDefinition() { Height = new GridLength(2, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(7, GridUnitType.Star) },
                    new RowDefinition() {Height = new GridLength(2, GridUnitType.Star)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) },
                    new ColumnDefinition {Width = GridLength.Auto}
                }
            };
            
        }
        #endregion
        
        protected virtual void CreateControls()
        {
            _logo = CreateLogo();
            _barcodeScanner = CreateBarcodeScanner();
            _instructions1 = CreateInstructions1();
            _instructions2 = CreateInstructions2();
            _sampleQrCode = CreateSampleQrCode();
            _reticle = CreateReticle();
        }

        protected override void OnSizeChanged(object sender, EventArgs e)
        {
            base.OnSizeChanged(sender, e);

            // A later size change (rotation) builds the controls again, so the previous ones
            // leave the grid and the old scanner is unhooked; otherwise both would report a scan.
            if (_barcodeScanner != null)
            {
                _barcodeScanner.OnScanResult -= OnScanned;
                _mainLayout.Children.Clear();
            }

            // Controls are built here rather than in the constructor because the top label's font
            // size reads Content's Width and Height, which are only meaningful once the page has
            // been sized.
            CreateControls();
            SetupBinding();
            
            // Must follow CreateControls: the top and bottom layouts add _logo, _instructions1,
            // _sampleQrCode and _instructions2, which would still be null otherwise.
            _topLayout = CreateTopLayout();

            _bottomLayout = CreateBottomLayout();
            
            _mainLayout.Add(_topLayout, column: 1, row: 1);
            // The scanner spans columns 0 to 3 (all three columns) in row 2 only, giving the
            // preview the full width of the 7-star row.
            _mainLayout.AddWithSpan(_barcodeScanner, row: 2, column: 0, rowSpan: 1, columnSpan: 3);
            _mainLayout.Add(_bottomLayout, column: 1, row: 3);
            // Added after the scanner so it is drawn over the preview in the same cell.
            _mainLayout.Add(_reticle, column: 1, row: 2);

            // When the logo's size changes, the grid is laid out again so the rows around it are
            // recalculated.
            _logo.SizeChanged += (s2, e1) => ((IView)_mainLayout).InvalidateMeasure();

        }

        #region Private Methods

        /// <summary>
        /// ZXing raises the result off the UI thread, so the handler is moved to the main thread.
        /// Analysis is switched off before awaiting the subclass so no further frames are decoded
        /// while that result is being handled.
        /// </summary>
        private void OnScanned(Result result)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                _barcodeScanner.IsAnalyzing = false;
                await OnScanResult(result);
            });
        }
        #endregion

        public override void Cleanup()
        {
            base.Cleanup();
            _logger.LogDebug("Cleanup in RegistrationPage");
            // Unhooking the handler stops the scanner from calling back into this page. There is
            // no scanner when the page was never sized, and after this call _barcodeScanner is
            // null.
            if (_barcodeScanner != null)
                _barcodeScanner.OnScanResult -= OnScanned;
            _barcodeScanner = null;
            
        }
    }

}
