/*
 * Extends the billing account summary with a bindable Selected flag, so a list UI can mark
 * accounts as chosen. Only Selected raises this class's PropertyChanged event.
 */
using System.ComponentModel;
using Evritro.BillingAccounts.Models;

namespace Evritro.Mobile.SppMobile.Models
{
    public class UserAccount : UserAccountSummary, INotifyPropertyChanged
    {
        public bool Selected
        {
            get => _isSelected;
            set
            {
                // Setting the same value again is ignored, so bindings receive no duplicate
                // notifications.
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                OnPropertyChanged(nameof(Selected));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool _isSelected;
    }
}
