/*
 * Holds a printer's media, margin, resolution, color and duplex capabilities, along with their
 * defaults, as plain properties.
 */
namespace Evritro.Mobile.ServiceProxy.Models
{
    public class PrinterAttributes
    {
        public string MediaDefault { get; set; }
        public string[] MediaSupported {get;set;}
        public int MediaLeftMarginSupported { get; set; }
        public int MediaRightMarginSupported { get; set; }
        public int MediaTopMarginSupported { get; set; }
        public int MediaBottomMarginSupported { get; set; }    
        /// <summary>
        /// DefaultDpi alone is nullable, so an unknown default resolution stays apart from zero;
        /// the other ints default to 0.
        /// </summary>
        public int? DefaultDpi { get; set; }
        public int[] DpiSupported { get; set; }
        public int ColorModeSupported {get;set;}
        public int ColorModeDefault { get; set; }
        public int DuplexModeDefault { get; set; }
        public int DuplexModeSupported { get; set;}
    }
}
