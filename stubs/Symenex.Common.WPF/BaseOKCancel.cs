// Stand-in for the maker's WPF dialog base (the library can't be had here). Runs only on Windows.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Symenex.Common.WPF.Dialogs
{
    /// <summary>
    /// A window that shows its Content above an OK and a Cancel button. OK runs the OKClicked
    /// command of the derived window; Cancel closes the dialog with DialogResult false.
    /// </summary>
    public class BaseOKCancel : Window
    {
        private const string TEMPLATE =
            "<ControlTemplate TargetType='Window' xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>" +
            "<Border Background='{TemplateBinding Background}'><DockPanel>" +
            "<StackPanel DockPanel.Dock='Bottom' Orientation='Horizontal' HorizontalAlignment='Right' Margin='8'>" +
            "<Button Content='OK' Width='75' IsDefault='True' Command='{Binding OKClicked, RelativeSource={RelativeSource TemplatedParent}}' />" +
            "<Button Content='Cancel' Width='75' Margin='8,0,0,0' IsCancel='True' />" +
            "</StackPanel><ContentPresenter /></DockPanel></Border></ControlTemplate>";

        public BaseOKCancel()
        {
            Template = (ControlTemplate)XamlReader.Parse(TEMPLATE);
        }
    }
}
