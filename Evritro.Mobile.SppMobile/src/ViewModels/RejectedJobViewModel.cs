/*
 * View model for a modal screen showing localized header, message and description texts, plus a
 * line naming the job's account. Setting JobItem fills Description and AccountInfo from localized
 * templates. Each setter raises change notifications only when the value differs. CloseCommand
 * pops the modal through the navigator.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Evritro.Mobile.SppMobile.Models;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Extensions;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.ServiceProxy.Models;
using System.Windows.Input;
using Evritro.Mobile.SppMobile.Interfaces;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
namespace Evritro.Mobile.SppMobile.ViewModels
{
    [ViewModel]
    public class RejectedJobViewModel : ViewModelBase
    {
        private UserAccount _account;
        private JobItem _job;
        private readonly ILocalize _stringService;
        private readonly INavigator _navigator;
        private ICommand _closeCommand;
        /// <summary>
        /// Bindable command. The constructor assigns an AsyncCommand that runs Close.
        /// </summary>
        public ICommand CloseCommand
        {
            get => _closeCommand;
            set
            {
                if (Equals(_closeCommand, value))
                    return;
                _closeCommand = value;
                OnPropertyChanged(nameof(CloseCommand));
            }
        }
        /// <summary>
        /// Looked up from the localization service on every read, and no change notification is
        /// raised for it.
        /// </summary>
        public string Header => _stringService.GetString("rejectJobViewModel_header");
        public string Message => _stringService.GetString("rejectJobViewModel_message");
        private string _description;
        public string Description
        {
            get => _description;
            set
            {
                // Ordinal comparison, so setting identical text again raises no notification.
                if (string.Equals(_description, value))
                    return;
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        private string _accountInfo;
        public string AccountInfo
        {
            get => _accountInfo;
            set
            {
                if (string.Equals(_accountInfo, value))
                    return;
                _accountInfo = value;
                OnPropertyChanged(nameof(AccountInfo));
            }
        }
        public RejectedJobViewModel(ILocalize stringService, INavigator navigator)
        {
            _stringService = stringService;
            _navigator = navigator;
            CloseCommand = new AsyncCommand(() => Close());
        }
        /// <summary>
        /// Raises change notification twice: once by name and once through the base class's
        /// expression-based helper.
        /// </summary>
        public UserAccount UserAccount
        {
            get { return _account; }
            set
            {
                if (Equals(_account, value))
                    return;
                _account = value;
                OnPropertyChanged(nameof(UserAccount));
                RaisePropertyChanged(() => UserAccount);
            }
        }
        public JobItem JobItem
        {
            get { return _job; }
            set
            {
                if (Equals(_job, value))
                    return;
                _job = value;
                OnPropertyChanged(nameof(JobItem));
                // Description is reset to the same fixed localized text whenever a different job
                // is set.
                Description = _stringService.GetString("rejectJobViewModel_description");
                // The template's first placeholder receives AccountName, and a null name formats
                // as empty. The job itself must be non-null because it is dereferenced here.
                AccountInfo = string.Format(_stringService.GetString("rejectJobViewModel_accountinfo"), _job.AccountName?.ToString());
                RaisePropertyChanged(() => JobItem);
            }
        }
        /// <summary>
        /// Target of CloseCommand, which awaits the navigator's modal pop.
        /// </summary>
        private async Task Close()
        {
            await _navigator.PopModalAsync(true);
        }
    }
}
