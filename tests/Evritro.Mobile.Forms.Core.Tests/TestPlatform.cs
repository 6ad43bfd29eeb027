// Stands in for the platform that MAUI has on a phone: a dispatcher that runs work at once on the
// calling thread, and a navigation-page handler that completes each stack navigation at once.
using System;
using Microsoft.Maui;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;

namespace Evritro.Mobile.Forms.Core.Tests
{
    /// <summary>
    /// Returns the same SyncDispatcher whichever thread asks, so dispatched work runs on the
    /// calling thread.
    /// </summary>
    public class SyncDispatcherProvider : IDispatcherProvider
    {
        private readonly IDispatcher _dispatcher = new SyncDispatcher();

        public IDispatcher GetForCurrentThread() => _dispatcher;

        private class SyncDispatcher : IDispatcher
        {
            /// <summary>
            /// False tells callers they may run work directly instead of queueing it.
            /// </summary>
            public bool IsDispatchRequired => false;

            public bool Dispatch(Action action)
            {
                action();
                return true;
            }

            /// <summary>
            /// The delay is ignored: the action runs at once, before DispatchDelayed returns.
            /// </summary>
            public bool DispatchDelayed(TimeSpan delay, Action action)
            {
                action();
                return true;
            }

            /// <summary>
            /// Any code under test that asks for a timer gets NotSupportedException here.
            /// </summary>
            public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A handler with no platform view or MAUI context; layout calls report zero size and do
    /// nothing, and its only behaviour is in Invoke.
    /// </summary>
    public class StackNavigationHandler : IViewHandler
    {
        public IView VirtualView { get; private set; }

        IElement IElementHandler.VirtualView => VirtualView;

        public object PlatformView => null;

        public IMauiContext MauiContext => null;

        public bool HasContainer { get; set; }

        public object ContainerView => null;

        public void SetMauiContext(IMauiContext mauiContext)
        {
        }

        public void SetVirtualView(IElement view) => VirtualView = (IView)view;

        public void UpdateValue(string property)
        {
        }

        public void Invoke(string command, object args = null)
        {
            // A NavigationRequest is finished on the spot by passing its requested stack back to
            // the view's NavigationFinished; any other command or argument is ignored.
            if (args is NavigationRequest request)
            {
                ((IStackNavigation)VirtualView).NavigationFinished(request.NavigationStack);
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
