/*
 * Holds a single bindable Message string for a privacy dialog wrapper, raising a change
 * notification only when the assigned text differs from the current one.
 */
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.ViewModels;

namespace Evritro.Mobile.SppMobile.ViewModels
{
    [ViewModel]
    public class PrivacyDialogWrapperViewModal : ViewModelBase
    {
        private string _message;

        public string Message
        {
            get => _message;
            set
            {
                if (_message == value) return;
                _message = value;
                OnPropertyChanged();
            }
        }

        public PrivacyDialogWrapperViewModal()
        {

        }
    }
}
