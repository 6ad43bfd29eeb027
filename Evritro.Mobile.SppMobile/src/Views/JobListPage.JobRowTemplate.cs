/*
 * Builds in code the visual tree for one row of the job list. The row is a SwipeView whose right
 * swipe shows a red delete item, wrapped around a layout with a document icon, the document name,
 * delegation details, account and cost, page count and submit time. LoadDataTemplate creates each
 * element, binds most of it to the row's job item, and binds some of it to the list's view model
 * or to an ancestor JobListViewModel. parentValues must be set before LoadDataTemplate runs,
 * because FindResource and FindReference walk that array to find converters and the element named
 * "JobList". Most styles come from SelectionBinding, which feeds the item's Selected value and a
 * two-part key parameter to one shared converter.
 */
using System;
using Evritro.Mobile.SppMobile.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;
using RelativeLayout = Microsoft.Maui.Controls.Compatibility.RelativeLayout;

namespace Evritro.Mobile.SppMobile.Views {
    public partial class JobListPage : BaseSppPage {

        private sealed partial class JobRowTemplate {

            /// <summary>
            /// The elements enclosing the template, innermost first and the page last; resources
            /// and names are looked up through them.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate() {
                var swipeView = new SwipeView();
                // Each call creates a fresh name scope attached to the row root, so names
                // registered below stay local to this row and do not collide with the same names
                // in other rows.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(swipeView, nameScope);

                var trashGlyph = new FontImageSource();
                // Font family and glyph are set as dynamic resources keyed by name, not looked up
                // once through FindResource as the converters are.
                trashGlyph.SetDynamicResource(FontImageSource.FontFamilyProperty, "IcoMoonFontFamily");
                trashGlyph.Size = 30d;
                trashGlyph.SetDynamicResource(FontImageSource.GlyphProperty, "Trash");
                trashGlyph.Color = Colors.White;

                var trashImage = new Image {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 30d,
                    Source = trashGlyph
                };

                var trashLayout = new StackLayout {
                    WidthRequest = 50d,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                trashLayout.Children.Add(trashImage);

                var deleteItem = new SwipeItemView();
                // The row's own BindingContext is the job item, so the path goes through the
                // BindingContext of the element named "JobList" to reach the delete command.
                deleteItem.SetBinding(SwipeItemView.CommandProperty, new Binding("BindingContext.DeleteSingleJobCommand", source: FindReference("JobList")));
                // The "." path passes the whole job item as the command parameter, so the command
                // knows which job the swipe targets.
                deleteItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("."));
                deleteItem.BackgroundColor = Colors.DarkRed;
                deleteItem.Content = trashLayout;

                var swipeItems = new SwipeItems();
                swipeItems.Add(deleteItem);
                swipeView.RightItems = swipeItems;

                var rowLayout = new StackLayout {
                    Padding = new Thickness(0d),
                    Margin = new Thickness(0d),
                    VerticalOptions = LayoutOptions.Center
                };
                // All three states set the same white background, so the row looks the same when
                // selected or focused; selection is shown instead by the Selected-bound styles
                // below.
                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(WhiteBackgroundState("Normal"));
                commonStates.States.Add(WhiteBackgroundState("Selected"));
                commonStates.States.Add(WhiteBackgroundState("Focused"));
                VisualStateManager.GetVisualStateGroups(rowLayout).Add(commonStates);

                var contentLayout = new StackLayout {
                    Padding = new Thickness(0d),
                    Spacing = 0d,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The converter comes from FindResource, which returns null when no key matches;
                // casting null to IValueConverter does not throw.
                contentLayout.SetBinding(VisualElement.StyleProperty, new Binding("Selected", converter: (IValueConverter)FindResource("SelectionStyleConverter")));

                // Two rows and three columns. The document icon goes in column 1 and the details
                // in the star column 2, which takes the remaining width.
                var jobGrid = new Grid { Padding = new Thickness(0d, 10d, 5d, 10d) };
                jobGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                jobGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                jobGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                jobGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                jobGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var docIconLayout = new RelativeLayout {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(docIconLayout, 0);
                Grid.SetColumn(docIconLayout, 1);
                var docIcon = new Image();
                docIcon.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectJobListDocIcon:JobListDocIcon"));
                ((Microsoft.Maui.Controls.Compatibility.Layout<View>)docIconLayout).Children.Add(docIcon);
                jobGrid.Children.Add(docIconLayout);

                // Three auto-sized rows: the document name in row 0, the delegated and print-job
                // layouts both in row 1, and page info in row 2.
                var detailsGrid = new Grid { RowSpacing = 0d };
                Grid.SetRow(detailsGrid, 0);
                Grid.SetColumn(detailsGrid, 2);
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var documentNameLayout = new StackLayout { Margin = new Thickness(0d, 0d, 0d, 6d) };
                Grid.SetRow(documentNameLayout, 0);
                var documentName = new Label {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold
                };
                documentName.SetBinding(Label.TextProperty, "DocumentName");
                documentName.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectionHighlight:DocumentNameText"));
                documentNameLayout.Children.Add(documentName);
                detailsGrid.Children.Add(documentNameLayout);

                var delegatedLayout = new StackLayout {
                    Spacing = 0d,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(delegatedLayout, 1);
                // Shown only for delegated jobs. The print-job layout shares grid row 1 and is
                // toggled by IsPrintJob, so if both flags are true the two layouts overlap in the
                // same cell.
                delegatedLayout.SetBinding(VisualElement.IsVisibleProperty, "IsDelegatedJob");

                var peopleIcon = new Image();
                // RegisterName puts the element in this row's name scope and also sets its StyleId
                // to the same name.
                RegisterName(nameScope, "PeopleIcon", peopleIcon);
                peopleIcon.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedDelegatedJobIcon:DelegatedJobIcon"));
                delegatedLayout.Children.Add(peopleIcon);

                var delegateLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
                // This text comes from the nearest ancestor whose BindingContext is a
                // JobListViewModel, not from the job item. Every row therefore shows the same
                // wording, followed by the item's own owner name.
                delegateLabel.SetBinding(Label.TextProperty, new Binding("DelegatePrintJobLabelText", source: ViewModelSource()));
                delegateLabel.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedJobDetail:JobDetail"));
                delegatedLayout.Children.Add(delegateLabel);

                var delegateOwner = new Label();
                delegateOwner.SetBinding(Label.TextProperty, "DelegateOwnerDisplayName");
                delegateOwner.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedJobDetail:JobDetail"));
                delegatedLayout.Children.Add(delegateOwner);
                detailsGrid.Children.Add(delegatedLayout);

                var printJobLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0d
                };
                Grid.SetRow(printJobLayout, 1);
                printJobLayout.SetBinding(VisualElement.IsVisibleProperty, "IsPrintJob");

                var accountLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Spacing = 0d,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0d, 0d, 10d, 0d)
                };
                // The flag is read from the list's view model, not the item. When it is false, the
                // account icon, account name, cost and "pt" unit all hide together, because they
                // all live in this layout.
                accountLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.BillingAccountEnabled", source: FindReference("JobList")));

                var accountIcon = new Image();
                RegisterName(nameScope, "AccountIcon", accountIcon);
                accountIcon.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedJobAccountIcon:JobAccountIcon"));
                accountLayout.Children.Add(accountIcon);

                // Long account names stay on one line and are cut at the end, so they do not push
                // the cost off the row.
                var accountName = new Label {
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                RegisterName(nameScope, "JobAccountName", accountName);
                accountName.SetBinding(Label.TextProperty, "AccountName");
                accountName.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedJobAccountDetail:JobAccountDetail"));
                accountLayout.Children.Add(accountName);

                var cost = new Label {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(10d, 0d, 0d, 0d)
                };
                RegisterName(nameScope, "JobPt", cost);
                // The "{0:0}" format drops decimals with rounding; a Cost of 12.6 displays as
                // "13".
                cost.SetBinding(Label.TextProperty, new Binding("Cost", stringFormat: "{0:0}"));
                cost.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedJobDetail:JobDetail"));
                accountLayout.Children.Add(cost);

                // Fixed unit text shown after the cost; only its style follows the selection.
                var costUnit = new Label {
                    Text = "pt",
                    HorizontalOptions = LayoutOptions.Start
                };
                costUnit.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedJobDetail:JobDetail"));
                accountLayout.Children.Add(costUnit);
                printJobLayout.Children.Add(accountLayout);
                detailsGrid.Children.Add(printJobLayout);

                var pageInfoRow = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d,
                    Margin = new Thickness(0d, 6d, 0d, 0d)
                };
                // The third details row holds the page count and the submit time side by side.
                Grid.SetRow(pageInfoRow, 2);

                var pagesLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0d, 0d, 10d, 0d),
                    Spacing = 0d
                };

                var infoIcon = new Image();
                RegisterName(nameScope, "InfoIcon", infoIcon);
                infoIcon.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedJobInfoIcon:JobInfoIcon"));
                pagesLayout.Children.Add(infoIcon);

                var pageCount = new Label {
                    Padding = new Thickness(0d, 0d, 3d, 0d),
                    MinimumWidthRequest = 10d,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                RegisterName(nameScope, "JobPageCount", pageCount);
                pageCount.SetBinding(Label.TextProperty, "TotalPages");
                pageCount.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedJobDetail:JobDetail"));
                pagesLayout.Children.Add(pageCount);

                var pagesLabel = new Label { HorizontalOptions = LayoutOptions.End };
                pagesLabel.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedJobDetail:JobDetail"));
                // This label and pageLabel below receive the same TotalPages value through
                // PluralStringConverter, but with different parameters, "Plural" here and "Single"
                // there. That is how the row chooses between plural and singular wording.
                pagesLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TotalPages", converter: (IValueConverter)FindResource("PluralStringConverter"), converterParameter: "Plural"));
                // Like the delegate text, the wording comes from the ancestor JobListViewModel;
                // only the count next to it comes from the job item.
                pagesLabel.SetBinding(Label.TextProperty, new Binding("PagesLabel", source: ViewModelSource()));
                pagesLayout.Children.Add(pagesLabel);

                var pageLabel = new Label { HorizontalOptions = LayoutOptions.End };
                pageLabel.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedJobDetail:JobDetail"));
                pageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TotalPages", converter: (IValueConverter)FindResource("PluralStringConverter"), converterParameter: "Single"));
                pageLabel.SetBinding(Label.TextProperty, new Binding("PageLabel", source: ViewModelSource()));
                pagesLayout.Children.Add(pageLabel);
                pageInfoRow.Children.Add(pagesLayout);

                var submitLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(3d, 0d, 5d, 0d)
                };

                var submitIcon = new Image();
                submitIcon.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedJobSubmitTimeIcon:JobSubmitTimeIcon"));
                submitLayout.Children.Add(submitIcon);

                var submittedTime = new Label { HorizontalOptions = LayoutOptions.Start };
                // The raw SubmittedTime goes through the SubmittedTimeConverter resource before
                // display.
                submittedTime.SetBinding(Label.TextProperty, new Binding("SubmittedTime", converter: (IValueConverter)FindResource("SubmittedTimeConverter")));
                submittedTime.SetBinding(VisualElement.StyleProperty, SelectionBinding("SelectedJobDetail:JobDetail"));
                submitLayout.Children.Add(submittedTime);
                pageInfoRow.Children.Add(submitLayout);

                detailsGrid.Children.Add(pageInfoRow);
                jobGrid.Children.Add(detailsGrid);
                contentLayout.Children.Add(jobGrid);

                // A 2-unit bar with equal RGB components of about 0.9, a light grey, drawn under
                // each job as a row divider.
                var separator = new BoxView {
                    HeightRequest = 2d,
                    Color = new Color(0.9019607901573181f, 0.9019607901573181f, 0.9019607901573181f, 1f),
                    Margin = new Thickness(0d)
                };
                contentLayout.Children.Add(separator);

                rowLayout.Children.Add(contentLayout);
                // The SwipeView is the root that was returned, and it carries the name scope set
                // up at the start.
                swipeView.Content = rowLayout;
                return swipeView;
            }

            /// <summary>
            /// Every selection-dependent style goes through this method: it binds the item's
            /// Selected value to the SelectionHighlightConverter resource. The parameter is a
            /// colon-joined pair of keys such as "SelectedJobDetail:JobDetail", passed unchanged to
            /// the converter. The converter is looked up again on each call, which depends on
            /// parentValues already being set.
            /// </summary>
            private Binding SelectionBinding(string converterParameter) {
                return new Binding("Selected", converter: (IValueConverter)FindResource("SelectionHighlightConverter"), converterParameter: converterParameter);
            }

            /// <summary>
            /// A new source is returned on each call. It resolves to the BindingContext of the
            /// nearest ancestor whose context is a JobListViewModel, so the bindings using it only
            /// produce values once the row sits inside the list's tree.
            /// </summary>
            private static RelativeBindingSource ViewModelSource() {
                return new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(JobListViewModel));
            }

            /// <summary>
            /// Builds a visual state with the given name whose only setter makes the background
            /// white; it is used for Normal, Selected and Focused alike.
            /// </summary>
            private static VisualState WhiteBackgroundState(string name) {
                var state = new VisualState { Name = name };
                state.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.White });
                return state;
            }

            /// <summary>
            /// NameScope.RegisterName rejects a name already registered in the same scope, so each
            /// name may appear only once per row. StyleId is filled only when it is still null, so
            /// a StyleId set earlier is kept.
            /// </summary>
            private static void RegisterName(INameScope scope, string name, Element element) {
                scope.RegisterName(name, element);
                if (element.StyleId == null) {
                    element.StyleId = name;
                }
            }

            /// <summary>
            /// Resources are searched innermost parent first, so a key defined close to the
            /// template overrides the same key further out. Only VisualElement parents are checked,
            /// and the first match wins. If no parent has the key, the application resources are
            /// tried, then null is returned. A null parentValues makes the foreach throw.
            /// </summary>
            private object FindResource(string key) {
                foreach (object parent in parentValues) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value)) {
                        return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object applicationValue)) {
                    return applicationValue;
                }
                return null;
            }

            /// <summary>
            /// Each BindableObject parent is checked for an attached name scope, skipping those
            /// without one. The first non-null match for the name is returned, working from the
            /// innermost parent out to the page. The result is null when no scope knows the name,
            /// which leaves the bindings that use it with a null source.
            /// </summary>
            private object FindReference(string name) {
                foreach (object parent in parentValues) {
                    if (parent is BindableObject bindable) {
                        INameScope scope = NameScope.GetNameScope(bindable);
                        object value = scope?.FindByName(name);
                        if (value != null) {
                            return value;
                        }
                    }
                }
                return null;
            }
        }
    }
}
