/*
 * Drives the Edit menu, the editor's context menu and the Tools Info and RegEx windows, then
 * checks the text, selection and clipboard that result. The last test uses ClipBoardRing on its
 * own. StartNew gives each test an untitled document holding only the typed text. The handlers
 * passed to Answer take the windows in the order the test expects them.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace belneLor.Tests
{
    public class EditTests : UiTest
    {
        private static ListView[] Lists(Form regex)
        {
            return All(regex).OfType<ListView>().ToArray();
        }

        /// <summary>
        /// Joins each row's cells with single spaces, so a match row reads as text, index, length
        /// and group count, e.g. "b22 3 3 3".
        /// </summary>
        private static string[] Rows(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        }

        private static TextBox Pattern(Form regex)
        {
            return All(regex).OfType<TextBox>().Single();
        }

        private MainForm StartNew(string text)
        {
            MainForm form = Start();
            Click(form, "File", "New");
            Type(TextArea(form), text);
            return form;
        }

        [Fact]
        public void UndoBringsBackTheTextBeforeTheLastChange()
        {
            // Each typed character counts as its own change, so one Undo after "ab" removes only
            // the b.
            MainForm form = StartNew("ab");
            Click(form, "Edit", "Undo");
            Assert.Equal("a", Editor(form).Text);
        }

        [Fact]
        public void UndoStaysWithinTheOpenedFile()
        {
            WriteFile("b.htm", "b");
            MainForm form = Start(WriteFile("a.htm", "a"));
            Type(TextArea(form), "x");
            Click(form, "Edit", "Undo");
            Assert.Equal("a", Editor(form).Text);

            // Opening another file while a.htm is modified brings the save prompt, answered No.
            // Once b.htm is open, Undo must not reach back into a's text.
            Answer(() => Click(form, "File", "Open"), m => Press(m, "No"), d => Activate(d, "b.htm"));
            Click(form, "Edit", "Undo");
            Assert.Equal("b", Editor(form).Text);

            Type(TextArea(form), "y");
            Answer(() => Click(form, "File", "Close"), m => Press(m, "No"));
            Click(form, "Edit", "Undo");
            Assert.NotEqual("yb", Editor(form).Text);
        }

        [Fact]
        public void CopyCutAndPasteUseTheClipboardAndThePasteHistory()
        {
            // The Cyrillic word checks that selection offsets count characters: index 4 with
            // length 3 is exactly "два".
            MainForm form = StartNew("one два");
            Editor(form).SelectionStart = 0;
            Editor(form).SelectionLength = 3;
            Click(form, "Edit", "Copy");
            Assert.Equal("one", Clipboard.GetText());

            Editor(form).SelectionStart = 4;
            Editor(form).SelectionLength = 3;
            Editor(form).ContextMenu.MenuItems.Cast<MenuItem>().Single(i => i.Text == "Cut").PerformClick();
            Assert.Equal("one ", Editor(form).Text);
            Assert.Equal(new[] { "два", "one" }, Item(form.Menu, "Edit", "Paste history").MenuItems.Cast<MenuItem>().Select(i => i.Text).Take(2));

            // Paste puts the clipboard's "два" at the caret, which the cut left at 4. The history
            // item then adds "one" after it, giving "one дваone".
            Click(form, "Edit", "Paste");
            Click(form, "Edit", "Paste history", "one");
            Assert.Equal("one дваone", Editor(form).Text);

            // After Close the editor holds the read-only start text. Cut leaves that text
            // unchanged but still copies its first four characters.
            Answer(() => Click(form, "File", "Close"), m => Press(m, "No"));
            Editor(form).SelectionStart = 0;
            Editor(form).SelectionLength = 4;
            string about = Editor(form).Text;
            Editor(form).ContextMenu.MenuItems.Cast<MenuItem>().Single(i => i.Text == "Cut").PerformClick();
            Assert.Equal(about, Editor(form).Text);
            Assert.Equal("Very", Clipboard.GetText());
        }

        [Fact]
        public void InfoShowsCharactersCaretAndSelection()
        {
            MainForm form = StartNew("hello");
            Editor(form).SelectionStart = 1;
            Editor(form).SelectionLength = 2;
            Answer(() => Click(form, "Tools", "Info"), m =>
            {
                Assert.Equal("Chars 5\nCaret 1\nSelect 2", MessageText(m));
                Press(m, "OK");
            });
        }

        [Fact]
        public void RegExListsMatchesAndGroupsAndGoToSelectsOne()
        {
            MainForm form = StartNew("a1 b22 c333");

            // For ([a-z])(\d+) each row gives text, index, length and groups. The group count is 3
            // because the whole match counts as a group.
            Answer(() => Click(form, "Tools", "RegEx"), r =>
            {
                Pattern(r).Text = @"([a-z])(\d+)";
                Click(r, "Execute");
                Assert.Equal(new[] { "a1 0 2 3", "b22 3 3 3", "c333 7 4 3" }, Rows(Lists(r)[0]));
                All(r).OfType<TabControl>().Single().SelectedIndex = 1;
                Lists(r)[0].Items[1].Selected = true;
                // Choosing match 1 fills the group list: the whole match, then "b" at 3 with
                // length 1, then "22" at 4 with length 2.
                Assert.Equal(new[] { "b22 3 3", "b 3 1", "22 4 2" }, Rows(Lists(r)[1]));
                All(r).OfType<TabControl>().Single().SelectedIndex = 2;
                Lists(r)[1].Items[2].Selected = true;
                // Go To on group 2 is expected to select index 4, length 2 in the editor once the
                // window closes.
                Lists(r)[1].ContextMenu.MenuItems[0].PerformClick();
            });
            Assert.Equal(4, Editor(form).SelectionStart);
            Assert.Equal("22", Editor(form).SelectedText);

            Answer(() => Click(form, "Tools", "RegEx"), r =>
            {
                Click(r, "Execute");
                All(r).OfType<TabControl>().Single().SelectedIndex = 1;
                Lists(r)[0].Items[2].Selected = true;
                Lists(r)[0].ContextMenu.MenuItems[0].PerformClick();
            });
            Assert.Equal("c333", Editor(form).SelectedText);
        }

        [Fact]
        public void RegExShowsABadPatternsErrorAndKeepsTheLastGoodPattern()
        {
            MainForm form = StartNew("abc");
            Answer(() => Click(form, "Tools", "RegEx"), r =>
            {
                Pattern(r).Text = "b";
                Click(r, "Execute");
                Pattern(r).Text = "(";
            }, r => Click(r, "Execute"), m =>
            {
                Assert.Equal("RegExp Error", m.Text);
                Press(m, "OK");
            }, r =>
            {
                Assert.Empty(Lists(r)[0].Items);
                r.Close();
            });
            Assert.Equal(3, Editor(form).SelectionStart);
            Answer(() => form.Close(), m => Press(m, "No"));

            // Reloading appearance and starting again checks that "b", the last pattern that
            // compiled, was saved and comes back, not "(".
            Config.Appearance.Reload();
            form = Start();
            Answer(() => Click(form, "Tools", "RegEx"), r =>
            {
                Assert.Equal("b", Pattern(r).Text);
                Click(r, "Edit", "Select All");
                Click(r, "Edit", "Copy");
                Assert.Equal("b", Clipboard.GetText());
                Clipboard.SetText("я+");
                Click(r, "Edit", "Paste");
                Assert.Equal("я+", Pattern(r).Text);
                r.Close();
            });
        }

        [Fact]
        public void TheClipBoardRingKeepsOneOfEachAndDropsTheOldest()
        {
            // With capacity 3, adding "a" again while it is present leaves the order b, a
            // unchanged, and empty slots read as "". Adding c and d then pushes out a, the oldest
            // entry.
            ClipBoardRing ring = new ClipBoardRing(3);
            ring.Add("a");
            ring.Add("b");
            ring.Add("a");
            Assert.Equal(new[] { "b", "a", "" }, new[] { ring[0], ring[1], ring[2] });
            ring.Add("c");
            ring.Add("d");
            Assert.Equal(new[] { "d", "c", "b" }, new[] { ring[0], ring[1], ring[2] });
        }
    }
}
