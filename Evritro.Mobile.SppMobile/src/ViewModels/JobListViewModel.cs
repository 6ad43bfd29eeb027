/*
 * Drives a print-job list screen. It loads jobs and accounts, tracks which jobs are selected, and
 * deletes, releases or moves the selected jobs to another account through IMobileDataService.
 * Selection lives on each JobItem's Selected flag, and ProcessSelectedDoc turns it into counts,
 * page totals and labels after every change. The delete and refresh commands and the barcode
 * handler pass their work to ExecuteWithErrorHandling, which turns exceptions into a dialog and
 * clears the busy flags. Releasing takes two steps: Scan checks the camera permission and opens
 * the scan modal, and a BarcodeScannedMessage, subscribed in Start and removed in Cleanup, then
 * starts Release, which polls the release status and finally calls RefreshData.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using Evritro.BillingAccounts.Models;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Messages;
using Evritro.Mobile.SppMobile.Models;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models;
using Xamarin.CommunityToolkit.ObjectModel;
using Microsoft.Maui.Controls;
using ErrorResponse = Evritro.Mobile.ServiceProxy.Models.HttpErrorResponse;

namespace Evritro.Mobile.SppMobile.ViewModels
{
    /// <summary>
    /// There is no separate selection list. Every count and label is recomputed from Items and each
    /// item's Selected flag, so any code that changes Selected must call ProcessSelectedDoc
    /// afterwards.
    /// </summary>
    [ViewModel]
    [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
    public class JobListViewModel : AccountViewModel
    {
        /// <summary>
        /// Stays null until Items is first assigned. The Items getter then hands out a new empty
        /// list on each read, while DeleteJobs and RefreshData read this field directly.
        /// </summary>
        private List<JobItem> _items;

        private bool _isRefreshing;
        private bool _isBusy;
        private bool _isDisabledAccount;

        private readonly ILocalize _stringService;
        private readonly INavigator _navigator;
        private readonly IMessengerService _messenger;
        private readonly IPermissionChecker _permissionChecker;
        private readonly ILogger<JobListViewModel> _logger;
        private readonly IMobileDataService _mobileDataService;
        private readonly IDialogService _dialogService;
        private readonly IApplicationSettings _settings;
        private string _printAllButtonText;
        private string _deleteButtonText;
        private string _refreshButtonText;
        private string _selectAllButtonText;
        private string _accountButtonText;

        private string _totalPagesLabel;
        private string _documentSelectedLabel;
        private string _documentSelectedNumberLabel;
        /// <summary>
        /// Nullable because it takes the result of a nullable Sum over the selected jobs'
        /// TotalPages. The constructor sets it to 0 before the first ProcessSelectedDoc.
        /// </summary>
        private int? _documentSelectedTotalPage;
        private string _delegatePrintJobLabelText;

        private string _pageTitle;
        private string _pagelabel;
        private string _pagesLabel;
        private string _emptyViewText;

        private ICommand _releaseCommand;
        private ICommand _refreshCommand;
        private ICommand _selectAllCommand;
        private ICommand _deleteCommand;
        private ICommand _deleteSingleJobCommand;

        /// <summary>
        /// Every text setter below compares ordinally and raises PropertyChanged only on a real
        /// change. Reassigning the same localized text in ProcessSelectedDoc therefore sends no
        /// update to the view.
        /// </summary>
        public string PrintAllButtonText
        {
            get => _printAllButtonText;
            set
            {
                if (string.Equals(_printAllButtonText, value, StringComparison.Ordinal))
                    return;

                _printAllButtonText = value;
                OnPropertyChanged();
            }
        }

        public string DeleteButtonText
        {
            get => _deleteButtonText;
            set
            {
                if (string.Equals(_deleteButtonText, value, StringComparison.Ordinal))
                    return;

                _deleteButtonText = value;
                OnPropertyChanged();
            }
        }

        public string RefreshButtonText
        {
            get => _refreshButtonText;
            set
            {
                if (string.Equals(_refreshButtonText, value, StringComparison.Ordinal))
                    return;

                _refreshButtonText = value;
                OnPropertyChanged();
            }
        }

        public string SelectAllButtonText
        {
            get => _selectAllButtonText;
            set
            {
                if (string.Equals(_selectAllButtonText, value, StringComparison.Ordinal))
                    return;

                _selectAllButtonText = value;
                OnPropertyChanged();
            }
        }

        public string AccountButtonText
        {
            get => _accountButtonText;
            set
            {
                if (string.Equals(_accountButtonText, value, StringComparison.Ordinal))
                    return;

                _accountButtonText = value;
                OnPropertyChanged();
            }
        }

        public string TotalPagesLabel
        {
            get => _totalPagesLabel;
            set
            {
                if (string.Equals(_totalPagesLabel, value, StringComparison.Ordinal))
                    return;

                _totalPagesLabel = value;
                OnPropertyChanged();
            }
        }

        public string DocumentSelectedLabel
        {
            get => _documentSelectedLabel;
            set
            {
                if (string.Equals(_documentSelectedLabel, value, StringComparison.Ordinal))
                    return;

                _documentSelectedLabel = value;
                OnPropertyChanged();
            }
        }

        public string DocumentSelectedNumberLabel
        {
            get => _documentSelectedNumberLabel;
            set
            {
                if (string.Equals(_documentSelectedNumberLabel, value, StringComparison.Ordinal))
                    return;

                _documentSelectedNumberLabel = value;
                OnPropertyChanged();
            }
        }

        public int? DocumentSelectedTotalPage
        {
            get => _documentSelectedTotalPage;
            set
            {
                // int.Equals here resolves to the static object.Equals on boxed values. Null and 0
                // count as different, and 5 equals 5.
                if (int.Equals(_documentSelectedTotalPage, value)) return;
                _documentSelectedTotalPage = value;
                OnPropertyChanged();
            }
        }

        public string DelegatePrintJobLabelText
        {
            get => _delegatePrintJobLabelText;
            set
            {
                if (string.Equals(_delegatePrintJobLabelText, value, StringComparison.Ordinal))
                    return;

                _delegatePrintJobLabelText = value;
                OnPropertyChanged();
            }
        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (string.Equals(_pageTitle, value, StringComparison.Ordinal))
                    return;

                _pageTitle = value;
                OnPropertyChanged();
            }
        }

        public string PageLabel
        {
            get => _pagelabel;
            set
            {
                if (string.Equals(_pagelabel, value, StringComparison.Ordinal))
                    return;

                _pagelabel = value;
                OnPropertyChanged();
            }
        }

        public string PagesLabel
        {
            get => _pagesLabel;
            set
            {
                if (string.Equals(_pagesLabel, value, StringComparison.Ordinal))
                    return;

                _pagesLabel = value;
                OnPropertyChanged();
            }
        }

        public string EmptyViewText
        {
            get => _emptyViewText;
            set
            {
                if (string.Equals(_emptyViewText, value, StringComparison.Ordinal)) return;
                _emptyViewText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each command property is assigned once in the constructor. The setters raise
        /// PropertyChanged only when a different instance is assigned.
        /// </summary>
        public ICommand ReleaseCommand
        {
            get => _releaseCommand;
            set
            {
                if (Equals(_releaseCommand, value)) return;
                _releaseCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand RefreshCommand
        {
            get => _refreshCommand;
            set
            {
                if (Equals(_refreshCommand, value)) return;
                _refreshCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand SelectAllCommand
        {
            get => _selectAllCommand;
            set
            {
                if (Equals(_selectAllCommand, value)) return;
                _selectAllCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand DeleteCommand
        {
            get => _deleteCommand;
            set
            {
                if (Equals(_deleteCommand, value)) return;
                _deleteCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand DeleteSingleJobCommand
        {
            get => _deleteSingleJobCommand;
            set
            {
                if (Equals(_deleteSingleJobCommand, value)) return;
                _deleteSingleJobCommand = value;
                OnPropertyChanged();
            }
        }

        #region constructor

        public JobListViewModel(ILocalize stringService,
            INavigator navigator,
            IMessengerService messenger,
            IDialogService dialogService,
            IApplicationSettings settings,
            ILogger<JobListViewModel> logger,
            IMobileDataService mobileDataService,
            IServerSettings serverSettings,
            IPermissionChecker permissionChecker)
            : base(serverSettings, mobileDataService, stringService)
        {
            _navigator = navigator;
            _messenger = messenger;
            _logger = logger;
            _stringService = stringService;
            _mobileDataService = mobileDataService;
            _dialogService = dialogService;
            _settings = settings;
            _permissionChecker = permissionChecker;

            // Button and page texts come from the localization service by key. ProcessSelectedDoc
            // later overwrites SelectAllButtonText, TotalPagesLabel and DocumentSelectedLabel with
            // formatted values.
            PrintAllButtonText = _stringService.GetString("Document_List_PrintButton");
            AccountButtonText = _stringService.GetString("Document_List_AccountButton");
            DeleteButtonText = _stringService.GetString("Document_List_DeleteButton");
            RefreshButtonText = _stringService.GetString("Document_List_RefreshButton");
            SelectAllButtonText = _stringService.GetString("Document_List_SelectAllButton");
            PageLabel = _stringService.GetString("Document_List_PageLabel");
            PagesLabel = _stringService.GetString("Document_List_PagesLabel");
            TotalPagesLabel = _stringService.GetString("Document_List_TotalPageLabel");
            DocumentSelectedLabel = _stringService.GetString("Document_List_DocumentSelectedText");
            DelegatePrintJobLabelText = _stringService.GetString("Document_List_DelegatePrintJobLabel");
            PageTitle = _stringService.GetString("Document_List_Page_Title");
            EmptyViewText = _stringService.GetString("Document_List_EmptyView");
            DocumentSelectedTotalPage = 0;

            // Runs with an empty list at this point. It yields " 0 / 0" and a total of 0, and
            // SelectAllButtonText becomes "Clear" because IsSelectedAllJobs counts 0 of 0 as all
            // selected.
            ProcessSelectedDoc();

            //Commands 
            ReleaseCommand = new AsyncCommand(Scan, CanExecute);
            // IsBusy must not change before this assignment. Its setter casts RefreshCommand to
            // AsyncCommand and calls ChangeCanExecute, which needs a non-null AsyncCommand here.
            RefreshCommand = new AsyncCommand(RefreshJobListCommand, CanExecute);
            SelectAllCommand = new Command(SelectAllJobs, CanExecute);
            DeleteCommand = new AsyncCommand(DeleteJobsCommand, CanExecute);
            // The generic command receives the JobItem bound as the command parameter and passes
            // it to DeleteJobCommand.
            DeleteSingleJobCommand = new AsyncCommand<JobItem>(DeleteJobCommand, CanExecute);

            // Starts AccountError empty. OnItemSelected sets it when setting the active account
            // fails or throws.
            AccountError = "";
        }

        #endregion

        #region override methods

        public override void Start()
        {
            // Start runs the base start logic and then subscribes to scans; Cleanup removes that
            // subscription.
            base.Start();
            _logger.LogDebug("On Appearing - Job List");
            // Removes any earlier registration by this instance before subscribing, so a repeated
            // Start keeps a single BarcodeScanned handler.
            _messenger.Unsubscribe<BarcodeScannedMessage>(this, BarcodeScannedMessage.MessageId);
            _messenger.Subscribe<BarcodeScannedMessage>(this, BarcodeScannedMessage.MessageId, BarcodeScanned);
            _mobileDataService.SentEventSink(EventSinks.Review);
        }

        //Disable all button if busy state
        private bool CanExecute()
        {
            // Each command reads this when it is queried. Only RefreshCommand is told to query
            // again, from the IsBusy setter.
            return !IsBusy;
        }


        /// <summary>
        /// Computed on each read. True only when at least one job is selected and nothing is
        /// running; IsBusy, Items and ProcessSelectedDoc raise its change notification.
        /// </summary>
        public bool IsButtonEnabled =>
            (Items?.Any(x => x.Selected) ?? false) && !IsBusy;


        public bool IsSelectAllButtonEnabled =>
            (Items?.Count() ?? 0) > 0 && !IsBusy;


        public bool IsRefreshButtonEnabled =>
            !IsBusy;

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value)
                    return;

                _isBusy = value;
                OnPropertyChanged();
                // IsDisabledAccount's getter includes _isBusy, so it also has to be re-announced
                // when busy changes.
                OnPropertyChanged(nameof(IsDisabledAccount));
                OnPropertyChanged(nameof(IsButtonEnabled));
                OnPropertyChanged(nameof(IsSelectAllButtonEnabled));
                OnPropertyChanged(nameof(IsRefreshButtonEnabled));
                ((AsyncCommand)RefreshCommand).ChangeCanExecute();
            }
        }

        public bool IsDisabledAccount
        {
            // True while a selected job is delegated (as set by ProcessSelectedDoc) or while busy.
            // The setter compares only the stored flag.
            get => _isDisabledAccount || _isBusy;
            set
            {
                if (_isDisabledAccount == value)
                    return;

                _isDisabledAccount = value;
                OnPropertyChanged();
            }
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value)
                    return;

                _isRefreshing = value;
                OnPropertyChanged();
            }
        }

        public List<JobItem> Items
        {
            // A null backing field yields a new empty list on each read. Changes made to that list
            // through Items are not kept.
            get => _items ?? new List<JobItem>();
            set
            {
                // List equality is by reference. A fresh list from GetJobsAsync always passes, but
                // reassigning the same instance after editing it in place does not.
                if (Equals(_items, value))
                    return;

                _items = value;

                // Recomputes the selection labels before the view is told that Items changed, so
                // the view reads labels that match the new list.
                ProcessSelectedDoc();
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsButtonEnabled));
                OnPropertyChanged(nameof(IsSelectAllButtonEnabled));
                OnPropertyChanged(nameof(IsRefreshButtonEnabled));
            }
        }

        public void SelectionChanged(JobItem job)
        {
            // A null job is ignored. Otherwise every item with a matching Identifier flips its
            // flag: one click selects, a second click clears.
            if (job == null) return;
            Items.ForEach(x =>
            {
                if (x.Identifier == job.Identifier) x.Selected = !x.Selected;
            });
            ProcessSelectedDoc();
        }

        //subscribed events 
        public override void Cleanup()
        {
            _messenger.Unsubscribe<BarcodeScannedMessage>(this, BarcodeScannedMessage.MessageId);
            base.Cleanup();
        }

        #endregion

        #region internal Methods

        /// <summary>
        /// Returns the job present in the longer list but missing from the shorter one, matched by
        /// Identifier. For example, previous {A,B} and current {A,B,C} gives C, and previous {A,B}
        /// and current {B} gives A. Equal counts return null. If the longer list has no identifier
        /// missing from the shorter one, First throws InvalidOperationException.
        /// </summary>
        private JobItem FindEffectedItem(List<JobItem> previousSelection, List<JobItem> currentSelection)
        {
            if (previousSelection.Count < currentSelection.Count)
                return currentSelection.Where(item => !previousSelection.Any(e => item.Identifier == e.Identifier)).First();

            if (previousSelection.Count > currentSelection.Count)
                return previousSelection.Where(item => !currentSelection.Any(e => item.Identifier == e.Identifier)).First();

            if (previousSelection.Count > currentSelection.Count && currentSelection.Count == 1)
                return previousSelection.First();

            return null;
        }

        bool IsSelectedAllJobs()
        {
            if (Items == null)
                return false;

            // An empty list counts as all selected, because 0 equals 0.
            return Items.Count() == Items.Count(x => x.Selected);
        }

        void SelectAllJobs()
        {
            //select all from the list 
            var toggleValue = !IsSelectedAllJobs();

            //toggle the select value for all 
            Items.ForEach(x => { x.Selected = toggleValue; });

            ProcessSelectedDoc();
        }

        private async Task DeleteJobsCommand()
        {
            // DeleteJobs() starts before ExecuteWithErrorHandling awaits it. Because the method is
            // async, its exceptions are stored in the task and surface at that await inside the
            // try.
            await ExecuteWithErrorHandling(DeleteJobs(), InternalErrorCodes.DocumentDeleteError);
        }

        private async Task DeleteJobs()
        {
            // Asks for confirmation only if a selected job is delegated. Declining returns without
            // deleting, and busy is never set.
            if (await ConfirmToDeleteDelegateJob(_items.Where(x => x.Selected)))
            {
                // Busy stays set until RefreshData finishes, or until ExecuteWithErrorHandling
                // clears it on an exception.
                IsBusy = true;             
                await _mobileDataService.DeleteJobs(Items?.Where(x => x.Selected));

                await RefreshData();
            }

        }

        private async Task DeleteJobCommand(JobItem job)
        {
            await ExecuteWithErrorHandling(DeleteSingleJob(job), InternalErrorCodes.DocumentDeleteError);
        }

        private async Task DeleteSingleJob(JobItem job)
        {
            bool tryToDelJob = (job != null);
            bool confirmToDeleteDelegateJob = await ConfirmToDeleteDelegateJob(new List<JobItem>() { job });
            // Deletes only when a job was passed and the delegated-job check (or its dialog)
            // allowed it. The job then goes to the same DeleteJobs call as a one-item list.
            if (tryToDelJob && confirmToDeleteDelegateJob)
            {
                IsBusy = true;
                await _mobileDataService.DeleteJobs(new List<JobItem>() { job });
                await RefreshData();
            }
        }

        private async Task<bool> ConfirmToDeleteDelegateJob(IEnumerable<JobItem> jobs)
        {
            // With a null sequence or no delegated job, returns true and shows no dialog.
            // Otherwise returns the result of the Yes/No warning dialog.
            if (jobs != null && jobs.Any(x => x.IsDelegatedJob))
                return await _dialogService.DisplayAlert(
                    _stringService.GetString("Dialog_Title_Warning"),
                    _stringService.GetString("DeleteDelegateMessageWithUserConfirm"),
                    _stringService.GetString("Yes"),
                    _stringService.GetString("No"));

            return true;
        }

        void ProcessSelectedDoc()
        {
            // Uses the literal "Clear" rather than a localized text when every job is selected.
            SelectAllButtonText = IsSelectedAllJobs() ? "Clear" : _stringService.GetString("Document_List_SelectAllButton");

            //Check out all selected doc to calculate total number of doc, page, and files
            var currentSelection = Items?.Where(x => x.Selected)?.ToList() ?? new List<JobItem>();

            // Example: 5 jobs, of which 2 are selected with 3 and 4 pages. The count label reads "
            // 2 / 5", the page total is 7, and both labels get the suffix "s" because 7 > 1 and 2
            // > 1.
            var totalDocSelected = currentSelection?.Count();

            // Marks the account control as disabled when any selected job is delegated. The
            // IsDisabledAccount getter also reports true while busy.
            IsDisabledAccount = Items?.Where(x => x.Selected).Where(x => x.IsDelegatedJob == true)?.Any() ?? false;

            DocumentSelectedNumberLabel = string.Format(" {0} / {1}", totalDocSelected, Items?.Count());

            DocumentSelectedTotalPage = currentSelection?.Sum(x => x.TotalPages);

            // The localized template receives only the plural suffix as its argument: "s" for more
            // than one page, and an empty string for 0 or 1.
            TotalPagesLabel = string.Format(_stringService.GetString("Document_List_TotalPageLabel"), (DocumentSelectedTotalPage > 1 ? "s" : ""));

            DocumentSelectedLabel = string.Format(_stringService.GetString("Document_List_DocumentSelectedText"), (totalDocSelected > 1 ? "s" : ""));

            // Selection is changed in place on JobItem objects, which the Items setter never sees.
            // This notification refreshes the enabled state of the buttons that need a selection.
            OnPropertyChanged("IsButtonEnabled");
        }

        private async Task RefreshJobListCommand()
        {
            await ExecuteWithErrorHandling(RefreshData(), InternalErrorCodes.DocumentRefreshError);
        }

        private async Task RefreshData()
        {
            // Refreshing and busy are cleared only at the end of the method; on an exception,
            // ExecuteWithErrorHandling clears them. Busy comes first: it disables the list's pull
            // to refresh, which would otherwise run this refresh a second time.
            IsBusy = true;
            IsRefreshing = true;

            var response = await _mobileDataService.GetJobsAsync();

            // The Items setter runs ProcessSelectedDoc and its notifications while busy is still
            // set.
            Items = response;

            await LoadAccounts();

            var refreshJobsPayload = new RefreshJobsPayload()
            {
                Jobs = _items,
                ActiveAccount = ActiveAccount ,
                Accounts = AccountModalValue?.Accounts
            };

            _messenger.Send(new RefreshJobsMessage(this), RefreshJobsMessage.MessageId, refreshJobsPayload);

            IsBusy = false;
            IsRefreshing = false;

            // Recomputes the labels once more after busy and refreshing are cleared, for the jobs
            // as fetched.
            ProcessSelectedDoc();
        }

        private async Task Scan()
        {
            // Without camera permission, or with no selected job, returns without a message and
            // without setting busy.
            var permission = await _permissionChecker.CanHazCamera();

            if (!permission)
                return;

            var selectedItems = Items.Where(x => x.Selected).ToArray();

            if (!selectedItems.Any())
                return;

            // ReleaseAll is false, which is the only kind of BarcodeScannedMessage that
            // BarcodeScanned acts on. JobCount is the number of jobs selected when the modal
            // opens.
            await _navigator.PushModalAsync(new Action<ScanViewModel>(model =>
            {
                model.JobCount = selectedItems.Count();
                model.ReleaseAll = false;
            }), true);
        }

        #endregion

        #region Release

        /// <summary>
        /// Async void so it can serve as the messenger callback. Exceptions from Release are caught
        /// by ExecuteWithErrorHandling's final catch, under the refresh error code.
        /// </summary>
        [SuppressMessage("ReSharper", "AsyncVoidMethod")]
        private async void BarcodeScanned(BarcodeScannedMessage message)
        {
            _logger.LogDebug("Barcode Scanned: " + message.Barcode + " ");

            // Release-all scans are ignored here. Busy is set before the release starts and stays
            // set through polling and the final refresh.
            if (message.ReleaseAll) return;

            IsBusy = true;

            await ExecuteWithErrorHandling(Release(message.Barcode), InternalErrorCodes.DocumentRefreshError);

        }

        private async Task Release(string barcode)
        {
            // The request holds the Identifier of each job selected at this moment, with the
            // scanned barcode as the release device.
            var response = await _mobileDataService.ReleaseJobsAsync(CreateReleaseJobsRequest(barcode));
            var status = string.Empty;

            if (response != null)
            {
                var done = false;
                var timer = new Stopwatch();
                timer.Start();
                // The wait limit is 20 s per job, with a minimum of 60 s. For example, 2 jobs
                // gives 60000 ms, and 5 jobs gives 100000 ms.
                var maxWaitTime = Math.Max(60, response.Jobs.Count * 20) * 1000;
                SecureJobReleaseStatus result;

                do
                {
                    _logger.LogDebug($"Polling for document release status update with release id '{response.Id}'");
                    // Each poll waits 10 s first. With a 60 s limit that allows about six status
                    // checks, because the elapsed time is compared only after each poll.
                    await Task.Delay(10000);
                    result = await _mobileDataService.ReleaseAllJobsStatusAsync(response.Id);

                    // Any status other than these three leaves done false, and the loop polls
                    // again until the time limit.
                    switch (result.Status)
                    {
                        case SecureJobReleaseStatusEnum.Releasing:
                            _logger.LogDebug($"{result.Progress.Released}/{result.Progress.Total} documents released to printer");
                            break;

                        case SecureJobReleaseStatusEnum.Error:
                            // Keeps the user-facing error text for the dialog shown after the
                            // loop.
                            status = result.ErrorMessage.UserMessage;
                            _logger.LogWarning($"{result.Progress.Released}/{result.Progress.Total} Error:  {status}");
                            done = true;
                            break;

                        case SecureJobReleaseStatusEnum.Released:
                            _logger.LogDebug($"All documents releaed to printer");
                            done = true;
                            break;

                    }
                } while (!done && timer.ElapsedMilliseconds < maxWaitTime);

                // A timeout is only logged; no dialog is shown for it, and the flow falls through
                // to the refresh below as if the release had completed.
                if (!done)
                {
                    _logger.LogWarning($"Waited {timer.ElapsedMilliseconds} ms and never got released state.");
                }

                // result holds the last polled status. Only an Error status shows a dialog, with
                // the message saved in the loop.
                if (result.Status == SecureJobReleaseStatusEnum.Error)
                {
                    await _dialogService.DisplayAlert(_stringService.GetString("Dialog_Title_Information"), status, _stringService.GetString("Close"));
                }
            }

            // Runs once whatever the outcome, also when the release call returned null, so the
            // list shows which jobs are left.
            await RefreshData();
            IsBusy = false;
        }

        ReleaseJobsRequest CreateReleaseJobsRequest(string barcode)
        {
            var jobs = new List<ReleaseJobRequest>();

            // Builds one request entry per selected job, turning each Identifier into a string;
            // unselected jobs are left out.
            Items.ForEach(x =>
            {
                if (x.Selected)
                    jobs.Add(new ReleaseJobRequest { Identifier = x.Identifier.ToString() });
            });

            return new ReleaseJobsRequest { ReleasePrintDevice = barcode, Jobs = jobs.ToArray() };
        }

        #endregion

        async Task ChangeAccount(Account activeAccount)
        {
            // A null account or a null or empty Id returns at once, without refreshing.
            if (activeAccount?.Id == null || activeAccount.Id == Guid.Empty)
                return;

            // Moves only the selected jobs that belong to another account. For example, with
            // selected jobs on accounts A and B and new account B, only the job on A is sent.
            var jobToChange = Items?.Where(x => x.Selected && x.AccountId != activeAccount.Id).ToList();

            // When no selected job needs moving, the list is still reloaded so it reflects the new
            // active account.
            if (!(jobToChange?.Any() ?? false))
            {
                await RefreshData();
                return;
            }

            var request = new ChangeAccountRequest
            {
                AccountId = activeAccount.Id ?? Guid.Empty,
                Jobs = jobToChange?.Select(x => x.Identifier).ToArray()
            };

            await _mobileDataService.ChangeJobAccountAsync(request);

            await RefreshData();
        }


        /// <summary>
        /// Busy is set for the whole account change. The catch below turns any exception into
        /// AccountError, and the modal is closed afterwards in every case.
        /// </summary>
        protected override async Task OnItemSelected(UserAccount selectedItem)
        {
            IsBusy = true;

            try
            {
                // selected account is different from active account
                if (ActiveAccount?.Id != selectedItem.Id)
                {
                    var previousAccount = ActiveAccount;
                    // The new account is set before the service confirms the change.
                    // previousAccount is kept so it can be restored when the call fails.
                    ActiveAccount = selectedItem;

                    // inform the service of the change for future polls
                    var activeAccountRequest = new ChangeActiveAccountRequest
                    {
                        AccountId = ActiveAccount?.Id ?? Guid.Empty
                    };

                    // The service answers null when the change failed; the confirmed account stays.
                    if (await _mobileDataService.SetActiveAccountsAsync(activeAccountRequest) == null)
                    {
                        ActiveAccount = previousAccount;
                        AccountError = "Get Account Error";
                    }
                    else
                    {
                        // now reset the selection state in the drop down
                        ResetAccountListSelection(selectedItem);
                    }
                }

                // Reset the value to trigger viewmodel update
                // XF binding doesn't detect updates inside the list
                AccountModalValue = new AccountModal
                {
                    Accounts = AccountModalValue.Accounts
                };

                // change selected job(s) based on new active account
                await ChangeAccount(selectedItem);
            }
            catch (Exception)
            {
                AccountError = "Get Account Error";
            }

            // Runs whether or not an exception was caught. It closes the account modal and clears
            // busy after ChangeAccount's refresh.
            ShowAccountModal = false;
            IsBusy = false;
        }

        #region  ErrorHanding

        /// <summary>
        /// Handles any errors that may be thrown while executing an async Task
        /// </summary>
        async Task ExecuteWithErrorHandling(Task action, InternalErrorCodes errorCode)
        {
            // Stays null when the task succeeds. In that case the task itself is responsible for
            // clearing the busy and refreshing flags.
            string error = null;

            try
            {
                await action;
            }
            catch (UnauthorizedException)
            {
                error = _stringService.GetString("Main_AuthenticationError", InternalErrorCodes.Unauthorized);
            }
            catch (CommunicationsException e)
            {
                // Logs only the inner exception's message; the user sees the general
                // communications text.
                _logger.LogWarning("Communications exception: " + e.InnerException?.Message);
                error = _stringService.GetString("Main_CommunicationsError", InternalErrorCodes.Communication);
            }
            catch (ErrorResponseException apiResponse)
            {
                // Falls back to the general message, built with the caller's error code. When
                // there is no body, a message containing "BadRequest" switches it to the
                // bad-request text.
                error = _stringService.GetString("Main_GeneralError", errorCode);

                if (apiResponse.Body != null)
                {
                    // A non-empty response body message overrides the general message; admin mode
                    // shows the admin text instead of the user text.
                    var bodyMessage = _settings.AdminModeEnabled
                        ? apiResponse.Body.AdminMessage
                        : apiResponse.Body.UserMessage;
                    if (!string.IsNullOrEmpty(bodyMessage))
                        error = bodyMessage;
                }
                else if (apiResponse.Message != null && apiResponse.Message.Contains("BadRequest"))
                {
                    error = _stringService.GetString("Main_BadRequestError");
                }
            }
            catch (Exception)
            {
                // Any other exception shows the release error text, whichever command failed.
                error = _stringService.GetString("Error_Release");
            }

            // After a failure, clears both flags before the dialog, so busy and refreshing do not
            // stay set once the task has stopped.
            if (!string.IsNullOrEmpty(error))
            {
                IsBusy = false;
                IsRefreshing = false;

                await _dialogService.DisplayAlert(_stringService.GetString("Dialog_Title_Information"), error, _stringService.GetString("Close"));
            }
        }
        #endregion
    }
}
