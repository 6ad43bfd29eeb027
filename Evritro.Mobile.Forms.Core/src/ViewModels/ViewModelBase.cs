using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Evritro.Mobile.Forms.Core.Interfaces;
using Microsoft.Maui.ApplicationModel;

namespace Evritro.Mobile.Forms.Core.ViewModels
{
    /// <summary>
    /// Base of the view models: raises property changes and receives the page lifecycle calls.
    /// </summary>
    /// <seealso cref="Evritro.Mobile.Forms.Core.Interfaces.IViewModel" />
    public abstract class ViewModelBase : IViewModel
    {
        /// <summary>
        /// The title
        /// </summary>
        private string _title;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the application version joined with its build, e.g. "2.3.45", the form in which
        /// the confirmed privacy version is stored.
        /// </summary>
        /// <value>The build version.</value>
        public string BuildVersion => $"{VersionTracking.CurrentVersion}.{VersionTracking.CurrentBuild}";

        /// <summary>
        /// Runs the action on this view model, typed as <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of the view model.</typeparam>
        /// <param name="action">The action.</param>
        public void SetState<T>(Action<T> action) where T : class, IViewModel
        {
            action(this as T);
        }

        /// <summary>
        /// Called once the page of this view model has been shown by the navigator.
        /// </summary>
        public virtual void Start()
        {
        }

        /// <summary>
        /// Called when the back button is pressed on the page.
        /// </summary>
        public virtual void OnBackButtonPressed()
        {
        }

        /// <summary>
        /// Called when the page appears.
        /// </summary>
        public virtual void OnAppearing()
        {
        }

        /// <summary>
        /// Called when the page disappears.
        /// </summary>
        public virtual void OnDisappearing()
        {
        }

        /// <summary>
        /// Called when the page is removed from navigation.
        /// </summary>
        public virtual void Cleanup()
        {
        }

        /// <summary>
        /// Initializes the view model with navigation data.
        /// </summary>
        /// <param name="navigationData">The navigation data.</param>
        public virtual void InitializeAsync(object navigationData)
        {
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the named property, by default the caller.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the property in the expression, e.g.
        /// <c>RaisePropertyChanged(() => IsBusy)</c>.
        /// </summary>
        /// <typeparam name="T">The type of the property.</typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            OnPropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
        }
    }
}
