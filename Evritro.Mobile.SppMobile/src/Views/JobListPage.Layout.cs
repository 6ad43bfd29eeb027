using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Evritro.Mobile.Forms.Core.Views;

namespace Evritro.Mobile.SppMobile.Views {
    public partial class JobListPage : BaseSppPage {
        private CollectionView JobList;
        private ActivityIndicator ActivityIndicator;
        private Accounts Accounts;

        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            var jobList = new CollectionView();
            var activityIndicator = new ActivityIndicator();
            var accounts = new Accounts();
            JobList = jobList;
            ActivityIndicator = activityIndicator;
            this.Accounts = accounts;
            // The row template and the swipe delete find the list by this name.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("JobList", jobList);

            this.SetBinding(Page.TitleProperty, "PageTitle");

            var root = new AbsoluteLayout {
                Margin = new Thickness(0d),
                BackgroundColor = Colors.White
            };

            var grid = new Grid {
                Padding = new Thickness(0d, 0d, 0d, 0d),
                BackgroundColor = Colors.White
            };
            AbsoluteLayout.SetLayoutBounds(grid, new Rect(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.All);
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var listArea = new StackLayout {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Colors.White
            };
            Grid.SetRow(listArea, 0);

            var listTopLine = new StackLayout { HeightRequest = 5d };
            listTopLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "JobListViewFrameLineColor");
            listArea.Children.Add(listTopLine);

            var refreshView = new RefreshView();
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing", BindingMode.OneWay);
            refreshView.SetBinding(RefreshView.CommandProperty, "RefreshCommand");

            jobList.SelectionMode = SelectionMode.Multiple;
            jobList.BackgroundColor = Colors.White;
            jobList.SetBinding(ItemsView.ItemsSourceProperty, "Items", BindingMode.OneWay);
            jobList.SelectionChanged += OnItemSelected;
            jobList.VerticalOptions = LayoutOptions.FillAndExpand;

            var emptyLayout = new StackLayout {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(20d, 0d, 20d, 0d)
            };
            var emptyText = new Label();
            emptyText.SetBinding(Label.TextProperty, "EmptyViewText");
            emptyText.SetDynamicResource(VisualElement.StyleProperty, "JobListText");
            emptyText.HorizontalTextAlignment = TextAlignment.Center;
            emptyLayout.Children.Add(emptyText);
            jobList.EmptyView = new ContentView { Content = emptyLayout };

            jobList.ItemTemplate = new DataTemplate(() => new JobRowTemplate { parentValues = new object[] { jobList, refreshView, listArea, grid, root, this } }.LoadDataTemplate());

            refreshView.Content = jobList;
            listArea.Children.Add(refreshView);
            grid.Children.Add(listArea);

            var actionArea = new StackLayout {
                Padding = new Thickness(0d, 0d, 0d, 15d)
            };
            Grid.SetRow(actionArea, 1);
            actionArea.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainAppColor");

            var actionTopLine = new StackLayout { HeightRequest = 5d };
            actionTopLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "JobListViewFrameLineColor");
            actionArea.Children.Add(actionTopLine);

            var selectionInfo = new StackLayout { Orientation = StackOrientation.Horizontal };
            selectionInfo.SetDynamicResource(VisualElement.StyleProperty, "TopMargin");

            var selectedLabel = new Label { Margin = new Thickness(10d, 0d, 0d, 0d) };
            selectedLabel.SetDynamicResource(VisualElement.StyleProperty, "JobSelectedInfoLabel");
            selectedLabel.SetBinding(Label.TextProperty, "DocumentSelectedLabel");
            selectionInfo.Children.Add(selectedLabel);

            var selectedNumberLabel = new Label();
            selectedNumberLabel.SetDynamicResource(VisualElement.StyleProperty, "JobSelectedInfoLabel");
            selectedNumberLabel.SetBinding(Label.TextProperty, "DocumentSelectedNumberLabel");
            selectionInfo.Children.Add(selectedNumberLabel);

            var totalPagesLabel = new Label {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10d, 0d, 0d, 0d)
            };
            totalPagesLabel.SetDynamicResource(VisualElement.StyleProperty, "JobSelectedInfoLabel");
            totalPagesLabel.SetBinding(Label.TextProperty, "TotalPagesLabel");
            selectionInfo.Children.Add(totalPagesLabel);

            var selectedTotalPageLabel = new Label { Margin = new Thickness(0d, 0d, 10d, 0d) };
            selectedTotalPageLabel.SetDynamicResource(VisualElement.StyleProperty, "JobSelectedInfoLabel");
            selectedTotalPageLabel.SetBinding(Label.TextProperty, "DocumentSelectedTotalPage");
            selectionInfo.Children.Add(selectedTotalPageLabel);

            actionArea.Children.Add(selectionInfo);

            var buttonBar = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0d, 5d, 0d, 0d),
                Padding = new Thickness(10d, 0d, 10d, 0d)
            };

            var leftButtons = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var refreshButton = new CustomImageButton();
            refreshButton.SetBinding(CustomImageButton.TextProperty, "RefreshButtonText");
            refreshButton.Style = FindStaticStyle("RefreshButton");
            refreshButton.SetBinding(CustomImageButton.CommandProperty, "RefreshCommand");
            leftButtons.Children.Add(refreshButton);

            var selectAllButton = new CustomImageButton();
            selectAllButton.SetBinding(CustomImageButton.TextProperty, "SelectAllButtonText");
            selectAllButton.Style = FindStaticStyle("SelectAllButton");
            selectAllButton.SetBinding(CustomImageButton.IsEnabledProperty, "IsSelectAllButtonEnabled", BindingMode.OneWay);
            selectAllButton.SetBinding(CustomImageButton.CommandProperty, "SelectAllCommand");
            leftButtons.Children.Add(selectAllButton);

            var deleteButton = new CustomImageButton();
            deleteButton.SetBinding(CustomImageButton.TextProperty, "DeleteButtonText");
            deleteButton.SetBinding(CustomImageButton.IsEnabledProperty, "IsButtonEnabled", BindingMode.OneWay);
            deleteButton.Style = FindStaticStyle("BinButton");
            deleteButton.SetBinding(CustomImageButton.CommandProperty, "DeleteCommand");
            leftButtons.Children.Add(deleteButton);

            var accountButton = new CustomImageButton();
            accountButton.SetBinding(CustomImageButton.TextProperty, "AccountButtonText");
            accountButton.SetBinding(CustomImageButton.IsEnabledProperty, "IsButtonEnabled", BindingMode.OneWay);
            accountButton.SetBinding(VisualElement.IsVisibleProperty, "HasAccounts");
            accountButton.Style = FindStaticStyle("AccountButton");
            accountButton.SetBinding(CustomImageButton.CommandProperty, "ShowAccountsCommand");
            leftButtons.Children.Add(accountButton);

            buttonBar.Children.Add(leftButtons);

            var rightButtons = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            var printButton = new CustomImageButton();
            printButton.SetBinding(CustomImageButton.TextProperty, "PrintAllButtonText");
            printButton.SetBinding(CustomImageButton.IsEnabledProperty, "IsButtonEnabled", BindingMode.OneWay);
            printButton.Style = FindStaticStyle("PrintButton");
            printButton.SetBinding(CustomImageButton.CommandProperty, "ReleaseCommand");
            rightButtons.Children.Add(printButton);

            buttonBar.Children.Add(rightButtons);
            actionArea.Children.Add(buttonBar);
            grid.Children.Add(actionArea);
            root.Children.Add(grid);

            AbsoluteLayout.SetLayoutBounds(activityIndicator, new Rect(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(activityIndicator, AbsoluteLayoutFlags.All);
            activityIndicator.Scale = 2d;
            activityIndicator.VerticalOptions = LayoutOptions.Center;
            activityIndicator.Color = Colors.Black;
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            root.Children.Add(activityIndicator);

            AbsoluteLayout.SetLayoutBounds(accounts, new Rect(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(accounts, AbsoluteLayoutFlags.All);
            accounts.SetValue(Accounts.TitleProperty, "Change account for selected jobs");
            accounts.SetBinding(VisualElement.IsVisibleProperty, "ShowAccountModal");
            accounts.SetBinding(Accounts.IsBusyProperty, "IsBusy");
            accounts.SetBinding(Accounts.AccountDetailsProperty, "AccountModalValue");
            accounts.SetBinding(Accounts.IsDisabledProperty, "IsDisabledAccount");
            accounts.SetBinding(Accounts.IsRefreshingProperty, "IsRefreshingAccounts");
            accounts.SetBinding(Accounts.IsLoadingProperty, "IsLoadingAccounts");
            accounts.SetBinding(Accounts.ErrorMessageProperty, "AccountError");
            accounts.SetBinding(Accounts.SelectionChangedCommandProperty, "ItemSelectedCommand");
            accounts.SetBinding(Accounts.RefreshCommandProperty, "RefreshAccountCommand");
            accounts.SetBinding(Accounts.CloseCommandProperty, "CloseAccountsCommand");
            root.Children.Add(accounts);

            Content = root;
        }

        private Style FindStaticStyle(string key) {
            if (Resources.TryGetValue(key, out var value)) {
                return (Style)value;
            }
            return (Style)Application.Current.Resources[key];
        }
    }
}
