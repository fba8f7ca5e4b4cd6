/*
 * Stretches a toolstrip text box to fill the horizontal space the other items on its strip leave
 * free, split evenly when several such boxes share one strip; on the overflow menu or a vertical
 * strip it keeps its default size.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AlvoDor.Ftp
{
    /// <summary>
    /// Combination of TextBox and Spring
    /// </summary>
    internal class ToolStripSpringTextBox : ToolStripTextBox
    {
        public override Size GetPreferredSize(Size constrainingSize)
        {
            if (IsOnOverflow || Owner.Orientation == Orientation.Vertical)
            {
                return DefaultSize;
            }

            int width = Owner.DisplayRectangle.Width;
            if (Owner.OverflowButton.Visible)
            {
                width = width - Owner.OverflowButton.Width - Owner.OverflowButton.Margin.Horizontal;
            }

            // subtract Spring's width before we share the remaining space between all Springs and TextBoxes
            var springsCount = 0;
            // Other visible items give up their width plus margins, while stretching boxes, this
            // one included, give up only their margins.
            foreach (ToolStripItem item in Owner.Items)
            {
                if (!item.IsOnOverflow)
                {
                    if (item is ToolStripSpringTextBox)
                    {
                        springsCount++;
                        width -= item.Margin.Horizontal;
                    }
                    else
                    {
                        width = width - item.Width - item.Margin.Horizontal;
                    }
                }
            }

            // The leftover width is shared equally, so 300 pixels with two stretching boxes gives
            // each 150.
            if (springsCount > 1)
            {
                width /= springsCount;
            }

            // The width never drops below the default, even when other items fill the strip.
            if (width < DefaultSize.Width)
            {
                width = DefaultSize.Width;
            }

            // Only the width is replaced; the height still comes from the base text box.
            Size size = base.GetPreferredSize(constrainingSize);
            size.Width = width;
            return size;
        }
    }
}
