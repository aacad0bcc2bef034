/*
 * Each test writes a small document, switches the search on over fresh settings, opens the
 * document in a host, and invokes a menu command by caption on a 1-based child number. It then
 * checks the paragraph text, the children left and, after saving, the lines on disk. The two
 * replace tests can't click the modal dialog themselves. OnReplaceDialog starts a Windows Forms
 * timer before the command is invoked; the timer ticks while the dialog's message loop runs, and
 * it performs the steps on the dialog once the dialog is visible.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Symenex.IQ.Build;
using Xunit;

namespace Symenex.EditingMistakes.Tests
{
    public class EditTests
    {
        [Fact]
        public void UseOpenPunctuationDropsThePeriodsAndKeepsOneAtTheEndOfAParagraph()
        {
            using (TestDocument document = new TestDocument("the U.S.A. army", "in the U.S.A."))
            {
                TestDocument.ResetSettings(search: true);
                var host = document.Open();
                // The check is false for a group built here by hand, with a null third argument,
                // rather than one of the occurrences the analysis lists.
                Assert.False(new StandardPunctuation().UseOpenPunctuation(new GroupWordsIQ("U.S.A.", "U.S.A.", null)));

                // Child 1 is the occurrence in paragraph "0", so only the occurrence in paragraph
                // "1" is left afterwards.
                Assert.True(host.Invoke("Use Open Punctuation", 1));
                Assert.Equal("the USA army", host.DocumentIQ.Paragraphs[0].Text);
                Assert.Equal("1", host.Children.Single().FirstWord.Position.Id);
                // The remaining occurrence is child 1 now, so the same number reaches it.
                Assert.True(host.Invoke("Use Open Punctuation", 1));
                Assert.Empty(host.Children);
                host.DocumentIQ.Save();
                // At the end of a paragraph one period stays, so "U.S.A." becomes "USA." and the
                // sentence keeps its end.
                Assert.Equal(new[] { "the USA army", "in the USA." }, File.ReadAllLines(document.FilePath));
            }
        }

        /// <summary>Carries out the steps on the replace dialog once it shows, from a timer started before it opens.</summary>
        private static void OnReplaceDialog(Action<Form, TextBox, Label, Button> steps)
        {
            // Polls every 50 ms, because the dialog only shows after Invoke has started.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Dialogs that exist but are not yet visible are skipped until a later tick.
                var form = Application.OpenForms.OfType<FrmReplaceManually>().FirstOrDefault(dialog => dialog.Visible);
                if (form != null)
                {
                    // Stops first, so the steps run once, even if more ticks arrive while they
                    // click buttons.
                    timer.Stop();
                    // Controls are looked up by name among the form's direct controls; the casts
                    // throw if a name or type differs.
                    steps(form, (TextBox)form.Controls["tbReplaceText"], (Label)form.Controls["lblErrorText"], (Button)form.Controls["btnReplace"]);
                }
            };
            timer.Start();
        }

        [Fact]
        public void ReplaceManuallyTakesValidTextAndKeepsTheDialogOpenOnInvalidText()
        {
            using (TestDocument document = new TestDocument("the U.S.A. army"))
            {
                TestDocument.ResetSettings(search: true);
                var host = document.Open();
                string[] seen = null;
                OnReplaceDialog((form, text, error, replace) =>
                {
                    // The error label must start hidden.
                    bool hiddenAtFirst = !error.Visible;
                    text.Text = "U.S";
                    replace.PerformClick();
                    // "U.S" is rejected: the red error shows, the text box is cleared and the
                    // dialog stays open, giving "True|True||True".
                    string afterPeriod = error.Visible + "|" + (error.ForeColor == Color.Red) + "|" + text.Text + "|" + form.Visible;
                    // The label is hidden by hand so the next check proves that empty text shows
                    // the error again and that it is not left over.
                    error.Visible = false;
                    replace.PerformClick();
                    string afterEmpty = error.Visible + "|" + form.Visible;
                    text.Text = "US";
                    replace.PerformClick();
                    seen = new[] { hiddenAtFirst.ToString(), afterPeriod, afterEmpty };
                });
                // Only the third click, with "US", closes the dialog and applies the text, so
                // Invoke returns true and the child is gone.
                Assert.True(host.Invoke("Replace Manually", 1));
                Assert.Equal(new[] { "True", "True|True||True", "True|True" }, seen);
                Assert.Equal("the US army", host.DocumentIQ.Paragraphs.Single().Text);
                Assert.Empty(host.Children);
            }
        }

        [Fact]
        public void CancellingReplaceManuallyChangesNothing()
        {
            using (TestDocument document = new TestDocument("the U.S.A. army"))
            {
                TestDocument.ResetSettings(search: true);
                var host = document.Open();
                OnReplaceDialog((form, text, error, replace) =>
                {
                    // The text is valid, but the cancel button still leaves the paragraph
                    // unchanged, Invoke returns false and the occurrence stays listed.
                    text.Text = "US";
                    ((Button)form.Controls["btnCancel"]).PerformClick();
                });
                Assert.False(host.Invoke("Replace Manually", 1));
                Assert.Equal("the U.S.A. army", host.DocumentIQ.Paragraphs.Single().Text);
                Assert.Single(host.Children);
            }
        }
    }
}
