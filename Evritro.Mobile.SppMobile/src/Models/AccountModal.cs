/*
 * Holds a list of user accounts and raises PropertyChanged when the list reference is replaced, so
 * bound views refresh.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Evritro.Mobile.SppMobile.Models
{
    public class AccountModal: INotifyPropertyChanged
    {
        private List<UserAccount> _accounts;

        public event PropertyChangedEventHandler PropertyChanged;

        public List<UserAccount> Accounts
        {
            get => _accounts;
            set
            {
                // Equals on a List compares references, so reassigning the same instance or
                // changing its items in place raises no notice.
                if (object.Equals(_accounts, value)) 
                    return;

                _accounts = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Accounts)));
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
