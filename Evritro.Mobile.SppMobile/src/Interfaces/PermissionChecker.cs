/*
 * Checks camera permission and asks the platform for it when it is not yet granted. If it is still
 * refused, a yes/no dialog offers to open the app's settings. The dialog texts are looked up once
 * in the constructor, so a later language change does not reach an existing instance.
 */
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Interfaces;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;

namespace Evritro.Mobile.SppMobile.Interfaces
{
    public class PermissionChecker : IPermissionChecker
    {
        private readonly IPermissions _permissions;
        private readonly IDialogService _dialogService;
        private readonly IApplicationSettings _appSettings;
        private readonly ILogger _logger;
        private readonly string _applicationName;
        private readonly string _cameraPermissionRequest;
        private readonly string _yes;
        private readonly string _no;

        public PermissionChecker(IPermissions permissions, IDialogService dialogService, IApplicationSettings appSettings, ILogger<PermissionChecker> logger, ILocalize stringService)
        {
            _permissions = permissions;
            _dialogService = dialogService;
            _appSettings = appSettings;
            _logger = logger;

            // These four strings are the dialog title, the message and the two button captions
            // used by CanHazCamera.
            _applicationName = stringService.GetString("ApplicationName");
            _cameraPermissionRequest = stringService.GetString("Permissions_NeedsCameraRequest");
            _yes = stringService.GetString("Yes");
            _no = stringService.GetString("No");
        }

        /// <summary>
        /// Returns true only when the final status is Granted. Opening settings does not trigger a
        /// recheck, so a user who grants access there still gets false from this call.
        /// </summary>
        public async Task<bool> CanHazCamera()
        {
            var status = await _permissions.CheckStatusAsync<Permissions.Camera>();

            if (status != PermissionStatus.Granted)
            {
                _logger.LogDebug("Permission to use camera NOT GRANTED, request Permissions.");
                status = await _permissions.RequestAsync<Permissions.Camera>();
                _logger.LogDebug("Permissions received");
            }

            if (status != PermissionStatus.Granted)
            {
                // The settings prompt appears only where the platform can open settings. Otherwise
                // the refusal is returned without a dialog.
                if (_appSettings.CanOpenSettings)
                {
                    var openSettings = await _dialogService.DisplayAlert(_applicationName, _cameraPermissionRequest, _yes, _no);

                    if (openSettings)
                    {
                        _appSettings.OpenSettings();
                    }
                }
            }

            _logger.LogDebug("--CanHazCamera");
            return status == PermissionStatus.Granted;
        }
    }
}
