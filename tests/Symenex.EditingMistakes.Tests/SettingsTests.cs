/*
 * Drives the settings view model against the one user storage file. Changes are made in its
 * working copy and committed by PressOK, which merges them into the source, accepts them and
 * saves. They are then seen by a new view model or by the next search. ResetSettings deletes the
 * file first, so each test starts from the master copy.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Symenex.EditingMistakes.ViewModels;
using Symenex.IQ.Build;
using Xunit;

namespace Symenex.EditingMistakes.Tests
{
    public class SettingsTests
    {
        /// <summary>What the settings window's OKClicked does: merge the changes, accept them, save.</summary>
        private static void PressOK(EditingMistakesSettingsViewModel settings)
        {
            // GetChanges gives null when nothing was edited, and then nothing is merged or saved.
            DataSet changes = settings._workingTDS.GetChanges();
            if (changes != null)
            {
                settings._sourceTDS.Merge(changes, preserveChanges: true);
                // Accepting after the merge leaves the source unmarked, so the saved file holds
                // plain rows.
                settings._sourceTDS.AcceptChanges();
                settings._sourceTDS.Save();
            }
        }

        private static string Search(TestDocument document)
        {
            return string.Join(" ", document.Open().Children.Select(child => child.Text));
        }

        [Fact]
        public void ExemptAbbreviationsAndTitlesSavedWithOKSteerTheNextSearch()
        {
            using (TestDocument document = new TestDocument("Use e.g. this. Dr. Smith saw the U.S.A."))
            {
                var settings = TestDocument.ResetSettings(search: true);
                Assert.Equal("U.S.A. e.g.", Search(document));

                // The exemption "E.G." also matches "e.g.", which drops it from the results. The
                // title "Dr." makes "Dr." appear in the results, although the default search does
                // not list it.
                settings.AddStandardAbbreviation.Execute("E.G.");
                settings.AddTitle.Execute("Dr.");
                PressOK(settings);
                Assert.Equal("Dr. U.S.A.", Search(document));
                var reloaded = new EditingMistakesSettingsViewModel();
                Assert.Equal(new[] { "E.G." }, reloaded.WorkingAbbreviations);
                Assert.Equal(new[] { "Dr." }, reloaded.WorkingTitles);
                // One SideFilter row per stored entry.
                Assert.Equal(2, reloaded._workingTDS.SideFilter.Rows.Count);

                reloaded.RemoveStandardAbbreviation("E.G.");
                reloaded.RemoveTitle("Dr.");
                PressOK(reloaded);
                Assert.Equal("U.S.A. e.g.", Search(document));
                // Removing both entries and pressing OK leaves no rows in the saved file.
                Assert.Equal(0, new EditingMistakesSettingsViewModel()._workingTDS.SideFilter.Rows.Count);
            }
        }

        [Fact]
        public void InvalidExemptEntriesAreRejectedWithAMessage()
        {
            var settings = TestDocument.ResetSettings(search: true);
            settings.AddStandardAbbreviation.Execute("E.G.");
            settings.AddTitle.Execute("Dr.");
            int messages = 0;
            // Any visible form found on a tick is taken as the rejection message, closed and
            // counted.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.Visible).ToList())
                {
                    messages++;
                    box.Close();
                }
            };
            timer.Start();
            var tried = new List<int>();
            // Each of the six attempts must raise exactly one message. "e.g." and "DR." differ
            // from stored entries only in case, and "dr." and the title "e.g." repeat entries from
            // the other list.
            foreach (string abbreviation in new[] { "ab", "e.g.", "dr." })
            {
                settings.CurrentStandardAbbreviation = abbreviation;
                settings.AddStandardAbbreviation.Execute(abbreviation);
                // The entry box is cleared even when the entry is rejected.
                Assert.Equal(string.Empty, settings.CurrentStandardAbbreviation);
                tried.Add(messages);
            }
            foreach (string title in new[] { "D.", "DR.", "e.g." })
            {
                settings.AddTitle.Execute(title);
                tried.Add(messages);
            }
            timer.Stop();
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, tried);
            Assert.Equal(new[] { "E.G." }, settings.WorkingAbbreviations);
            Assert.Equal(new[] { "Dr." }, settings.WorkingTitles);
            Assert.False(settings.AddStandardAbbreviation.CanExecute(string.Empty));
        }

        [Fact]
        public void SwitchesAndSpacesCountAreStoredAndReadBack()
        {
            var settings = TestDocument.ResetSettings(search: true);
            // Fresh storage gives 2 spaces after a sentence, with that rule not enforced.
            Assert.True(settings.EnforceSearchForStandardPunctuation);
            Assert.Equal(2, settings.NumberOfSpacesAfterSentence);
            Assert.False(settings.EnforceNumberOfSpacesAfterSentence);

            settings.EnforceSearchForStandardPunctuation = false;
            // The search switch reaches the static setting at once, before OK is pressed.
            Assert.False(EditingMistakeSettings.EnforceSearchForStandardPunctuation);
            settings.EnforceNumberOfSpacesAfterSentence = true;
            settings.NumberOfSpacesAfterSentence = 1;
            PressOK(settings);

            var reloaded = new EditingMistakesSettingsViewModel();
            Assert.False(reloaded.EnforceSearchForStandardPunctuation);
            Assert.True(reloaded.EnforceNumberOfSpacesAfterSentence);
            Assert.Equal(1, reloaded.NumberOfSpacesAfterSentence);
        }

        [Fact]
        public void TheMasterIsCopiedIntoAMissingUserFile()
        {
            // With no user file, the master file beside the assembly must exist. Creating the view
            // model copies it into the user file, where the search switch reads "True".
            TermDefinitionStorage.USER_DATA_STORAGE_FILE.Delete();
            Assert.True(TermDefinitionStorage.MASTER_DATA_STORAGE_FILE.Exists);
            new EditingMistakesSettingsViewModel();

            var copy = new TermDefinitionStorage();
            copy.ReadXml(TermDefinitionStorage.USER_DATA_STORAGE_FILE.FullName);
            Assert.Equal("True", copy.Properties.Rows.Cast<TermDefinitionStorage.PropertiesRow>().Single(row => row.Key == "EnforceSearchForStandardPunctuation").Value);
        }
    }
}
