/*
 * Works out which job item a selection change affected by comparing the previous and current
 * selection lists, then hands that item, or null, to the JobListViewModel bound to the page.
 */
using System.Collections.Generic;
using System.Linq;
using Evritro.Mobile.ServiceProxy.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
namespace Evritro.Mobile.SppMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Evritro.Mobile.Forms.Core.Attributes.View()]
    public partial class JobListPage : BaseSppPage
    {
        public JobListPage()
        {
            InitializeComponent();
        }

        void OnItemSelected(object sender, SelectionChangedEventArgs e)
        {
            if (e != null && BindingContext is ViewModels.JobListViewModel viewModel)
            {
                // Only runs when the binding context is a JobListViewModel, so any other context
                // ignores selection changes.
                var item = FindEffectedItem(e.PreviousSelection,  e.CurrentSelection);
                viewModel.SelectionChanged(item);
            }
        }

        private JobItem FindEffectedItem(IReadOnlyList<object> previousSelection, IReadOnlyList<object>  currentSelection)
        {
            //  this will not work for anything other than single selection, since there is no positional information

            if (previousSelection.Count < currentSelection.Count)
            {
                // Something was selected: for example, previous [] and current [A] gives A. A
                // non-JobItem becomes null.
                return currentSelection.Except(previousSelection).First() as JobItem;
            }
            else if (previousSelection.Count > currentSelection.Count)
            {
                // Something was deselected: previous [A] and current [] gives A.
                return previousSelection.Except(currentSelection).First() as JobItem;
            }
            
            // Equal counts, including a change straight from A to B, give null.
            return null;
        }
    }
}
