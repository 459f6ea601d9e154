/*
 * Exercises the File menu and the program's own file dialogs: listing and opening, Save and Save
 * As, the replace and save-changes prompts, recent files, templates, Exit and About. Each test
 * writes its files into Dir and starts the main form. It then gives Answer one handler for each
 * dialog, in the order the test expects. Config.Appearance.Reload before a new Start checks what
 * survives a restart.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace belneLor.Tests
{
    public class FileTests : UiTest
    {
        /// <summary>
        /// Recent Files items show full paths, oldest first, so the most recently opened file is
        /// Last().
        /// </summary>
        private static string[] RecentFiles(MainForm form)
        {
            return Item(form.Menu, "File", "Recent Files").MenuItems.Cast<MenuItem>().Select(i => i.Text).ToArray();
        }

        [Fact]
        public void OpenListsTheFolderAndOpensAFileByDoubleClick()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "sub"));
            WriteFile(Path.Combine("sub", "inner.htm"), "");
            string a = WriteFile("a.htm", "<a>");
            // The sizes show each unit step: 3 bytes stays in B, 1536 is 1.5 KiB, and 1572864 is
            // 1.5 × 1024 × 1024, shown as 1.5 MiB.
            WriteFile("c.htm", new string('c', 1572864));
            WriteFile("b.htm", new string('b', 1536));
            Config.Appearance.Instance.WorkDir = Dir;
            MainForm form = Start();

            Answer(() => Click(form, "File", "Open"), d =>
            {
                // The ".." entry comes first, then folders, then files, each file followed by its
                // size.
                Assert.Equal(new[] { "..", "sub", "a.htm 3 B", "b.htm 1.5 KiB", "c.htm 1.5 MiB" }, Listing(d));
                Activate(d, "sub");
                Assert.Equal(new[] { "..", "inner.htm 0 B" }, Listing(d));
                // Both ".." from sub and the Up button are expected to return to Dir, whose five
                // entries reappear.
                Activate(d, "..");
                Assert.Equal(5, Listing(d).Length);
                Activate(d, "sub");
                Click(d, "Up");
                Activate(d, "a.htm");
            });

            Assert.Equal("<a>", Editor(form).Text);
            // A file opened from disk is editable, unlike the read-only start text.
            Assert.False(Editor(form).ReadOnly);
            Assert.Equal(a, RecentFiles(form).Last());
        }

        [Fact]
        public void OpenClosesOnlyOnAnExistingFileAndCanselKeepsTheDocument()
        {
            string keep = WriteFile("keep.htm", "keep");
            WriteFile("a.htm", "<a>");
            MainForm form = Start(keep);

            // OK with nothing chosen and a name that does not exist are both expected to keep the
            // dialog open. Only Cansel closes it, and the open document stays.
            Answer(() => Click(form, "File", "Open"),
                d => Click(d, "OK"),
                d => TypeName(d, "missing.htm"),
                d => Click(d, "Cansel"));
            Assert.Equal("keep", Editor(form).Text);

            Answer(() => Click(form, "File", "Open"), d =>
            {
                Select(d, "a.htm");
                Click(d, "OK");
            });
            Assert.Equal("<a>", Editor(form).Text);
        }

        [Fact]
        public void SaveWritesTheNamedFileAndGoesToSaveAsWhenUntitled()
        {
            string page = WriteFile("page.htm", "page");
            MainForm form = Start(page);
            Type(TextArea(form), "x");
            // Answer gets no handlers because saving a named document should show no dialog. The
            // typing went in at caret 0, so the file reads "xpage".
            Answer(() => Click(form, "File", "Save"));
            Assert.Equal("xpage", File.ReadAllText(page));

            Click(form, "File", "New");
            Type(TextArea(form), "new");
            // Save on an untitled document goes to the save dialog, and the new path joins Recent
            // Files.
            Answer(() => Click(form, "File", "Save"), d => TypeName(d, "new.htm"));
            Assert.Equal("new", File.ReadAllText(Path.Combine(Dir, "new.htm")));
            Assert.Equal(Path.Combine(Dir, "new.htm"), RecentFiles(form).Last());

            Directory.CreateDirectory(Path.Combine(Dir, "folder"));
            Type(TextArea(form), "!");
            // Naming an existing folder makes the save fail with a message. The document stays
            // modified, so the following New asks to save, and Cancel keeps the document.
            Answer(() => Click(form, "File", "Save As"), d => TypeName(d, "folder"), m =>
            {
                Assert.StartsWith("Can't save file", MessageText(m));
                Press(m, "OK");
            });
            Answer(() => Click(form, "File", "New"), m => Press(m, "Cancel"));
        }

        [Fact]
        public void TheSaveDialogKeepsAPresetNameAndChecksTheNameAgainAfterCansel()
        {
            using (Lannorix.CF.Forms.SaveFileDialog dialog = new Lannorix.CF.Forms.SaveFileDialog())
            {
                dialog.FullName = Path.Combine(Dir, "preset.htm");
                // A preset FullName lets OK close without a typed name and comes back unchanged.
                Answer(() => Assert.Equal(DialogResult.OK, dialog.ShowDialog()), d => Click(d, "OK"));
                Assert.Equal(Path.Combine(Dir, "preset.htm"), dialog.FullName);

                Answer(() => dialog.ShowDialog(), d => Click(d, "Cansel"));
                // On this showing OK is expected to leave the dialog open, so a second handler
                // closes it with Cansel.
                Answer(() => dialog.ShowDialog(), d => Click(d, "OK"), d => Click(d, "Cansel"));
            }
        }

        [Fact]
        public void SaveAsNeedsANameAndAsksBeforeReplacingAFile()
        {
            string old = WriteFile("old.htm", "v1");
            MainForm form = Start(old);
            Click(form, "File", "New");
            Type(TextArea(form), "v2");

            // In turn: OK without a name is refused, and choosing old.htm asks to replace it. No
            // returns to the dialog, and OK asks again with the full path in the text. Yes then
            // writes v2.
            Answer(() => Click(form, "File", "Save As"),
                d => Click(d, "OK"),
                d =>
                {
                    Select(d, "old.htm");
                    Click(d, "OK");
                },
                m => Press(m, "No"),
                d => Click(d, "OK"),
                m =>
                {
                    Assert.Contains(old, MessageText(m));
                    Press(m, "Yes");
                });
            Assert.Equal("v2", File.ReadAllText(old));
        }

        [Fact]
        public void RecentFilesKeepTheLastTenAndComeBackAfterARestart()
        {
            // Eleven files are opened, one per start. Only the last ten remain, so f0 drops out
            // and the rest keep their opening order.
            string[] files = Enumerable.Range(0, 11).Select(i => WriteFile("f" + i + ".htm", "text " + i)).ToArray();
            foreach (string file in files)
                Start(file).Close();

            Config.Appearance.Reload();
            MainForm form = Start();
            Assert.Equal(files.Skip(1), RecentFiles(form));
            Assert.Equal(Dir, Config.Appearance.Instance.WorkDir);

            // Recent Files items are named by full path, so clicking files[3] reopens f3.
            Click(form, "File", "Recent Files", files[3]);
            Assert.Equal("text 3", Editor(form).Text);
        }

        [Fact]
        public void TheSaveChangesPromptSavesDropsOrKeeps()
        {
            string page = WriteFile("page.htm", "page");
            MainForm form = Start(page);
            Type(TextArea(form), "x");

            // Cancel at the save-changes prompt stops New and keeps the edited text.
            Answer(() => Click(form, "File", "New"), m => Press(m, "Cancel"));
            Assert.Equal("xpage", Editor(form).Text);

            // Yes saves first, and the close then leaves the read-only start text.
            Answer(() => Click(form, "File", "Close"), m => Press(m, "Yes"));
            Assert.Equal("xpage", File.ReadAllText(page));
            Assert.StartsWith("Very simple HTML editor.", Editor(form).Text);
            Assert.True(Editor(form).ReadOnly);

            Click(form, "File", "New");
            Type(TextArea(form), "y");
            Answer(() => Click(form, "File", "New"), m => Press(m, "No"));
            Assert.Equal("", Editor(form).Text);
            Assert.False(Editor(form).ReadOnly);

            Type(TextArea(form), "z");
            // For an untitled document Yes opens the save dialog. Cansel there keeps the document
            // and its text.
            Answer(() => Click(form, "File", "Close"), m => Press(m, "Yes"), d => Click(d, "Cansel"));
            Assert.Equal("z", Editor(form).Text);
        }

        [Fact]
        public void ExitWritesAppearance()
        {
            string page = WriteFile("page.htm", "page");
            MainForm form = Start(page);

            Click(form, "File", "Exit");

            Assert.Contains(page, File.ReadAllText(Variables.AppearanceFile));
        }

        [Fact]
        public void FromTemplateMakesAnUntitledDocument()
        {
            string template = WriteFile("template.htm", "tpl");
            Config.Appearance.Instance.WorkDir = Dir;
            MainForm form = Start();

            // The template opens as an untitled copy: Save asks for a name, and the template file
            // keeps "tpl".
            Answer(() => Click(form, "File", "From Template"), d => Activate(d, "template.htm"));
            Type(TextArea(form), "z");
            Answer(() => Click(form, "File", "Save"), d => TypeName(d, "out.htm"));

            Assert.Equal("ztpl", File.ReadAllText(Path.Combine(Dir, "out.htm")));
            Assert.Equal("tpl", File.ReadAllText(template));
        }

        [Fact]
        public void AboutShowsTheAboutMessage()
        {
            MainForm form = Start();
            Answer(() => Click(form, "File", "About"), m =>
            {
                Assert.StartsWith("Very simple HTML editor.", MessageText(m));
                Press(m, "OK");
            });
        }
    }
}
