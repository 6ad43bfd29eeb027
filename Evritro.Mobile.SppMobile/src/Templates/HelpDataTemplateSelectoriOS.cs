/*
 * Chooses the help page view for each iOS help item: items on page 1 get PageOneTemplate and every
 * other item gets PageTwoTemplate, while the constructor decides which views those two templates
 * hold.
 */
using Evritro.Mobile.SppMobile.Models;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.Templates
{
    public class HelpDataTemplateSelectoriOS : DataTemplateSelector
    {
        public DataTemplate PageOneTemplate { get; set; }
        public DataTemplate PageTwoTemplate { get; set; }

        public HelpDataTemplateSelectoriOS(bool appCodeOnly = false)
        {
            // In app-code-only mode iOSHelpView2 becomes the page-one view and PageTwoTemplate is
            // left unset.
            if (appCodeOnly)
            {
                this.PageOneTemplate = new DataTemplate(typeof(iOSHelpView2));
                return;
            }

            this.PageOneTemplate = new DataTemplate(typeof(iOSHelpView1));
            this.PageTwoTemplate = new DataTemplate(typeof(iOSHelpView2));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var helpitem = (iOSHelpItem)item;

            if (helpitem.PageNumber == 1)
                return this.PageOneTemplate;

            return this.PageTwoTemplate;
        }
    }
}
