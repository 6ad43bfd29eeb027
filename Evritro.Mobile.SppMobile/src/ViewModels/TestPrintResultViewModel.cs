/*
 * A view model for the screen that shows the result of a test print. The constructor stores the
 * services, builds the three commands and fills the title and instruction strings from localized
 * resources, adding the configured printer name where needed. Setting IsSuccessful raises change
 * notifications for ShowProfileDownload, Message and ButtonTxt, which hold no state and are worked
 * out from the current result on each read. ButtonCommand goes back by one page or to the root,
 * depending on the result. TapCommand opens DownloadLink in the system browser, so that link must
 * be set before the user taps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.SppMobile.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;


namespace Evritro.Mobile.SppMobile.ViewModels
{
	/// <summary>
	/// The view model for the test print result view
	/// </summary>
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "To be reviewed" )]
	[ViewModel]
	public class TestPrintResultViewModel : ViewModelBase
	{
		private readonly ILocalize _localizeService;
		private readonly IMessengerService _messenger;
		private readonly IServerSettings _serverSettings;
		private ICommand _buttonCommand;
		private ICommand _tapCommand;
		private ICommand _backCommand;

		public ICommand ButtonCommand
		{
			get => _buttonCommand;
			set
			{
				if (Equals(_buttonCommand, value))
				{
					return;
				}

				_buttonCommand = value;
				OnPropertyChanged(nameof(ButtonCommand));
			}
		}

		public ICommand TapCommand
		{
			get => _tapCommand;
			set
			{
				if (Equals(_tapCommand, value))
				{
					return;
				}

				_tapCommand = value;
				OnPropertyChanged(nameof(TapCommand));
			}
		}

		public ICommand BackCommand
		{
			get => _backCommand;
			set
			{
				if (Equals(_backCommand, value))
				{
					return;
				}

				_backCommand = value;
				OnPropertyChanged(nameof(BackCommand));
			}
		}

		private INavigator _navigatorValue;
		/// <summary>
		/// The change notification uses the literal name "_navigator", which matches this
		/// property's name as written.
		/// </summary>
		public INavigator _navigator
		{
			get => _navigatorValue;
			set
			{
				if (Equals(_navigatorValue, value))
				{
					return;
				}

				_navigatorValue = value;
				OnPropertyChanged("_navigator");
			}
		}

		private PrintResult _isSuccessful;

		/// <summary>
		/// The print outcome that drives the screen. Bound views only learn of changes to the
		/// derived properties through the notifications raised here.
		/// </summary>
		public PrintResult IsSuccessful
		{
			get { return _isSuccessful; }
			set
			{
				// If the value is unchanged, the setter returns early and raises no notifications,
				// including those for the derived properties.
				if (_isSuccessful == value)
					return;
				_isSuccessful = value;

				//Change the UI based on if we were successful or not.
				OnPropertyChanged("ShowProfileDownload");
				OnPropertyChanged("Message");
				OnPropertyChanged("ButtonTxt");
				OnPropertyChanged("IsSuccessful");
			}
		}

		private string _instruction4;

		public string Instruction4
		{
			get { return _instruction4; }
			set
			{
				// The comparison is ordinal, so only text that differs by exact characters raises
				// a notification.
				if (string.Equals(_instruction4, value, StringComparison.Ordinal))
					return;
				_instruction4 = value;
				OnPropertyChanged("Instruction4");
			}
		}

		private string _instruction5;

		public string Instruction5
		{
			get { return _instruction5; }
			set
			{
				if (string.Equals(_instruction5, value, StringComparison.Ordinal))
					return;
				_instruction5 = value;
				OnPropertyChanged("Instruction5");
			}
		}

		private string _instruction6;

		public string Instruction6
		{
			get { return _instruction6; }
			set
			{
				if (string.Equals(_instruction6, value, StringComparison.Ordinal))
					return;
				_instruction6 = value;
				OnPropertyChanged("Instruction6");
			}
		}

		private string _instruction7;

		public string Instruction7
		{
			get { return _instruction7; }
			set
			{
				if (string.Equals(_instruction7, value, StringComparison.Ordinal))
					return;
				_instruction7 = value;
				OnPropertyChanged("Instruction7");
			}
		}

		private string _pageTitle;
		public string PageTitle
		{
			get
			{
				return _pageTitle;
			}
			set
			{
				if (string.Equals(_pageTitle, value, StringComparison.Ordinal))
					return;
				_pageTitle = value;
				OnPropertyChanged("PageTitle");
			}
		}
		private string _pageSubTitle;
		public string PageSubTitle
		{
			get
			{
				return _pageSubTitle;
			}
			set
			{
				if (string.Equals(_pageSubTitle, value, StringComparison.Ordinal))
					return;
				_pageSubTitle = value;
				OnPropertyChanged("PageSubTitle");
			}
		}


		private bool _printSuccess;

		public bool PrintSuccess
		{
			get { return _printSuccess; }
			set
			{
				if (_printSuccess == value)
					return;
				_printSuccess = value;
				OnPropertyChanged("PrintSuccess");
			}
		}



		private bool _showResetButton;

		public bool ShowResetButton
		{
			get { return _showResetButton; }
			set
			{
				if (_showResetButton == value)
					return;
				_showResetButton = value;
				OnPropertyChanged("ShowResetButton");
			}
		}

		public TestPrintResultViewModel( INavigator navigator,
			ILocalize localizeService, IMessengerService messenger, IServerSettings serverSettings )
		{
			//Synchronous Creation
			_navigator = navigator;
			_localizeService = localizeService;
			_messenger = messenger;
			_serverSettings = serverSettings;

			// CanExecute always returns true, so these buttons are never disabled. Command runs
			// each async lambda from a synchronous Execute, so the view does not wait for
			// navigation to finish.
			ButtonCommand = new Command( async () => await GoTo(), CanExecute );
			BackCommand = new Command( async () => await Back(), CanExecute );
			// DownloadLink is read when the user taps, not when the command is built, so it can be
			// set after construction.
			TapCommand = new Command(
				async () =>
				{
					await Browser.OpenAsync( DownloadLink, new BrowserLaunchOptions
					{
					   	LaunchMode = BrowserLaunchMode.SystemPreferred,
					   	TitleMode = BrowserTitleMode.Default
					   } );
				} );

			PageTitle = _localizeService.GetString("AppCode_PrintTitle");
			PageSubTitle = _localizeService.GetString("AppCode_InstallTitle");
			Instruction4 = _localizeService.GetString("AppCode_View1Instruction4");
			Instruction5 = _localizeService.GetString("AppCode_View1Instruction5");
			Instruction6 = _localizeService.GetString("AppCode_View1Instruction6");
			// The printer name fills the {0} placeholder in the resource. For example, "Connect to
			// {0}" with printer "P1" becomes "Connect to P1".
			Instruction7 = string.Format(_localizeService.GetString("AppCode_View1Instruction7"),_serverSettings.PrinterName);
		}

		private bool CanExecute() => true;

		/// <summary>
		/// This is true only for NoPrinterFound when the manual profile download setting is on. A
		/// Success result, or any other result, gives false even when the setting is on.
		/// </summary>
		public bool ShowProfileDownload =>
			IsSuccessful == PrintResult.NoPrinterFound && _serverSettings.ManualiOSProfileDownloadEnabled;

		/// <summary>
		/// Any result other than Success, including NoPrinterFound, shows the Instruction6 text.
		/// </summary>
		public string Message => IsSuccessful != PrintResult.Success ? _localizeService.GetString("AppCode_View1Instruction6") : _localizeService.GetString("AppCode_View1Instruction5");

		/// <summary>
		/// The label matches GoTo: "Retry" pops back one page to repeat the print, and
		/// "Return_Home" pops to the root.
		/// </summary>
		public string ButtonTxt => IsSuccessful != PrintResult.Success ? _localizeService.GetString("Retry") : _localizeService.GetString("Return_Home");

		/// <summary>
		/// A new list is built on every read, from the resource text split around the printer name.
		/// </summary>
		public List<string> InstructionText
		{
			get
			{
				return CreateInstructionText(_localizeService.GetString("AppCode_View1Instruction7"));
			}

		}

		public List<string> Instruction3
		{
			get
			{
				return CreateInstructionText(_localizeService.GetString("AppCode_View1Instruction3"));
			}
		}

		public string HelpText
		{
			get { return _localizeService.GetString("AppCode_View1Instruction9"); }
		}

		public string HelpText2
		{
			get { return _localizeService.GetString("AppCode_View2Instructions3"); }
		}

		private Uri _downloadLink;

		public Uri DownloadLink
		{
			get => _downloadLink; set
			{
				// Uri's == operator compares values, so assigning an equal new Uri instance raises
				// no notification.
				if (_downloadLink == value)
					return;
				_downloadLink = value;
				OnPropertyChanged(nameof(DownloadLink));
			}
		}

		/// <summary>
		/// Called by ButtonCommand. After a success it clears the whole navigation stack; after any
		/// other result it returns to the previous page in the print flow.
		/// </summary>
		private async Task GoTo()
		{
			//if this was not succesful, go back to the print flow
			//if this was succesful, pop back to the start.
			if (IsSuccessful == PrintResult.Success)
				await _navigator.PopToRootAsync(true);
			else
				await _navigator.PopAsync(true);
		}

		/// <summary>
		/// This always pops one page, whatever the print result.
		/// </summary>
		private async Task Back()
		{
			//Just go back
			await _navigator.PopAsync(true);
		}

		/// <summary>
		/// The text is split on '|', and the printer name is inserted between the first two parts.
		/// For example, "Select | in settings" with printer "P1" gives ["Select ", "P1", " in
		/// settings"]. Any parts after the second are dropped. Text with no '|' throws
		/// IndexOutOfRangeException at sourceParts[1].
		/// </summary>
		private List<string> CreateInstructionText(string sourceTxt)
		{
			string[] sourceParts = sourceTxt.Split('|');
			List<string> instructionParts = new List<string>()
			{ sourceParts[0], _serverSettings.PrinterName, sourceParts[1] };
			return instructionParts;
		}
	}
}
