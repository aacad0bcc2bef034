using System;
using System.Collections.Generic;
using System.IO;
using Symenex.EditingMistakes.Host;
using Symenex.EditingMistakes.ViewModels;
using Symenex.IQ.Build;
using Xunit;

// The settings switch and the user storage are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Symenex.EditingMistakes.Tests
{
    /// <summary>A document file of the test's own text, in a folder of its own, opened in the example host.</summary>
    public sealed class TestDocument : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public TestDocument(params string[] paragraphs)
        {
            Directory.CreateDirectory(_folder);
            FilePath = Path.Combine(_folder, "document.txt");
            File.WriteAllLines(FilePath, paragraphs);
        }

        public string FilePath { get; private set; }
        public StringWriter Output { get; } = new StringWriter();

        /// <summary>Opens the file in a new host (new DocumentIQ and DataObjectIQ) and runs the modules.</summary>
        public EditingMistakesHost Open()
        {
            EditingMistakesHost host = new EditingMistakesHost(FilePath, Output);
            host.Run();
            return host;
        }

        /// <summary>Starts from a missing user storage, with the search switched as the settings window does.</summary>
        public static EditingMistakesSettingsViewModel ResetSettings(bool search)
        {
            TermDefinitionStorage.USER_DATA_STORAGE_FILE.Delete();
            EditingMistakesSettingsViewModel settings = new EditingMistakesSettingsViewModel();
            settings.EnforceSearchForStandardPunctuation = search;
            return settings;
        }

        public static List<GroupWordsIQ> RunDataList(EditingMistakesHost host, Common.eAbbreviationWithPuntuationListType list)
        {
            return (List<GroupWordsIQ>)host.DataObjectIQ.GetRunData(list.ToString());
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }
    }
}
