/*
 * Bindable status holder that pairs a three-state outcome with display text. Reset, SetError and
 * SetSuccess each set both values together. Each property raises PropertyChanged only on a real
 * change, and a new instance starts Undetermined with empty text.
 */
using System;
using System.ComponentModel;

namespace Evritro.Mobile.SppMobile.Models
{
    public class StatusIndicator : INotifyPropertyChanged
    {
        public enum StatusIndication
        {
            Undetermined,
            Failed,
            Succeeded
        }

        public StatusIndication CurrentStatus
        {
            get => _currentStatus;
            set
            {
                if (_currentStatus == value)
                {
                    return;
                }

                _currentStatus = value;
                OnPropertyChanged(nameof(CurrentStatus));
            }
        }

        public string StatusText
        {
            get => _statusText;
            set
            {
                // Ordinal comparison: texts that differ only in case count as a change, and so
                // does null versus empty.
                if (string.Equals(_statusText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _statusText = value;
                OnPropertyChanged(nameof(StatusText));
            }
        }

        public void Reset()
        {
            // Status is set before text, so a listener to CurrentStatus may still see the old
            // text.
            CurrentStatus = StatusIndication.Undetermined;
            StatusText = string.Empty;
        }

        public void SetError(string statusText)
        {
            CurrentStatus = StatusIndication.Failed;
            // Calling SetError twice with the same text raises no events the second time.
            StatusText = statusText;
        }

        public void SetSuccess(string statusText)
        {
            CurrentStatus = StatusIndication.Succeeded;
            StatusText = statusText;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private StatusIndication _currentStatus = StatusIndication.Undetermined;
        private string _statusText = string.Empty;
    }
}
