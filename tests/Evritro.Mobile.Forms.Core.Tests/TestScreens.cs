/*
 * View models and pages for the navigator and messenger tests: HomeViewModel and DetailViewModel
 * have pages with matching names, OrphanViewModel has none, and PingMessage is the message type
 * the messenger test sends.
 */
using Evritro.Mobile.Forms.Core.Messages;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.Forms.Core.Views;

namespace Evritro.Mobile.Forms.Core.Tests.ViewModels
{
    public class HomeViewModel : ViewModelBase
    {
    }

    public class DetailViewModel : ViewModelBase
    {
        /// <summary>
        /// Public counters that NavigatorTests reads; each lifecycle override adds one per call.
        /// </summary>
        public int Started, Appeared, Disappeared, CleanedUp;

        public override void Start() => Started++;

        public override void OnAppearing() => Appeared++;

        public override void OnDisappearing() => Disappeared++;

        public override void Cleanup() => CleanedUp++;
    }

    public class OrphanViewModel : ViewModelBase
    {
    }

    public class PingMessage : MessageBase
    {
        /// <summary>
        /// Passes the sender on to MessageBase; the messenger test passes the test class.
        /// </summary>
        public PingMessage(object sender) : base(sender)
        {
        }
    }
}

namespace Evritro.Mobile.Forms.Core.Tests.Views
{
    public class HomePage : BasePage
    {
    }

    public class DetailPage : BasePage
    {
    }
}
