using Android.Content;
using Android.Print;
using Android.Runtime;
using Android.Widget;

namespace SppMobile.Common.Platforms.Droid
{
    /// <summary>
    /// What a printer discovery session needs from the print service that created it.
    /// </summary>
    public interface IPrintService
    {
        /// <summary>
        /// Gets a value indicating whether the device is registered with the cloud.
        /// </summary>
        bool IsRegistered { get; }

        /// <summary>
        /// Gets a value indicating whether the customer allows printing from the device.
        /// </summary>
        bool MobileSubmissionEnabled { get; }

        /// <summary>
        /// Gets the registered customer's id.
        /// </summary>
        string CustomerId { get; }

        /// <summary>
        /// Gets the print service's context.
        /// </summary>
        Context Context { get; }

        /// <summary>
        /// Shows a toast with the text of the message key for the current culture.
        /// </summary>
        void ShowToastMessageByKey(string resourceKey, [GeneratedEnum] ToastLength duration = ToastLength.Long);

        /// <summary>
        /// Makes the id of one of the service's printers from its local id (the printer URL).
        /// </summary>
        PrinterId GeneratePrinterId(string localId);
    }
}
