/*
 * Drives the Tools Settings window and the program's own font and colour dialogs, then checks what
 * reaches the editor, the form and the saved settings. FontDialog here is the Lannorix.CF.Forms
 * one. Config.Settings.Reload followed by a new Start checks what was written and read back. A
 * Cansel at any level must leave things as they were.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FontDialog = Lannorix.CF.Forms.FontDialog;
using Xunit;

namespace belneLor.Tests
{
    public class SettingsTests : UiTest
    {
        /// <summary>
        /// Sorting by Top gives the number fields in screen order. The colour tests read 0, 1 and 2
        /// as red, green and blue.
        /// </summary>
        private static NumericUpDown[] Numbers(Form dialog)
        {
            return All(dialog).OfType<NumericUpDown>().OrderBy(n => n.Top).ToArray();
        }

        /// <summary>
        /// Reads one character's colour by selecting it, so this moves the text area's selection.
        /// </summary>
        private static Color TextColorAt(MainForm form, int index)
        {
            TextArea(form).Select(index, 1);
            return TextArea(form).SelectionColor;
        }

        [Fact]
        public void SettingsShowsItsButtonsAndTheCharsets()
        {
            MainForm form = Start();
            string[] charsets = Item(form.Menu, "Tools", "Char set").MenuItems.Cast<MenuItem>().Select(i => i.Text).ToArray();

            Answer(() => Click(form, "Tools", "Settings"), c =>
            {
                Assert.Equal(new[] { "System Font", "Text Font", "Text Color", "BackGround Color" }, All(c).OfType<Button>().OrderBy(b => b.Top).Select(b => b.Text));
                Assert.Equal("Menu Update", All(c).OfType<CheckBox>().Single().Text);
                ComboBox combo = All(c).OfType<ComboBox>().Single();
                // The charset list must match the Tools Char set menu item for item, with
                // "Default" preselected.
                Assert.Equal(charsets, combo.Items.Cast<object>().Select(i => i.ToString()));
                Assert.Equal("Default", combo.SelectedItem.ToString());
                Click(c, "Cansel");
            });
        }

        [Fact]
        public void TheFontDialogKeepsItsChoiceOnOkAndDropsItOnCansel()
        {
            MainForm form = Start();

            // The handlers take the windows in turn: Settings, the Text Font dialog, Settings, the
            // System Font dialog, Settings.
            Answer(() => Click(form, "Tools", "Settings"),
                c => Press(c, "Text Font"),
                f =>
                {
                    Assert.Contains("DejaVu Sans", All(f).OfType<ComboBox>().Single().Items.Cast<string>());
                    // Texts are compared as shown, including the trailing space in "I ".
                    Assert.Equal(new[] { "B", "I ", "U", "S" }, All(f).OfType<CheckBox>().Select(b => b.Text));
                    Numbers(f)[0].Value = 20;
                    Assert.Equal(20, All(f).OfType<TextBox>().Single(t => t.Multiline).Font.Size);
                    Click(f, "OK");
                },
                c => Press(c, "System Font"),
                f =>
                {
                    Numbers(f)[0].Value = 30;
                    Click(f, "Cansel");
                },
                c => Click(c, "OK"));

            // OK keeps the text font at 20. The cancelled 30 never reaches the form, which stays
            // at 9.
            Assert.Equal(20, Editor(form).Font.Size);
            Assert.Equal(9, form.Font.Size);
            Config.Settings.Reload();
            Assert.Equal(20, Editor(Start()).Font.Size);
        }

        [Fact]
        public void TheColorDialogKeepsItsChoiceOnOkAndDropsItOnCansel()
        {
            MainForm form = Start();

            Answer(() => Click(form, "Tools", "Settings"),
                c => Press(c, "Text Color"),
                d =>
                {
                    Numbers(d)[0].Value = 200;
                    // Number fields and track bars are linked both ways: red at 200 moves the top
                    // bar, and the bottom bar at 50 sets blue.
                    Assert.Equal(200, All(d).OfType<TrackBar>().OrderBy(t => t.Top).First().Value);
                    All(d).OfType<TrackBar>().OrderBy(t => t.Top).Last().Value = 50;
                    Assert.Equal(50, Numbers(d)[2].Value);
                    // The label with empty text shows the mixed colour: red 200, green 0, blue 50.
                    Assert.Equal(Color.FromArgb(200, 0, 50), All(d).OfType<Label>().Single(l => l.Text == "").BackColor);
                    Click(d, "OK");
                },
                c => Press(c, "BackGround Color"),
                d =>
                {
                    // The background dialog opens on white. The green change to 0 is cancelled,
                    // and the later OK keeps white.
                    Assert.Equal(new decimal[] { 255, 255, 255 }, Numbers(d).Select(n => n.Value));
                    Numbers(d)[1].Value = 0;
                    Click(d, "Cansel");
                },
                c => Press(c, "BackGround Color"),
                d => Click(d, "OK"),
                c => Click(c, "OK"));

            Assert.Equal(Color.FromArgb(200, 0, 50), TextColorAt(form, 0));
            Assert.Equal(Color.FromArgb(255, 255, 255), Editor(form).BackColor);
            Config.Settings.Reload();
            Assert.Equal(Color.FromArgb(200, 0, 50), TextColorAt(Start(), 0));
        }

        [Fact]
        public void OkSavesTheDefaultCharsetAndMenuUpdateRebuildsTheMenus()
        {
            MainForm form = Start();
            string extra = Path.Combine(Variables.Apppath, "groupy.xml");
            File.WriteAllText(extra, "<group type=\"tag\" name=\"extra\"><tag>em</tag></group>");
            try
            {
                Answer(() => Click(form, "Tools", "Settings"), c =>
                {
                    ComboBox combo = All(c).OfType<ComboBox>().Single();
                    combo.SelectedItem = combo.Items.Cast<object>().First(i => i.ToString() == "cp866");
                    // Checking Menu Update makes OK rebuild the menus, so groupy.xml, written
                    // after the start, appears under Insert.
                    All(c).OfType<CheckBox>().Single().Checked = true;
                    Click(c, "OK");
                });
                Assert.Equal("em", Item(form.Menu, "Insert", "tag extra").MenuItems[0].Text);
            }
            finally
            {
                File.Delete(extra);
            }

            Config.Settings.Reload();
            Config.Appearance.Reload();
            form = Start();
            Assert.Equal(new[] { "cp866" }, Item(form.Menu, "Tools", "Char set").MenuItems.Cast<MenuItem>().Where(i => i.Checked).Select(i => i.Text));
            Assert.Equal(866, Config.Appearance.Instance.CurrentEncoding.CodePage);
        }

        [Fact]
        public void CanselInSettingsLeavesTheSettingsAsTheyWere()
        {
            MainForm form = Start();

            Answer(() => Click(form, "Tools", "Settings"),
                c => Press(c, "Text Color"),
                d =>
                {
                    Numbers(d)[0].Value = 200;
                    Click(d, "OK");
                },
                c => Click(c, "Cansel"));

            // The OK in the colour dialog does not count once Settings is cancelled: the text
            // stays black and no config file is written.
            Assert.Equal(Color.FromArgb(0, 0, 0), TextColorAt(form, 0));
            Assert.Equal(Color.FromArgb(0, 0, 0), Config.Settings.Instance.TextColor);
            Assert.False(File.Exists(Variables.ConfigFile));
        }

        [Fact]
        public void TheFontDialogReadsTheStyleBackFromItsControls()
        {
            using (FontDialog dialog = new FontDialog())
            {
                dialog.SelectedFont = new Font("DejaVu Sans", 12, FontStyle.Bold | FontStyle.Underline);
                Assert.Equal(FontStyle.Bold | FontStyle.Underline, dialog.SelectedFont.Style);
                Assert.Equal("DejaVu Sans", dialog.SelectedFont.Name);
                dialog.SelectedFont = new Font("DejaVu Sans", 60);
                // A size of 60 is expected to come back as 48.
                Assert.Equal(48, dialog.SelectedFont.Size);
            }
        }
    }
}
