/*
 * Carries a scanned barcode string and a ReleaseAll flag from the sender to subscribers matched by
 * MessageId. Both values are set in the constructor but remain writable.
 */
using Evritro.Mobile.Forms.Core.Messages;

namespace Evritro.Mobile.SppMobile.Messages
{
    public class BarcodeScannedMessage : MessageBase
    {

        public string Barcode { get; set; }

        public bool ReleaseAll { get; set; }

        public BarcodeScannedMessage(object sender, string barcode, bool releaseAll)
            : base(sender)
        {
            Barcode = barcode;
            ReleaseAll = releaseAll;
        }

        public static string MessageId = "BarcodeScannedMessage";
    }
}
