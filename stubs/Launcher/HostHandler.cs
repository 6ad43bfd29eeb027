// Stands in for the Android platform's handlers of windows and pages: each gets the app's MAUI
// context (so alerts reach the device screen), and a navigation page's stack change completes at
// once, as it does on a phone when the platform has shown the new page.
using Microsoft.Maui;
using Microsoft.Maui.Graphics;

namespace Launcher
{
    public sealed class HostHandler : IViewHandler
    {
        private IElement _element;

        public HostHandler(IMauiContext context) => MauiContext = context;

        public IView VirtualView => _element as IView;

        IElement IElementHandler.VirtualView => _element;

        public object PlatformView => null;

        public IMauiContext MauiContext { get; private set; }

        public bool HasContainer { get; set; }

        public object ContainerView => null;

        public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;

        public void SetVirtualView(IElement view) => _element = view;

        public void UpdateValue(string property)
        {
        }

        public void Invoke(string command, object args = null)
        {
            if (args is NavigationRequest request)
            {
                ((IStackNavigation)_element).NavigationFinished(request.NavigationStack);
            }
        }

        public void DisconnectHandler()
        {
        }

        public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;

        public void PlatformArrange(Rect frame)
        {
        }
    }
}
