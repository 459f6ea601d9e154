/*
 * Checks the main form right after start: the read-only start text filling the client area, a path
 * given on the command line, the View switches for word wrap and line numbers, and the colour
 * schemes.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace belneLor.Tests
{
    public class StartTests : UiTest
    {
        [Fact]
        public void StartShowsTheAboutTextReadOnlyFillingTheWindow()
        {
            MainForm form = Start();
            string about = Editor(form).Text;

            Assert.StartsWith("Very simple HTML editor.", about);
            Assert.Equal(form.ClientSize, Editor(form).Size);
            Type(TextArea(form), "x");
            Assert.Equal(about, Editor(form).Text);
        }

        [Fact]
        public void AFileGivenOnTheCommandLineOpens()
        {
            string spaced = WriteFile("my page.htm", "<p>one</p>");

            // A path with %20 for its space, or split at the space into two arguments, must still
            // open "my page.htm".
            Assert.Equal("<p>one</p>", Editor(Start(spaced.Replace(" ", "%20"))).Text);
            Assert.Equal("<p>one</p>", Editor(Start(spaced.Split(' '))).Text);
        }

        [Fact]
        public void WordWrapAndLineNumbersSwitchTheirCheckAndTheEditor()
        {
            MainForm form = Start();
            MenuItem wrap = Item(form.Menu, "View", "Word Wrap");
            MenuItem numbers = Item(form.Menu, "View", "Line Numbers");
            // A left offset above 0 means the line numbers are shown; with them off the text area
            // sits at 0.
            Assert.True(TextArea(form).Left > 0);

            wrap.PerformClick();
            numbers.PerformClick();
            Assert.False(wrap.Checked);
            Assert.False(TextArea(form).WordWrap);
            Assert.False(numbers.Checked);
            Assert.Equal(0, TextArea(form).Left);

            wrap.PerformClick();
            numbers.PerformClick();
            Assert.True(TextArea(form).WordWrap);
            Assert.True(TextArea(form).Left > 0);
        }

        /// <summary>
        /// Each case gives a keyword character's index and a plain one's. In "int x;" index 0
        /// starts int and index 4 is x; in "select 1" they are 0 and 7.
        /// </summary>
        [Theory]
        [InlineData("C#", "int x;", 0, 4)]
        [InlineData("Html", "<b>x</b>", 0, 3)]
        [InlineData("PHP", "echo 1;", 0, 5)]
        [InlineData("SQL", "select 1", 0, 7)]
        public void EachColorShemeColoursItsLanguageAndIsCheckedAlone(string sheme, string sample, int keyword, int plain)
        {
            MainForm form = Start();
            Click(form, "File", "New");
            Type(TextArea(form), sample);

            Click(form, "View", "Color Sheme", sheme);

            RichTextBox text = TextArea(form);
            text.Select(plain, 1);
            Color plainColor = text.SelectionColor;
            text.Select(keyword, 1);
            Assert.NotEqual(plainColor, text.SelectionColor);
            foreach (MenuItem item in Item(form.Menu, "View", "Color Sheme").MenuItems)
                Assert.Equal(item.Text == sheme, item.Checked);
        }
    }
}
