/*
 * Wraps a job as a bindable list item: the constructor copies the listed fields from a Job, and a
 * Selected flag notifies listeners through PropertyChanged when set. Read-only flags derive from
 * the copied data, sorting the job into delegated or print and marking aborted ones.
 */
using System.ComponentModel;

namespace Evritro.Mobile.ServiceProxy.Models
{
    public class JobItem : Job, INotifyPropertyChanged
    {
        private bool _selected;

        /// <summary>
        /// job must not be null; later changes to it are not mirrored here.
        /// </summary>
        public JobItem(Job job)
        {
            this.Identifier = job.Identifier;
            this.TotalPages = job.TotalPages;
            this.DocumentName = job.DocumentName;
            this.SubmittedTime = job.SubmittedTime;
            this.DelegateOwnerDisplayName = job.DelegateOwnerDisplayName;
            this.AccountId = job.AccountId;
            this.AccountName = job.AccountName;
            this.Cost = job.Cost;
            this.JobState = job.JobState;
            this.Cancelled = job.Cancelled;
            this.EffectiveBalance = job.EffectiveBalance;
            this.SoftLimit = job.SoftLimit;
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                // Raised on every set, even when the value is unchanged.
                RaisedOnPropertyChanged("Selected");
            }
        }

        public bool IsDelegatedJob
        {
            get
            {
                // Both null and an empty owner name make the job a print job.
                return !string.IsNullOrEmpty(this.DelegateOwnerDisplayName);
            }
        }

        public bool IsPrintJob
        {
            get
            {
                return !IsDelegatedJob;
            }
        }

        public bool? sRejected 
        {
            get
            {
                // Compares the stored integer state with the enum cast to int; never returns null.
                return (this.JobState == (int)Evritro.Printing.Ipp.IppJobState.Aborted);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisedOnPropertyChanged(string _PropertyName)
        {
            // With no subscribers, setting Selected only stores the value.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(_PropertyName));
            }
        }
    }
}
