/*
 * Checks the Insert menu, whose tag and attribute groups wrap the editor selection or go in at the
 * caret. It also covers the Tools switches that leave out half of a tag and the Char set menu that
 * sets the encoding for reading and writing files. The last test covers how these menus are built
 * from charset.xml and the group files in Variables.Apppath.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace belneLor.Tests
{
    public class InsertTests : UiTest
    {
        private static void Insert(MainForm form, string group, string item)
        {
            Click(form, "Insert", group, item);
        }

        private static void SelectText(MainForm form, int start, int length)
        {
            Editor(form).SelectionStart = start;
            Editor(form).SelectionLength = length;
        }

        private static string[] CheckedCharsets(MainForm form)
        {
            // The tests expect exactly one Char set item to be checked at a time.
            return Item(form.Menu, "Tools", "Char set").MenuItems.Cast<MenuItem>().Where(i => i.Checked).Select(i => i.Text).ToArray();
        }

        [Fact]
        public void InsertWrapsTheSelectionAndPutsAttributesAtTheCaret()
        {
            MainForm form = Start();
            string about = Editor(form).Text;
            // On the read-only start text an insert is expected to change nothing.
            Insert(form, "tag html", "b");
            Assert.Equal(about, Editor(form).Text);

            Click(form, "File", "New");
            Type(TextArea(form), "x");
            SelectText(form, 0, 1);
            Insert(form, "tag html", "b");
            Assert.Equal("<b>x</b>", Editor(form).Text);

            // Index 3 is the x inside <b>x</b>, so the BBCode pair lands inside the HTML pair.
            SelectText(form, 3, 1);
            Insert(form, "bbcode forum", "b");
            Assert.Equal("<b>[b]x[/b]</b>", Editor(form).Text);

            SelectText(form, 2, 0);
            Insert(form, "attributes common", " id=\"\"");
            Assert.Equal("<b id=\"\">[b]x[/b]</b>", Editor(form).Text);
            // The attribute went in at 2, and the caret was left at 2 + 6 = 8, right after it. The
            // empty p pair therefore lands inside the b tag.
            Insert(form, "tag html", "p");
            Assert.Equal("<b id=\"\"<p></p>>[b]x[/b]</b>", Editor(form).Text);
        }

        [Fact]
        public void TheTagSwitchesLeaveOutTheOpeningOrTheClosingHalf()
        {
            MainForm form = Start();
            Click(form, "File", "New");

            Click(form, "Tools", "<*>");
            Insert(form, "tag html", "b");
            Click(form, "Tools", "<*>");
            Click(form, "Tools", "</*>");
            Insert(form, "tag html", "i");

            Assert.Equal("</b><i>", Editor(form).Text);
            Assert.False(Item(form.Menu, "Tools", "</*>").Checked);
        }

        [Fact]
        public void ACharsetReadsAndWritesItsCodePage()
        {
            Encoding cyrillic = Encoding.GetEncoding(1251);
            byte[] bytes = cyrillic.GetBytes("Привет, мир");
            string page = Path.Combine(Dir, "page.htm");
            File.WriteAllBytes(page, bytes);
            Config.Appearance.Instance.WorkDir = Dir;
            MainForm form = Start();

            Click(form, "Tools", "Char set", "windows-1251");
            Assert.Equal(new[] { "windows-1251" }, CheckedCharsets(form));
            Answer(() => Click(form, "File", "Open"), d => Activate(d, "page.htm"));
            Assert.Equal("Привет, мир", Editor(form).Text);
            // Saving writes the same bytes back, so the charset was used for writing as well as
            // reading.
            Answer(() => Click(form, "File", "Save"));
            Assert.Equal(bytes, File.ReadAllBytes(page));

            Click(form, "Tools", "Char set", "Default");
            Assert.Equal(new[] { "Default" }, CheckedCharsets(form));
            Assert.Equal(Encoding.Default.CodePage, Config.Appearance.Instance.CurrentEncoding.CodePage);
        }

        [Fact]
        public void SettingsLoadLeavesOutWhatItCannotUseAndFollowsTheFileNames()
        {
            // charset.xml is the shared copy, so the finally block puts its text back and deletes
            // the added group files.
            string charsets = Path.Combine(Variables.Apppath, "charset.xml");
            string shipped = File.ReadAllText(charsets);
            string unknown = Path.Combine(Variables.Apppath, "groupd.xml");
            string last = Path.Combine(Variables.Apppath, "groupz.xml");
            File.WriteAllText(charsets, "<charset><encoding><int>999999</int><name>none</name></encoding><encoding><int>1251</int><name>cyr</name></encoding></charset>");
            File.WriteAllText(unknown, "<group type=\"macro\" name=\"m\"><tag>x</tag></group>");
            File.WriteAllText(last, "<group type=\"tag\" name=\"last\"><tag>em</tag></group>");
            try
            {
                MainForm form = Start();
                // The "none" entry is left out, while "cyr" stays after "Default".
                Assert.Equal(new[] { "Default", "cyr" }, Item(form.Menu, "Tools", "Char set").MenuItems.Cast<MenuItem>().Select(i => i.Text));
                // The macro group is left out, and "tag last" comes after the shipped groups, in
                // line with its file name groupz.xml.
                Assert.Equal(new[] { "tag html", "bbcode forum", "attributes common", "tag last" }, Item(form.Menu, "Insert").MenuItems.Cast<MenuItem>().Select(i => i.Text));
            }
            finally
            {
                File.WriteAllText(charsets, shipped);
                File.Delete(unknown);
                File.Delete(last);
            }
        }
    }
}
