/*
 * Loads a text document, runs a punctuation filter and its pre-processors over it, prints the
 * numbered occurrences and carries out menu commands given on the command line. The constructor
 * shares one Word document object between the filter and the pre-processors, builds the run data
 * from the saved settings and hooks Run to the document's re-run request. Run fills Children in
 * printed order, and Invoke finds occurrences there by their 1-based number, so each command
 * refers to the list most recently printed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Word;
using Symenex.EditingMistakes.ViewModels;
using Symenex.IQ.Build;

namespace Symenex.EditingMistakes.Host
{
    /// <summary>
    /// The example host: loads the module's filter and pre-processors as the analysis engine
    /// would, runs them on a text document (one paragraph a line), prints the results and carries
    /// out menu commands on them.
    /// Usage: EditingMistakesHost FILE [ignore N | open N | replace N | settings]...
    /// </summary>
    public class EditingMistakesHost
    {
        /// <summary>
        /// Maps the command-line words to the menu labels the filter registers, which Invoke then
        /// searches for.
        /// </summary>
        private static readonly Dictionary<string, string> MenuLabels = new Dictionary<string, string>
        {
            { "ignore", "Ignore" }, { "open", "Use Open Punctuation" }, { "replace", "Replace Manually" }
        };

        private readonly StandardPunctuation _filter = new StandardPunctuation();
        private readonly List<IPreProcessor> _preProcessors;
        private readonly TextWriter _output;

        public EditingMistakesHost(string file, TextWriter output)
        {
            _output = output;
            DocumentIQ = new DocumentIQ(file);
            Document document = new Document(new Application { UserName = Environment.UserName });
            _filter.Document = document;
            // Each name in the filter's PreProcessors is looked up as a type in the filter's own
            // assembly and namespace, then built with its parameterless constructor in the listed
            // order.
            _preProcessors = _filter.PreProcessors
                .Select(name => (IPreProcessor)Activator.CreateInstance(typeof(StandardPunctuation).Assembly.GetType(typeof(StandardPunctuation).Namespace + "." + name)))
                .ToList();
            _preProcessors.ForEach(preProcessor => preProcessor.Document = document);
            DataObjectIQ = new DataObjectIQ(new EditingMistakesSettingsViewModel()._workingTDS);
            // Menu actions that make the document ask for a re-run call Run again, which replaces
            // DataResult and Children.
            DocumentIQ.RunRequested += (sender, e) => Run();
        }

        public DocumentIQ DocumentIQ { get; private set; }
        public DataObjectIQ DataObjectIQ { get; private set; }
        public DataResult DataResult { get; private set; }

        /// <summary>The shown occurrences, in display order: number N is Children[N - 1].</summary>
        public List<GroupWordsIQ> Children { get; private set; }

        /// <summary>Runs the pre-processors, then the filter, over all paragraphs and prints the results.</summary>
        public void Run()
        {
            // Cleared so that descriptions gathered by the previous run don't carry over into this
            // one.
            DataObjectIQ.DescriptionsByType.Clear();
            DataObjectIQ.SetRunData("rd_list_paragraphs_to_process", DocumentIQ.Paragraphs);
            _preProcessors.ForEach(preProcessor => preProcessor.Process(DocumentIQ, DocumentIQ.Paragraphs, DataObjectIQ, null));
            DataResult = _filter.CreateDataResult("Standard punctuation", null);
            _filter.Process(DataResult, DocumentIQ, DataObjectIQ, null);

            // Numbers run on across all groups: with two occurrences under the first group, the
            // first child of the second group is number 3.
            Children = new List<GroupWordsIQ>();
            _output.WriteLine(DataResult.Header);
            foreach (GroupWordsIQ group in DataResult.Results.Keys
                .Where(group => !DataResult.RemoveChildless || group.Children.Count > 0)
                .OrderBy(group => group, DataResult.ResultComparisonGroups))
            {
                _output.WriteLine("  " + group.Text);
                foreach (GroupWordsIQ child in group.Children.Keys.OrderBy(child => child, group.ResultComparisonGroups))
                {
                    Children.Add(child);
                    _output.WriteLine("    {0}. line {1}, word {2}", Children.Count, int.Parse(child.FirstWord.Position.Id) + 1, child.FirstWord.Position.WordIndex + 1);
                }
            }
            _output.WriteLine("Menu: " + string.Join(", ", DataResult.DataDelegates.OrderBy(entry => entry.Key).SelectMany(entry => entry.Value.Keys)));
        }

        /// <summary>Invokes the menu entry on occurrence N if its enable check allows; false if not.</summary>
        public bool Invoke(string label, int number)
        {
            GroupWordsIQ child = Children[number - 1];
            object[] entry = DataResult.DataDelegates.Values.First(menu => menu.ContainsKey(label))[label];
            // The enable check in entry[1] runs first; the action in entry[0] runs only if that
            // check returns true, and the result is false when either returns false.
            return ((Function_Bool_1P_GroupWordsIQ)entry[1])(child) && ((Function_Bool_1P_GroupWordsIQ)entry[0])(child);
        }

        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: EditingMistakesHost FILE [ignore N | open N | replace N | settings]...");
                return 2;
            }
            EditingMistakesHost host = new EditingMistakesHost(args[0], Console.Out);
            host.Run();
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "settings")
                {
                    new RibbonCallbacks().ShowSettingsDialog();
                    // Opened again, so that the next search runs with the settings just saved.
                    host.DocumentIQ.Save();
                    host = new EditingMistakesHost(args[0], Console.Out);
                    host.Run();
                    continue;
                }
                string label = MenuLabels[args[i]];
                // The pre-increment consumes the next argument as the occurrence number, so every
                // command except settings takes two arguments.
                int number = int.Parse(args[++i]);
                Console.WriteLine("> {0} {1}", label, number);
                if (!host.Invoke(label, number))
                {
                    Console.WriteLine("Nothing was changed.");
                }
            }
            // Writes the edited paragraphs and the custom XML parts back to disk.
            host.DocumentIQ.Save();
            return 0;
        }
    }
}
