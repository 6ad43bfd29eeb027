/*
 * Forwards the text of each non-null barcode scan to the activation-code view model's
 * DoneScanningCommand, and ignores null results.
 */
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.SppMobile.ViewModels;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using ZXing;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.Views
{
    [View]
    public class ScanActivationCodePage : BaseScanPage
    {
        public ScanActivationCodePage(ILogger<ScanActivationCodePage> logger) : base(logger)
        {
        }

        protected override Task OnScanResult(Result result)
        {
            if (result != null)
                ((ScanActivationCodeViewModel) BindingContext).DoneScanningCommand.Execute(result.Text);
            return Task.FromResult(0);
        }
    }
}
