/*
 * Opens a new EditingMistakesSettings instance with ShowDialog on each ShowSettingsDialog call,
 * keeping no state between calls.
 */
using System.Windows;

using Symenex.EditingMistakes.Views;

namespace Symenex.EditingMistakes
{
    public class RibbonCallbacks
    {
        #region Public Methods
        public RibbonCallbacks()
        { }

        public void ShowSettingsDialog()
        {
            var es = new EditingMistakesSettings();
            es.ShowDialog();
        }
        #endregion
    }
}
