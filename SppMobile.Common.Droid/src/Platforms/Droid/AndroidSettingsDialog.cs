/*
 * Shows a native Android alert with one checkbox that edits IApplicationSettings.AdminModeEnabled.
 * Localized strings are fetched once in the constructor. Each Show call builds a new dialog on the
 * current activity, and the setting changes only when OK is pressed.
 */
using Android.Content;
using Android.Widget;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.SppMobile.Interfaces;

namespace SppMobile.Common.Platforms.Droid;

public class AndroidSettingsDialog : ISettingsDialog
{
    private readonly ILogger _logger;
    private readonly ILocalize _stringService;
    private readonly IApplicationSettings _settings;

    private string AdminModeTitle { get; set; }
    private string AdminModeNote { get; set; }
    private string AdminModeSwitchTitle { get; set; }
    private string DoneTitle { get; set; }
    private string Title { get; set; }

    public AndroidSettingsDialog(ILogger<AndroidSettingsDialog> logger, ILocalize stringService,
        IApplicationSettings settings)
    {
        _logger = logger;
        _stringService = stringService;
        _settings = settings;

        // The strings are looked up once, so an instance keeps the language that was in effect
        // when it was created.
        Title = _stringService.GetString("Settings_Title");
        AdminModeTitle = _stringService.GetString("Settings_AdminMode");
        AdminModeNote = _stringService.GetString("Settings_AdminNote");
        AdminModeSwitchTitle = _stringService.GetString("Settings_AdminModeSwitch");
        DoneTitle = _stringService.GetString("Settings_DoneButtonText");
    }
    
    /// <summary>
    /// Displays the settings of the app.
    /// </summary>
    public void Show()
    {
        var context = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
        // With no current activity, nothing is shown and the setting stays as it is.
        if (context == null)
        {
            return;
        }
#pragma warning disable CA1416
        var alert = new global::Android.App.AlertDialog.Builder(context);
        alert.SetTitle(Title);
        alert.SetMessage(AdminModeTitle);

        var layout = new LinearLayout(context);
        layout.Orientation = Orientation.Vertical;
        // Padding values are in pixels: left, top, right, bottom.
        layout.SetPadding(50, 40, 50, 10);

        var checkBox = new global::Android.Widget.CheckBox(context);
        checkBox.Text = AdminModeNote;
        // The checkbox starts from the stored setting, so opening the dialog and pressing OK
        // without changes keeps the current value.
        checkBox.Checked = _settings.AdminModeEnabled;

        layout.AddView(checkBox);
        alert.SetView(layout);
        
        // Only the positive button writes the setting. Dismissing the dialog any other way
        // discards the checkbox state.
        alert.SetPositiveButton("OK", (sender, args) =>
        {
            _settings.AdminModeEnabled = checkBox.Checked;
        });

        var dialog = alert.Create();
        dialog?.Show();
    }

    /// <summary>
    /// Handles the State change of the checkbox.
    /// </summary>
    /// <param name="sender">sender of the event</param>
    /// <param name="e">Event Handler</param>
    void Checkbox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
    {
        _settings.AdminModeEnabled = e.IsChecked;
    }
}
