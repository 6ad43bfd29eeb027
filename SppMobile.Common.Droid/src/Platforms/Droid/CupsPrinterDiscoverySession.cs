/*
 * Android print discovery session that offers one IPP printer, the one resolved for the print
 * service's current customer. Discovery, validation and state tracking all start from
 * GetPrinterInfoAsync. That method reads a cached AndroidPrinterInfo from the barrel or queries
 * the IPP service, and a one-slot semaphore serializes the work. State tracking then fetches the
 * printer's attributes through CheckPrinterAsync, which keeps its own per-printer cache, and
 * OnPrinterChecked republishes the printer with those capabilities. Each removal of a printer also
 * empties the whole barrel, so every cached entry is fetched again on the next call.
 */
using Android.PrintServices;
using Android.Print;
using Android.Widget;
using Microsoft.Extensions.Logging;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp;
using MonkeyCache;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.ServiceProxy.Models;
namespace SppMobile.Common.Platforms.Droid;

public class CupsPrinterDiscoverySession : PrinterDiscoverySession
{
    /// <summary>
    /// Cache key of the Android printer info.
    /// </summary>
    private const string AndroidPrinterInfoCacheKey = "android-printer-info-maui";
    /// <summary>
    /// Prefix of the per-printer attribute cache key. The printer's LocalId is appended to it
    /// verbatim, giving one entry per printer URL.
    /// </summary>
    private const string PrinterCapabilityCacheKey = "printer-attributes-maui";
    private readonly IPrintService _printService;
    private readonly IIppService _ippService;
    private readonly IBarrel _barrel;
    /// <summary>
    /// Holds the token source of each attribute fetch that is in flight, so
    /// OnStopPrinterStateTracking can cancel it. CheckPrinterAsync adds the entry and removes it.
    /// </summary>
    private readonly Dictionary<PrinterId, CancellationTokenSource> _ippPrintersStateTracking;
    private readonly ILogger _logger;
    /// <summary>
    /// Limited to one holder, so overlapping framework callbacks cannot query the IPP service and
    /// write the printer-info cache at the same time.
    /// </summary>
    private readonly SemaphoreSlim _semaphore;
    /// <summary>
    /// Stays null until GetPrinterInfoAsync first queries the service. Each query replaces it with
    /// a new source.
    /// </summary>
    private CancellationTokenSource _printerDiscoveryCancellationTokenSource;
    public CupsPrinterDiscoverySession(IPrintService printService, IIppService ippService, IBarrel barrel, ILogger<CupsPrinterDiscoverySession> logger)
    {
        _printService = printService;
        _ippService = ippService;
        _logger = logger;
        _barrel = barrel;
        _ippPrintersStateTracking = new Dictionary<PrinterId, CancellationTokenSource>();
        _semaphore = new SemaphoreSlim(1, 1);
        _logger.LogDebug("CupsPrinterDiscoverySession Constructed.");
    }
    public override void OnDestroy()
    {
        _logger.LogDebug("CupsPrinterDiscoverySession OnDestroy.");
    }
    /// <summary>
    /// The method is async void, so the framework callback returns before the work ends and any
    /// exception must be caught here.
    /// </summary>
    public override async void OnStartPrinterDiscovery(IList<PrinterId> priorityList)
    {
        _logger.LogDebug($"OnStartPrinterDiscovery: {priorityList.Count}");
        try
        {
            // Until the user is registered and mobile submission is enabled, no printer is
            // offered; a short toast explains why.
            if (_printService.IsRegistered == false)
            {
                _printService.ShowToastMessageByKey("print_service_user_not_registered", ToastLength.Short);
                return;
            }
            if (_printService.MobileSubmissionEnabled == false)
            {
                _printService.ShowToastMessageByKey("print_service_cloud_storage_not_enabled", ToastLength.Short);
                return;
            }
            AndroidPrinterInfo? printerInfo = await GetPrinterInfoAsync();
            // A non-empty URL implies printerInfo is not null. If a printer with that URL is
            // already listed, nothing is added again.
            if (!string.IsNullOrEmpty(printerInfo?.PrinterUrl) && Printers.Count(x => x.Id.LocalId == printerInfo.PrinterUrl) > 0)
            {
                return;
            }
            if (printerInfo != null)
            {
                // Reuses the id the system already holds in the priority list and generates a new
                // one only when there is none.
                PrinterId printerId = priorityList.FirstOrDefault(x => x.LocalId == printerInfo.PrinterUrl) ?? _printService.GeneratePrinterId(printerInfo.PrinterUrl);
                AddPrinters(new List<PrinterInfo> { printerId.ToPrinterInfo(printerInfo.PrinterName) });
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to discovery ipp printer.");
        }
    }
    public override async void OnStartPrinterStateTracking(PrinterId printerId)
    {
        _logger.LogDebug("onStartPrinterStateTracking: " + printerId.LocalId);
        try
        {
            var printerInfo = await GetPrinterInfoAsync();
            // Tracking an id that is not the current customer's printer removes that printer and
            // clears the cache.
            if (string.IsNullOrEmpty(printerInfo?.PrinterUrl) || !string.Equals(printerId.LocalId, printerInfo.PrinterUrl, StringComparison.OrdinalIgnoreCase))
            {
                RemovePrintersCache(new List<PrinterId> { printerId });
                return;
            }
            _logger.LogDebug("Checking printer status: " + printerId.LocalId);
            // An entry exists only while a fetch is running, so this stops a second check for a
            // fetch that has already been cancelled.
            if (_ippPrintersStateTracking.ContainsKey(printerId) && _ippPrintersStateTracking[printerId].IsCancellationRequested)
            {
                _logger.LogDebug("Checking Printer is aborted");
                return;
            }
            // Once capabilities are set, the printer is fully described and needs no further
            // attribute fetch.
            if (Printers.FirstOrDefault(x => x.Id.LocalId == printerId.LocalId)?.Capabilities != null)
            {
                return;
            }
            var printerCapabilitiesInfo = await CheckPrinterAsync(printerId);
            OnPrinterChecked(printerId, printerInfo.PrinterName, printerCapabilitiesInfo);
        }
        catch (IppResponseException ex)
        {
            _logger.LogError(ex, "Start printer state tracking has failed.");
            // Only these three status codes show a toast; any other code is only logged. A device
            // error also drops the printer and the cache.
            switch (ex.StatusCode)
            {
                case Evritro.Printing.Ipp.IppStatusCode.ClientErrorBadRequest:
                    _printService.ShowToastMessageByKey("CUPS_err_400", ToastLength.Long);
                    break;
                case Evritro.Printing.Ipp.IppStatusCode.ClientErrorNotFound:
                    _printService.ShowToastMessageByKey("CUPS_err_404", ToastLength.Long);
                    break;
                case Evritro.Printing.Ipp.IppStatusCode.ServerErrorDeviceError:
                    {
                        RemovePrintersCache(new List<PrinterId> { printerId });
                        _printService.ShowToastMessageByKey("CUPS_err_printer_null_when_printing", ToastLength.Long);
                        break;
                    }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Start printer state tracking has failed.");
        }
    }

    public override void OnStopPrinterDiscovery()
    {
        // Cancels the service query started by GetPrinterInfoAsync. If no query was ever started,
        // this does nothing.
        if (_printerDiscoveryCancellationTokenSource != null && !_printerDiscoveryCancellationTokenSource.IsCancellationRequested)
        {
            _printerDiscoveryCancellationTokenSource.Cancel();
        }
    }

    public override void OnStopPrinterStateTracking(PrinterId printerId)
    {
        // Cancels the running attribute fetch. CheckPrinterAsync removes the entry in its finally
        // block.
        if (_ippPrintersStateTracking.ContainsKey(printerId))
        {
            _ippPrintersStateTracking[printerId].Cancel();
        }
    }
    public override async void OnValidatePrinters(IList<PrinterId> printerIds)
    {
        _logger.LogDebug($"OnValidatePrinters: {printerIds.Count}");
        try
        {
            AndroidPrinterInfo printerInfo = await GetPrinterInfoAsync();
            if (string.IsNullOrEmpty(printerInfo?.PrinterUrl))
            {
                return;
            }
            // Only the id that matches the current printer URL is re-added. Other ids in the list
            // are left untouched.
            PrinterId? printerId = printerIds.FirstOrDefault(x => x.LocalId == printerInfo.PrinterUrl);
            if (printerId == null)
            {
                return;
            }
            // An already listed entry is kept as it is, with any capabilities it holds; otherwise
            // a bare entry is built.
            PrinterInfo? printer = Printers.FirstOrDefault(x => x.Id.LocalId == printerId.LocalId) ?? printerId.ToPrinterInfo(printerInfo.PrinterName);
            AddPrinters(new List<PrinterInfo> { printer });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "ValidatePrinters has failed.");
        }
    }
    public async Task<AndroidPrinterInfo> GetPrinterInfoAsync()
    {
        AndroidPrinterInfo printerInfo = null;
        await _semaphore.WaitAsync();
        try
        {
            // A cached value counts only while it exists and has not expired.
            if (_barrel.Exists(AndroidPrinterInfoCacheKey) && !_barrel.IsExpired(AndroidPrinterInfoCacheKey))
            {
                var cacheVal = _barrel.Get<AndroidPrinterInfo>(AndroidPrinterInfoCacheKey);
                // The cached URL must contain the current customer id, ignoring case. Otherwise
                // the customer has changed, the stale printer is removed with the whole barrel,
                // and the code falls through to a fresh query.
                if (IsSwitchCustomer(cacheVal.PrinterUrl, _printService.CustomerId) == false)
                {
                    // A cached empty URL is treated as a miss.
                    if (!string.IsNullOrEmpty(cacheVal.PrinterUrl))
                    {
                        printerInfo = cacheVal;
                    }
                }
                else
                {
                    var cachePrinter = Printers?.FirstOrDefault(x => x.Id.LocalId == cacheVal.PrinterUrl);
                    if (cachePrinter != null)
                    {
                        RemovePrintersCache(new List<PrinterId> { cachePrinter.Id });
                    }
                }
            }
            if (printerInfo == null)
            {
                _printerDiscoveryCancellationTokenSource = new CancellationTokenSource();
                // If ToPrinter yields null, printerInfo stays null and nothing is cached. Every
                // caller checks for a null result.
                printerInfo = (await _ippService.GetPrintersAsync(_printService.CustomerId, _printerDiscoveryCancellationTokenSource.Token)).ToPrinter()?.AndroidPrinterInfo();
                if (printerInfo != null)
                {
                    // A successful result is cached for one day.
                    _barrel.Add(AndroidPrinterInfoCacheKey, printerInfo, TimeSpan.FromDays(1));
                }
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged. The method then returns null, or the cached value if it
            // was set before the failure.
            _logger.LogError(ex, "Failed to get Android printer info.");
        }
        finally
        {
            // Released in finally so that a failed query cannot block later callers.
            _semaphore.Release();
        }
        return printerInfo;
    }
    private async Task<PrinterCapabilitiesInfo> CheckPrinterAsync(PrinterId printerId)
    {
        var local = printerId.LocalId;
        // The key is the prefix followed by the full LocalId.
        var cacheKey = PrinterCapabilityCacheKey + local;
        PrinterAttributes? printer = null;
        if (_barrel.Exists(cacheKey) && !_barrel.IsExpired(cacheKey))
        {
           printer = _barrel.Get<PrinterAttributes>(cacheKey);
        }
        if (printer == null)
        {
            var cts = new CancellationTokenSource();
            // The token is registered while attributes are being fetched so
            // OnStopPrinterStateTracking can cancel them. The entry is removed once the call
            // completes, whether it succeeds or throws.
            _ippPrintersStateTracking[printerId] = cts;
            IppAttributeCollection attributes;
            try
            {
                // LocalId must be an absolute URI; otherwise the Uri constructor throws, and the
                // exception reaches the caller's catch.
                attributes = await _ippService.GetPrinterAttributesAsync(new Uri(local), cts.Token);
            }
            finally
            {
                _ippPrintersStateTracking.Remove(printerId);
            }
            // A null conversion result is not cached and is passed on to ToCapabilitiesInfo as it
            // is.
            printer = attributes.ToPrinterAttributes();
            if (printer != null)
            {
                _barrel.Add(cacheKey, printer, TimeSpan.FromDays(1));
            }
        }
        return printer.ToCapabilitiesInfo(printerId, _printService.Context);
    }
    private void OnPrinterChecked(PrinterId printerId, string printerName, PrinterCapabilitiesInfo printerCapabilitiesInfo)
    {
        // A null capabilities value means the attributes could not be used, so the printer is
        // removed instead of being listed without capabilities.
        if (printerCapabilitiesInfo == null)
        {
            _logger.LogDebug("Couldn't get 'requested-attributes' from printer: " +
                             printerId.LocalId);
            RemovePrintersCache(new List<PrinterId> { printerId });
            return;
        }

        _logger.LogDebug("onPrinterChecked: adding printer with caps: " + printerId.LocalId);
        // An existing entry is rebuilt through the builder, which keeps its other fields and adds
        // the capabilities.
        PrinterInfo printer = Printers.FirstOrDefault(x => x.Id.LocalId == printerId.LocalId);
            if (printer != null)
            {
                var printerInfoBuilder = new PrinterInfo.Builder (printer);
                printerInfoBuilder.SetCapabilities (printerCapabilitiesInfo);
                printer = printerInfoBuilder.Build ();
                _logger.LogDebug ("onPrinterChecked: updated ipp printer with printer capability");
            }
            else
            {
                printer = printerId.ToPrinterInfo(printerName, printerCapabilitiesInfo);
                _logger.LogDebug("onPrinterChecked: no ipp printer could be found.");
            }

            // Adding a printer whose id is already listed updates that entry rather than
            // duplicating it.
            AddPrinters(new List<PrinterInfo> { printer });
        _logger.LogDebug("onPrinterChecked: Printer Added.");
    }
    private bool IsSwitchCustomer(string pirntUrl, string customerId)
    {
        // Returns true when the URL does not contain the print service's current customer id,
        // ignoring case. The comparison uses the service's value, not the customerId argument.
        return !pirntUrl.Contains(_printService.CustomerId, StringComparison.CurrentCultureIgnoreCase);
    }
    /// <summary>
    /// EmptyAll clears every barrel entry, including the printer info and the attribute cache of
    /// each printer, not just those of the removed ids.
    /// </summary>
    private void RemovePrintersCache(IList<PrinterId> printerIds)
    { 
        RemovePrinters(printerIds);
        _barrel.EmptyAll();
    }
}
