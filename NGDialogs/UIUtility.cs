using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGDialogs
{
    public static class UIUtility
    {
        /// <summary>
        /// True when the text of the block, drawn in the given font family with the block's size,
        /// style and weight, is wider than the room the block has (so an ellipsis cuts it).
        /// </summary>
        public static bool IsTextTrimmed(TextBlock textBlock, FontFamily fontFamily)
        {
            FormattedText text = new FormattedText(textBlock.Text ?? string.Empty, CultureInfo.CurrentCulture, textBlock.FlowDirection,
                new Typeface(fontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                textBlock.FontSize, Brushes.Black, VisualTreeHelper.GetDpi(textBlock).PixelsPerDip);
            double room = textBlock.ActualWidth - textBlock.Padding.Left - textBlock.Padding.Right;
            return text.Width > room;
        }
    }
}
