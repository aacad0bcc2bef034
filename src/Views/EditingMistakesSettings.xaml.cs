/*
 * Hosts the settings dialog: it creates the view model, binds it as DataContext and exposes
 * commands for removing exempt entries and for confirming. The OK command takes the pending
 * changes from the working storage and merges them into the source storage. It then accepts and
 * saves them and sets DialogResult to true.
 */
#region

using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Symenex.Common.WPF.Dialogs;
using Symenex.EditingMistakes.Framework;
using Symenex.EditingMistakes.ViewModels;
using Symenex.IQ.Build;

#endregion

namespace Symenex.EditingMistakes.Views
{
  public partial class EditingMistakesSettings : BaseOKCancel
  {
    #region Properties

    private EditingMistakesSettingsViewModel viewModel;

    /// <summary>
    /// Created lazily on the first read of OKClicked and reused afterwards.
    /// </summary>
    private ICommand _OKClicked;

    public ICommand OKClicked
    {
      get
      {
        if (_OKClicked == null)
        {
          _OKClicked = new OKClickedCommand(this);
        }

        return _OKClicked;
      }
    }

    class OKClickedCommand : ICommand
    {
      /// <summary>
      /// Held weakly so the command does not keep the dialog alive; Execute does nothing once the
      /// dialog has been collected.
      /// </summary>
      private WeakReference _parentDialog;
      private EditingMistakesSettings ParentDialog
      {
        get
        {
          return _parentDialog.Target as EditingMistakesSettings;
        }
        set { _parentDialog = new WeakReference(value); }
      }

      public OKClickedCommand(EditingMistakesSettings parentDialog)
      {
        ParentDialog = parentDialog;
      }

      #region ICommand Members
      public bool CanExecute(object parameter)
      {
        return true;
      }
      /// <summary>
      /// Forwarded to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its usual
      /// triggers.
      /// </summary>
      public event EventHandler CanExecuteChanged
      {
        add { CommandManager.RequerySuggested += value; }
        remove { CommandManager.RequerySuggested -= value; }
      }
      public void Execute(object parameter)
      {
        if (ParentDialog is EditingMistakesSettings parentdialog)
        {
          // GetChanges returns null when nothing was added, edited or deleted; in that case
          // nothing is merged or saved, but the dialog still confirms.
          DataSet changes = parentdialog.viewModel._workingTDS.GetChanges();
          if (changes != null)
          {
            // With preserveChanges, current values in _sourceTDS win where rows collide.
            // AcceptChanges then commits the merged rows before Save.
            parentdialog.viewModel._sourceTDS.Merge(changes, preserveChanges: true);
            parentdialog.viewModel._sourceTDS.AcceptChanges();
            parentdialog.viewModel._sourceTDS.Save();
          }
          parentdialog.DialogResult = true;
        }
      }
      #endregion
    }

    #endregion Properties

    #region Ctor/Dtor

    public EditingMistakesSettings()
    {
      InitializeComponent();
      // Building the view model loads the term storage from disk before it becomes the
      // DataContext.
      viewModel = new EditingMistakesSettingsViewModel();
      DataContext = viewModel;

      RemoveStandardAbbreviation = new DelegateCommand<object>(RemoveStandardAbbreviation_Execute, RemoveStandardAbbreviation_CanExecute);
      RemoveTitle = new DelegateCommand<object>(RemoveTitle_Execute, RemoveTitle_CanExecute);
    }

    #endregion ctor/dtor

    #region Standard Punctuation

    #region Exempt Abbreviations

    public DelegateCommand<object> RemoveStandardAbbreviation { get; set; }
    /// <summary>
    /// Matches case-sensitively and removes only the first match. The break is required because
    /// removing from the list while the Where query enumerates it would throw on the next step.
    /// </summary>
    private void RemoveStandardAbbreviation_Execute(object arg)
    {
      if (arg != null)
      {
        foreach (string s in viewModel.WorkingAbbreviations.Where(s => s == arg.ToString()))
        {
          viewModel.RemoveStandardAbbreviation(s);
          break;
        }
      }
    }

    private bool RemoveStandardAbbreviation_CanExecute(object arg)
    {
      return true;
    }
    #endregion

    #region Exempt Titles

    public DelegateCommand<object> RemoveTitle { get; set; }
    /// <summary>
    /// Uses the same first-match removal as abbreviations; the break stops WorkingTitles from being
    /// changed during enumeration.
    /// </summary>
    private void RemoveTitle_Execute(object arg)
    {
      foreach (string s in viewModel.WorkingTitles.Where(s => s == arg.ToString()))
      {
        viewModel.RemoveTitle(s);
        break;
      }
    }

    /// <summary>
    /// Only null is disabled; an argument that matches no title simply removes nothing.
    /// </summary>
    private bool RemoveTitle_CanExecute(object arg)
    {
      return arg != null;
    }
    #endregion

    #endregion
  }
}
