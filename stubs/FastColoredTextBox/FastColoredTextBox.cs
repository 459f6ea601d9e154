// Stand-in for FastColoredTextBox, the third party editor control, which the package registry
// does not serve: a small replacement with the members belneLor uses, built on a RichTextBox.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FastColoredTextBoxNS
{
    /// <summary>
    /// Text area with an optional line number margin at the left. The text is coloured for
    /// Language after every change.
    /// </summary>
    public class FastColoredTextBox : UserControl
    {
        private RichTextBox textArea;
        private Panel lineNumbers;
        private bool showLineNumbers = true;
        private bool coloring;
        private Language language = Language.Custom;
        private SyntaxHighlighter syntaxHighlighter = new SyntaxHighlighter();

        /// <summary>
        /// Raised on every change of the text, typed or set.
        /// </summary>
        public new event EventHandler<TextChangedEventArgs> TextChanged;

        public FastColoredTextBox()
        {
            textArea = new RichTextBox();
            textArea.Dock = DockStyle.Fill;
            textArea.BorderStyle = BorderStyle.None;
            textArea.HideSelection = false;
            textArea.DetectUrls = false;
            textArea.TextChanged += new EventHandler(textArea_TextChanged);
            textArea.VScroll += new EventHandler(textArea_Moved);
            textArea.SelectionChanged += new EventHandler(textArea_Moved);
            textArea.Resize += new EventHandler(textArea_Moved);
            textArea.KeyPress += new KeyPressEventHandler(textArea_KeyPress);

            lineNumbers = new Panel();
            lineNumbers.Dock = DockStyle.Left;
            lineNumbers.Paint += new PaintEventHandler(lineNumbers_Paint);

            // The margin is added last, so it is docked first and the text fills the rest.
            Controls.Add(textArea);
            Controls.Add(lineNumbers);
            UpdateMarginWidth();
        }

        public override string Text
        {
            get { return textArea.Text; }
            set { textArea.Text = value; }
        }

        public bool ReadOnly
        {
            get { return textArea.ReadOnly; }
            set { textArea.ReadOnly = value; }
        }

        public bool WordWrap
        {
            get { return textArea.WordWrap; }
            set { textArea.WordWrap = value; }
        }

        /// <summary>
        /// When set, a new line starts with the indent of the line before it.
        /// </summary>
        public bool AutoIndent { get; set; }

        /// <summary>
        /// A start past the end of the text is kept at its end.
        /// </summary>
        public int SelectionStart
        {
            get { return textArea.SelectionStart; }
            set { textArea.SelectionStart = Math.Min(value, textArea.TextLength); }
        }

        public int SelectionLength
        {
            get { return textArea.SelectionLength; }
            set { textArea.SelectionLength = value; }
        }

        /// <summary>
        /// Setting it replaces the selection, or inserts at the caret when nothing is selected.
        /// </summary>
        public string SelectedText
        {
            get { return textArea.SelectedText; }
            set { textArea.SelectedText = value; }
        }

        public bool ShowLineNumbers
        {
            get { return showLineNumbers; }
            set
            {
                showLineNumbers = value;
                lineNumbers.Visible = value;
            }
        }

        public Language Language
        {
            get { return language; }
            set { language = value; }
        }

        public SyntaxHighlighter SyntaxHighlighter
        {
            get { return syntaxHighlighter; }
            set { syntaxHighlighter = value; }
        }

        public override Color BackColor
        {
            get { return textArea.BackColor; }
            set
            {
                base.BackColor = value;
                textArea.BackColor = value;
            }
        }

        /// <summary>
        /// The colour of the text that the highlighter leaves uncoloured.
        /// </summary>
        public override Color ForeColor
        {
            get { return textArea.ForeColor; }
            set
            {
                base.ForeColor = value;
                textArea.ForeColor = value;
                Recolor();
            }
        }

        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                textArea.Font = value;
                UpdateMarginWidth();
            }
        }

        public override ContextMenu ContextMenu
        {
            get { return textArea.ContextMenu; }
            set { textArea.ContextMenu = value; }
        }

        /// <summary>
        /// Caret and view to the start of the text.
        /// </summary>
        public void GoHome()
        {
            textArea.Select(0, 0);
            textArea.ScrollToCaret();
        }

        /// <summary>
        /// Colours the whole text again and raises TextChanged.
        /// </summary>
        public void OnTextChanged()
        {
            Recolor();
            UpdateMarginWidth();
            lineNumbers.Invalidate();
            if (TextChanged != null)
                TextChanged(this, new TextChangedEventArgs());
        }

        private void Recolor()
        {
            coloring = true;
            int start = textArea.SelectionStart, length = textArea.SelectionLength;
            textArea.SelectAll();
            textArea.SelectionColor = textArea.ForeColor;
            if (language != Language.Custom && syntaxHighlighter != null)
                syntaxHighlighter.HighlightSyntax(language, textArea);
            textArea.Select(start, length);
            coloring = false;
        }

        private void textArea_TextChanged(object sender, EventArgs e)
        {
            if (!coloring)
                OnTextChanged();
        }

        private void textArea_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (AutoIndent && e.KeyChar == '\r' && !textArea.ReadOnly)
            {
                string text = textArea.Text;
                int caret = textArea.SelectionStart;
                int start = caret == 0 ? 0 : text.LastIndexOf('\n', caret - 1) + 1;
                int end = start;
                while (end < caret && (text[end] == ' ' || text[end] == '\t'))
                    end++;
                textArea.SelectedText = "\n" + text.Substring(start, end - start);
                e.Handled = true;
            }
        }

        private void textArea_Moved(object sender, EventArgs e)
        {
            lineNumbers.Invalidate();
        }

        private void UpdateMarginWidth()
        {
            int lines = textArea.Text.Split('\n').Length;
            lineNumbers.Width = TextRenderer.MeasureText(lines.ToString() + "0", Font).Width;
        }

        /// <summary>
        /// Numbers each line of the text, not each wrapped row, beside where it starts.
        /// </summary>
        private void lineNumbers_Paint(object sender, PaintEventArgs e)
        {
            string text = textArea.Text;
            int start = 0;
            for (int number = 1; start <= text.Length; number++)
            {
                int y = textArea.GetPositionFromCharIndex(start).Y;
                if (y > lineNumbers.Height)
                    break;
                TextRenderer.DrawText(e.Graphics, number.ToString(), Font, new Point(0, y), SystemColors.GrayText);
                start = text.IndexOf('\n', start) + 1;
                if (start == 0)
                    break;
            }
        }
    }
}
