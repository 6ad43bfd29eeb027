using System.Threading.Tasks;

namespace Evritro.Mobile.SppMobile.Interfaces
{
    /// <summary>
    /// The platform's printer picker and test page print (iOS).
    /// </summary>
    public interface IPrintTestPageController
    {
        /// <summary>
        /// Shows the printer picker at the given point; true when a printer was picked.
        /// </summary>
        Task<bool> SelectPrinterAsync(double x, double y);

        /// <summary>
        /// Prints a test page with the given job name to the picked printer; true on success.
        /// </summary>
        Task<bool> PrintToPrinterAsync(string jobName);
    }
}
