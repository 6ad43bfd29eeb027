// Stand-in for ZXing.Net.Mobile's MobileBarcodeScanningOptions (namespace ZXing.Mobile), which no
// registry serves. Only the options Evritro.Mobile.SppMobile sets are here.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }

        public bool UseNativeScanning { get; set; }

        /// <summary>
        /// Milliseconds after a result before another one is reported.
        /// </summary>
        public int DelayBetweenContinuousScans { get; set; }

        public bool? AutoRotate { get; set; }

        public int DelayBetweenAnalyzingFrames { get; set; }
    }
}
