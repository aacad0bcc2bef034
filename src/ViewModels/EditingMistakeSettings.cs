/*
 * Holds a static copy of the standard-punctuation search flag, seeded from a new settings view
 * model and refreshed through Update.
 */
namespace Symenex.EditingMistakes.ViewModels
{
  public static class EditingMistakeSettings
  {
    public static bool EnforceSearchForStandardPunctuation { get; private set; }

    static EditingMistakeSettings()
    {
      EditingMistakesSettingsViewModel settings = new EditingMistakesSettingsViewModel();
      Update(settings);
    }

    public static void Update(EditingMistakesSettingsViewModel editing)
    {
      // A null argument leaves the cached value unchanged.
      if (editing != null)
      {
        EnforceSearchForStandardPunctuation = editing.EnforceSearchForStandardPunctuation;
      }
    }
  }
}
