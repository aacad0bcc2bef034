/*
 * Backs the editing-mistakes settings dialog with a term definition storage, loaded from the user
 * file or, failing that, the master file. Scalar settings are read lazily from the storage's
 * Properties table and written back when they change. Exempt abbreviations and titles live as
 * StandardPunctuation rows in its SideFilter table and are mirrored into sorted binding lists for
 * display. Add commands validate input against both lists before writing a row, and remove methods
 * delete from the list and the table together. Edits stay as pending table changes until the
 * dialog's OK command merges and saves them.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Symenex.EditingMistakes.Framework;
using Symenex.EditingMistakes.Properties;
using Symenex.IQ.Build;

#endregion

namespace Symenex.EditingMistakes.ViewModels
{
  public class EditingMistakesSettingsViewModel : INotifyBase
  {
    /// <summary>
    /// Both properties are set to the same storage instance in LoadTDS; the dialog's OK handler
    /// reads changes from _workingTDS and merges them into _sourceTDS.
    /// </summary>
    public TermDefinitionStorage _workingTDS { get; set; }
    public TermDefinitionStorage _sourceTDS { get; set; }

    /// <summary>
    /// LoadTDS must run before any property getter or validator, since GetProperty and the add
    /// commands read _workingTDS and the working lists.
    /// </summary>
    public EditingMistakesSettingsViewModel()
    {
      AddStandardAbbreviation = new DelegateCommand<object>(AddStandardAbbreviation_Execute, AddStandardAbbreviation_CanExecute);
      AddTitle = new DelegateCommand<object>(AddTitle_Execute, AddTitle_CanExecute);

      LoadTDS();
    }

    private void LoadTDS()
    {
      // Check to see if we need to get the TDS
      // The priority of load is user data storage first, then master data storage
      // Master data storage is the file that was built with the installer, whereas
      // user data storage is cumulative data on the users machine. If they have
      // used the Localization program the master should be less up to date.
      using (TermDefinitionStorage tds = new TermDefinitionStorage())
      {
        // Get the executable path
        Uri executableUri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
        string executablePath = Path.GetDirectoryName(executableUri.LocalPath);

        FileInfo userFileInfo = TermDefinitionStorage.USER_DATA_STORAGE_FILE;
        // User storage takes priority. Otherwise the master file is read and saved at once as the
        // user file, so the next load takes the user branch. If neither file exists, the storage
        // stays empty.
        if (userFileInfo.Exists)
        {
          // Load from the user storage
          tds.ReadXml(userFileInfo.FullName);
        }
        else
        {
          FileInfo masterFileInfo = TermDefinitionStorage.MASTER_DATA_STORAGE_FILE;
          if (masterFileInfo.Exists)
          {
            // Load from the master storage
            tds.ReadXml(masterFileInfo.FullName);
            tds.Save(userFileInfo);
          }
        }

        // Both references point at one instance, so edits made through _workingTDS are visible
        // through _sourceTDS at once.
        _sourceTDS = tds;
        _workingTDS = _sourceTDS;
      }

      // One scratch list serves both groups, so it is cleared between them; otherwise titles would
      // also receive the abbreviations.
      List<string> tmpStringList = new List<string>();

      WorkingAbbreviations = new BindingList<string>();
      WorkingTitles = new BindingList<string>();

      // Load Working Abbreviations
      var abbrevs = from DataRow dr in _workingTDS.SideFilter.Rows
                    where dr["FilterType"].ToString() == "StandardPunctuation" &&
                          dr["Tag"].ToString() == "Abbreviations"
                    select dr;
      // Column index 4 of each matching row supplies the displayed text. Values are sorted with
      // the default string comparer before they fill the binding list, so rows "Mrs." and "Dr."
      // show as "Dr.", "Mrs.".
      foreach (var ab in abbrevs)
      {
        tmpStringList.Add(ab[4].ToString());
      }
      tmpStringList.Sort();
      foreach (string abberv in tmpStringList)
      {
        WorkingAbbreviations.Add(abberv);
      }
      tmpStringList.Clear();

      // Load Working Titles
      var titles = from DataRow dr in _workingTDS.SideFilter.Rows
                   where dr["FilterType"].ToString() == "StandardPunctuation" &&
                         dr["Tag"].ToString() == "Titles"
                   select dr;
      foreach (var t in titles)
      {
        tmpStringList.Add(t[4].ToString());
      }
      tmpStringList.Sort();
      foreach (string title in tmpStringList)
      {
        WorkingTitles.Add(title);
      }
    }

    #region Number of Spaces

    /// <summary>
    /// Null means the value has not yet been read from the Properties table; the getter fills it on
    /// first access.
    /// </summary>
    private int? _numberOfSpacesAfterSentence = null;

    public int NumberOfSpacesAfterSentence
    {
      get
      {
        if (_numberOfSpacesAfterSentence == null)
        {
          // A missing key makes GetProperty add a row holding "2", which is itself a pending table
          // change. Parsing uses the invariant culture to match how the setter writes the value.
          _numberOfSpacesAfterSentence = int.Parse(GetProperty("NumberOfSpacesAfterSentence", "2"), CultureInfo.InvariantCulture);
        }

        return _numberOfSpacesAfterSentence.Value;
      }
      set
      {
        // The comparison is lifted to int?, so while the field is still null it never equals
        // value, and a set before any read always writes the row.
        if (_numberOfSpacesAfterSentence == value)
        {
          return;
        }

        _numberOfSpacesAfterSentence = value;
        SetProperty("NumberOfSpacesAfterSentence", _numberOfSpacesAfterSentence.Value.ToString(CultureInfo.InvariantCulture));
        OnPropertyChanged("NumberOfSpacesAfterSentence");
      }
    }

    private bool? _enforceNumberOfSpacesAfterSentence = null;

    public bool EnforceNumberOfSpacesAfterSentence
    {
      get
      {
        if (_enforceNumberOfSpacesAfterSentence == null)
        {
          // bool.Parse accepts the "True"/"False" text the setter writes, ignoring case; a missing
          // key defaults to "false".
          _enforceNumberOfSpacesAfterSentence = bool.Parse(GetProperty("EnforceNumberOfSpacesAfterSentence", "false"));
        }

        return _enforceNumberOfSpacesAfterSentence.Value;
      }
      set
      {
        if (_enforceNumberOfSpacesAfterSentence == value)
        {
          return;
        }

        _enforceNumberOfSpacesAfterSentence = value;
        // The nullable's ToString gives "True" or "False" here because the field was just
        // assigned.
        SetProperty("EnforceNumberOfSpacesAfterSentence", _enforceNumberOfSpacesAfterSentence.ToString());
        OnPropertyChanged("EnforceNumberOfSpacesAfterSentence");
      }
    }

    #endregion

    #region Standard Punctuation

    private bool? _enforceSearchForStandardPunctuation = null;

    public bool EnforceSearchForStandardPunctuation
    {
      get
      {
        if (_enforceSearchForStandardPunctuation == null)
        {
          _enforceSearchForStandardPunctuation = bool.Parse(GetProperty("EnforceSearchForStandardPunctuation", "false"));
        }
        return _enforceSearchForStandardPunctuation.Value;
      }
      set
      {
        if (_enforceSearchForStandardPunctuation == value)
        {
          return;
        }

        _enforceSearchForStandardPunctuation = value;
        SetProperty("EnforceSearchForStandardPunctuation", _enforceSearchForStandardPunctuation.ToString());
        OnPropertyChanged("EnforceSearchForStandardPunctuation");

        // The static copy is refreshed on each real change made here; reading this property does
        // not refresh it.
        EditingMistakeSettings.Update(this);
      }
    }

    #region Exempt Abbreviations

    /// <summary>
    /// Sorted display copy of the SideFilter abbreviation rows; the add and remove methods keep it
    /// in step with the table.
    /// </summary>
    public BindingList<string> WorkingAbbreviations { get; private set; }

    private string _currentStandardAbbreviation = string.Empty;

    public string CurrentStandardAbbreviation
    {
      get { return _currentStandardAbbreviation; }
      set
      {
        if (_currentStandardAbbreviation != value)
        {
          _currentStandardAbbreviation = value;
          OnPropertyChanged("CurrentStandardAbbreviation");
        }
      }
    }

    public DelegateCommand<object> AddStandardAbbreviation { get; private set; }
    /// <summary>
    /// Validates the input, writes a SideFilter row, then rebuilds the list in sorted order by
    /// clearing and re-adding, since BindingList has no sort. The input box is cleared whether or
    /// not the entry was accepted.
    /// </summary>
    private void AddStandardAbbreviation_Execute(object arg)
    {
      if (IsValidAbbreviation(arg.ToString()))
      {
        string newAbbreviation = arg.ToString();
               
        SetSideFilter("StandardPunctuation", "Abbreviations", newAbbreviation);
        List<string> newWorkingAbbreviations = new List<string>(WorkingAbbreviations.ToList());
        newWorkingAbbreviations.Add(newAbbreviation);
        newWorkingAbbreviations.Sort();
        WorkingAbbreviations.Clear();
        foreach (var s in newWorkingAbbreviations)
        {
          WorkingAbbreviations.Add(s);
        }
      }
      CurrentStandardAbbreviation = string.Empty;
    }
    /// <summary>
    /// Shows a message box for the first failing rule and returns false. Entries shorter than three
    /// characters are rejected, so "Dr" fails but "Dr." passes. Duplicates are checked
    /// case-insensitively against both lists, so "mr." is refused if "Mr." exists as an
    /// abbreviation or a title.
    /// </summary>
    private bool IsValidAbbreviation(string s)
    {
      bool isValid = false;

      if (s.Length < 3)
      {
        System.Windows.Forms.MessageBox.Show(Resources.CharacterCountError);
      }
      else if (WorkingAbbreviations.Any(a => string.Compare(a, s, StringComparison.OrdinalIgnoreCase) == 0))
      {
        System.Windows.Forms.MessageBox.Show(Resources.AbbreviationAlreadyDefined);
      }
      else if (WorkingTitles.Any(t => string.Compare(t, s, StringComparison.OrdinalIgnoreCase) == 0))
      {
        System.Windows.Forms.MessageBox.Show(Resources.AbbreviationDefinedAsTitle);
      }
      else
      {
        isValid = true;
      }

      return isValid;
    }
    private string CreateValidAbbr(string s)
    {
      char[] characters = s.Replace(".", "").ToCharArray();
      string newAbbr = string.Empty;
      for (int i = 0; i < characters.Count(); i++)
      {
        newAbbr += characters[i] + ".";
      }
      if (s.ToCharArray().Last() != '.')
      {
        newAbbr = newAbbr.Substring(0, newAbbr.Length - 1);
      }
      return newAbbr;
    }
    /// <summary>
    /// Enables the command for non-null input with non-empty text; whitespace-only text still
    /// passes.
    /// </summary>
    private bool AddStandardAbbreviation_CanExecute(object arg)
    {
      return arg != null && arg.ToString() != string.Empty;
    }

    /// <summary>
    /// Removes the text from the list and deletes every matching SideFilter row. Rows are matched
    /// on T0, the column where SetSideFilter stores the key.
    /// </summary>
    public void RemoveStandardAbbreviation(string s)
    {
      WorkingAbbreviations.Remove(s);

      // Single quotes are doubled for DataTable filter syntax, so O'Neil becomes 'O''Neil'. A null
      // argument is matched as an empty string.
      DataRow[] rows = _workingTDS.SideFilter.Select("FilterType='StandardPunctuation' AND Tag='Abbreviations' AND T0='" + (s ?? string.Empty).Replace("'", "''") + "'");
      // Delete marks loaded rows as deleted so GetChanges reports them; rows added since loading
      // are removed outright.
      foreach (DataRow dr in rows)
        dr.Delete();
    }

    #endregion Exempt Abbreviations

    #region Exempt Titles

    public BindingList<string> WorkingTitles { get; private set; }
    private string _currentTitle = string.Empty;

    public string CurrentTitle
    {
      get { return _currentTitle; }
      set
      {
        if (_currentTitle != value)
        {
          _currentTitle = value;
          OnPropertyChanged("CurrentTitle");
        }
      }
    }

    public DelegateCommand<object> AddTitle { get; private set; }
    /// <summary>
    /// Follows the abbreviation flow: validate, write a Titles row, rebuild the sorted list, then
    /// clear the input box even when the entry is rejected.
    /// </summary>
    private void AddTitle_Execute(object arg)
    {
      if (IsValidTitle(arg.ToString()))
      {

        string newTitle = arg.ToString();
        if (IsValidTitle(newTitle))
        {
          SetSideFilter("StandardPunctuation", "Titles", newTitle);
          List<string> newWorkingTitles = new List<string>(WorkingTitles.ToList());
          newWorkingTitles.Add(newTitle);
          newWorkingTitles.Sort();
          WorkingTitles.Clear();
          foreach (var s in newWorkingTitles)
          {
            WorkingTitles.Add(s);
          }
        }
      }
      CurrentTitle = string.Empty;
    }
    /// <summary>
    /// Rejects single characters and two-character entries containing a period, so "Dr" passes but
    /// "D." fails. It then refuses case-insensitive duplicates in either list, showing a message
    /// for the first failure.
    /// </summary>
    private bool IsValidTitle(string s)
    {
      bool isValid = false;
      if (s.Length == 1 || (s.Length < 3 && s.Contains(".")))
      {
        System.Windows.Forms.MessageBox.Show(Resources.CharacterCountError);
      }
      else if (WorkingTitles.Any(t => string.Compare(t, s, System.StringComparison.OrdinalIgnoreCase) == 0))
      {
        System.Windows.Forms.MessageBox.Show(Resources.TitleAlreadyDefined);
      }

      else if (WorkingAbbreviations.Any(a => string.Compare(a, s, System.StringComparison.OrdinalIgnoreCase) == 0))
      {
        System.Windows.Forms.MessageBox.Show(Resources.TitleDefinedAsAbbreviation);
      }
      else
      {
        isValid = true;
      }

      return isValid;
    }
    private string CreateValidTitle(string s)
    {
      return s.Replace(".", "") + ".";
    }
    private bool AddTitle_CanExecute(object arg)
    {
      return arg != null && arg.ToString() != string.Empty;
    }

    /// <summary>
    /// Mirrors RemoveStandardAbbreviation for rows tagged Titles, matching on T0 with the same
    /// quote escaping.
    /// </summary>
    public void RemoveTitle(string s)
    {
      WorkingTitles.Remove(s);

      DataRow[] rows = _workingTDS.SideFilter.Select("FilterType='StandardPunctuation' AND Tag='Titles' AND T0='" + (s ?? string.Empty).Replace("'", "''") + "'");
      foreach (DataRow dr in rows)
        dr.Delete();
    }
    #endregion Exempt Titles
    #endregion Standard Punctuation

    #region Properties

    /// <summary>
    /// Returns the first row with a matching key. When there is none, it adds a row holding
    /// defaultValue and returns that, so a first read also creates a pending change.
    /// </summary>
    public string GetProperty(string key, string defaultValue)
    {
      var prop = _workingTDS.Properties.Rows.Cast<TermDefinitionStorage.PropertiesRow>().FirstOrDefault(rw => rw.Key == key) ??
                 _workingTDS.Properties.AddPropertiesRow(key, defaultValue);

      return prop.Value;
    }

    /// <summary>
    /// Updates the first row with the key, or adds one; in that case the same text is assigned
    /// twice.
    /// </summary>
    public void SetProperty(string key, string value)
    {
      var prop = _workingTDS.Properties.Rows.Cast<TermDefinitionStorage.PropertiesRow>().FirstOrDefault(rw => rw.Key == key) ??
                 _workingTDS.Properties.AddPropertiesRow(key, value);
      prop.Value = value;
    }

    #endregion

    #region SideFilters

    /// <summary>
    /// Appends an unsaved SideFilter row with a fresh Guid ID, the key in T0 and T1 to T5 empty, so
    /// the OK command's GetChanges picks it up as added.
    /// </summary>
    private void SetSideFilter(string filterType, string tag, string key)
    {
      DataRow dr = _workingTDS.SideFilter.NewRow();
      dr["ID"] = Guid.NewGuid();
      dr["FilterType"] = filterType;
      dr["Tag"] = tag;
      dr["TriggerCollectionType"] = eSideFilterTriggersCollectionType.Basic;
      dr["T0"] = key;
      dr["T1"] = string.Empty;
      dr["T2"] = string.Empty;
      dr["T3"] = string.Empty;
      dr["T4"] = string.Empty;
      dr["T5"] = string.Empty;

      _workingTDS.SideFilter.Rows.Add(dr);
    }

    #endregion
  }
}
