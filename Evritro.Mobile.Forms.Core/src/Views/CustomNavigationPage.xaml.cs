/*
 * A navigation page that, when built with a root page, calls Cleanup on each popped page that is
 * an IPage, and that can skip layout while IgnoreLayoutChange is true.
 */
using Evritro.Mobile.Forms.Core.Interfaces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Evritro.Mobile.Forms.Core.Views
{
    public partial class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The root is passed on as a Page; only this constructor subscribes to Popped.
        /// </summary>
        public CustomNavigationPage(IPage root) : base(root as Page)
        {
            InitializeComponent();

            Popped += OnPopped;
		}

        public bool IgnoreLayoutChange { get; set; }

		//Layout is skipped while IgnoreLayoutChange is set
		protected override void OnSizeAllocated(double width, double height)
		{
            if (!IgnoreLayoutChange)
            {
                base.OnSizeAllocated(width, height);
            }
		}

		/// <summary>
		/// For a BasePage, this passes Cleanup on to its ViewModelBase view model.
		/// </summary>
		private void OnPopped(object sender, NavigationEventArgs e)
		{
            (e.Page as IPage)?.Cleanup();
		}
	}
}
