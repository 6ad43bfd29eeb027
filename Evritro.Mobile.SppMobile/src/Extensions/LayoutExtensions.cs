/*
 * Helpers for MAUI layouts: placing a view into a Grid cell, walking up the element tree to the
 * enclosing Page, and choosing font, image, padding and button sizes. The sizes come from a view's
 * current Width in three bands: 750 and up, 400 and up, and below 400.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.Extensions
{
    public static class LayoutExtensions
    {
        /// <summary>
        /// Sets the attached row and column properties before adding the view, so the Grid places
        /// the child in its cell at once. Spans default to a single cell.
        /// </summary>
        public static void AddChild(this Grid grid, View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnSpan);
            grid.Children.Add(view);
        }

        /// <summary>
        /// Returns the object's nearest parent page
        /// </summary>
        public static Page GetParentPage(this VisualElement element)
        {
            // A null element, or one with no Page above it, yields null. The walk starts at the
            // parent, so an element that is itself a Page returns the Page that encloses it.
            if (element != null)
            {
                Element parent = element.Parent;

                while (parent != null)
                {
                    if (parent is Page)
                    {
                        return parent as Page;
                    }
                    parent = parent.Parent;
                }
            }
            return null;
        }

        public static double CalculateNormalFontSize(this View content)
        {
            // A view not yet laid out reports a Width below 400 (MAUI uses -1), so it gets the
            // Micro size.
            if (content.Width >= 750)
                return Device.GetNamedSize(NamedSize.Large, typeof(Label));
            else if (content.Width >= 400)
                return Device.GetNamedSize(NamedSize.Caption, typeof(Label));
            else
                return Device.GetNamedSize(NamedSize.Micro, typeof(Label));
        }

        /// <summary>
        /// A width of 500 falls in the middle band and returns 60. Exactly 750 already counts as
        /// the top band.
        /// </summary>
        public static double CalculateButtonImageSize(this View content, bool isMenuText = false)
        {
            if (content.Width >= 750)
                return 80;
            else if (content.Width >= 400)
                return 60;
            else
                return 40;
        }

        /// <summary>
        /// Only the top inset varies: 40 for widths of 750 or more, and 20 for both lower bands.
        /// </summary>
        public static Thickness CalculateButtonImagePadding(this View content, bool isMenuText = false)
        {
            if (content.Width >= 750)
                return new Thickness(0, 40, 0, 0);
            else if (content.Width >= 400)
                return new Thickness(0, 20, 0, 0);
            else
                return new Thickness(0, 20, 0, 0);
        }

        /// <summary>
        /// A width of 760 returns 50. A width of exactly 400 returns 25, because both bounds are
        /// inclusive.
        /// </summary>
        public static double CalculateNormalButtonSize(this View content)
        {
            if (content.Width >= 750)
                return 50;
            else if (content.Width >= 400)
                return 25;
            else
                return 20;
        }
    }
}
