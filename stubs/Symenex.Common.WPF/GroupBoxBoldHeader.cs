// Stand-in for the maker's WPF group box (the library can't be had here). Runs only on Windows.
using System.Windows;
using System.Windows.Controls;

namespace Symenex.Common.WPF.Controls
{
    /// <summary>A group box whose text header is shown in bold.</summary>
    public class GroupBoxBoldHeader : GroupBox
    {
        protected override void OnHeaderChanged(object oldHeader, object newHeader)
        {
            base.OnHeaderChanged(oldHeader, newHeader);
            if (newHeader is string text)
            {
                Header = new TextBlock { Text = text, FontWeight = FontWeights.Bold };
            }
        }
    }
}
