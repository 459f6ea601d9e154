/*
 * Builds a modal font picker: a list of installed font families, a size box, four style check
 * boxes and a multiline sample text box. Every control's change event goes to
 * BoxFonts_SelectedIndexChanged, which rebuilds the font from the controls with GetFont and shows
 * it on the sample. SetFont does the reverse, copying _SelectedFont into the controls. Assigning
 * SelectedFont runs SetFont and reading it runs GetFont, so a caller assigns it before ShowDialog
 * and reads it after.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lannorix.CF.Forms
{
    public class FontDialog : BlankDialog
    {
        private ComboBox comboBoxFonts;
        private TextBox textBox1;
        private NumericUpDown numericFontSize;

        private CheckBox checkBold;
        private CheckBox checkItalic;
        private CheckBox checkUnderline;
        private CheckBox checkStrikeout; 

        /// <summary>
        /// Default that the constructor copies into the controls through SetFont when the caller
        /// assigns no font.
        /// </summary>
        private Font _SelectedFont = new Font("Tahoma", 10, FontStyle.Regular);

        public FontDialog()
        {
            //Constructor
            SuspendLayout();


            System.Drawing.Text.InstalledFontCollection ifc = new System.Drawing.Text.InstalledFontCollection();

            // Width of each style check box. With a base height of 20 in portrait, each box is 40
            // wide and the boxes sit at x = 5, 50, 95 and 140, 5 pixels apart.
            int miniBoxHeight = Landscape ? (_baseHeight * 3) : (_baseHeight * 2);
            // Puts the style row 5 pixels below the font list, which starts at y = 5 and is one
            // base height tall.
            int FontStyleY = 10 + this._baseHeight;
            int fontBoxWidth = _baseHeight * 3;


            comboBoxFonts = new ComboBox();
            comboBoxFonts.DropDownStyle = ComboBoxStyle.DropDownList;
            for (int i = 0; i < ifc.Families.Length; i++)
            {
                comboBoxFonts.Items.Add(ifc.Families[i].Name);
            }
            comboBoxFonts.Location = new Point(5, 5);
            // The font list and size box share the top row. With a client width of 240 and base
            // height 20, fontBoxWidth is 60, the list spans x = 5 to 170 and the size box x = 175
            // to 235.
            comboBoxFonts.Size = new Size(this.ClientSize.Width - fontBoxWidth - 15, _baseHeight);
            comboBoxFonts.SelectedIndexChanged += new EventHandler(BoxFonts_SelectedIndexChanged);

            Controls.Add(comboBoxFonts);


            //Selection of size

            numericFontSize = new NumericUpDown();
            numericFontSize.Location = new Point(this.ClientSize.Width - fontBoxWidth - 5, 5);
            numericFontSize.Size = new Size(fontBoxWidth, this._baseHeight);
            // A size outside 4 to 48 cannot be shown, because setting Value outside this range
            // makes NumericUpDown throw ArgumentOutOfRangeException. SetFont shows the nearest.
            numericFontSize.Minimum = 4;
            numericFontSize.Maximum = 48;
            numericFontSize.ValueChanged += new EventHandler(BoxFonts_SelectedIndexChanged);
            Controls.Add(numericFontSize);

            //CheckBox bold
            checkBold = new CheckBox();
            checkBold.Location = new Point(5, FontStyleY);
            checkBold.Size = new Size(miniBoxHeight, this._baseHeight);
            checkBold.Font = new Font(this.Font.Name, this.Font.Size, FontStyle.Bold);
            checkBold.Text = "B";
            checkBold.CheckStateChanged += new EventHandler(BoxFonts_SelectedIndexChanged);
            Controls.Add(checkBold); 


            //CheckBox Italic
           checkItalic = new CheckBox();
           checkItalic.Location = new Point(10 + miniBoxHeight, FontStyleY);
           checkItalic.Size = new Size(miniBoxHeight, this._baseHeight);
           checkItalic.Font = new Font(this.Font.Name, this.Font.Size, FontStyle.Italic);
           checkItalic.Text = "I ";
           checkItalic.CheckStateChanged += new EventHandler(BoxFonts_SelectedIndexChanged);
           Controls.Add(checkItalic); 

           //CheckBox Underline
             checkUnderline = new CheckBox();
             checkUnderline.Location = new Point(15 + miniBoxHeight * 2, FontStyleY);
             checkUnderline.Size = new Size(miniBoxHeight, this._baseHeight);
             checkUnderline.Font = new Font(this.Font.Name, this.Font.Size, FontStyle.Underline);
             checkUnderline.Text = "U";
             checkUnderline.CheckStateChanged += new EventHandler(BoxFonts_SelectedIndexChanged);
             Controls.Add(checkUnderline); 

             //CheckBox Strikeout

             checkStrikeout = new CheckBox();
             checkStrikeout.Location = new Point(20 + miniBoxHeight * 3, FontStyleY);
             checkStrikeout.Size = new Size(miniBoxHeight, this._baseHeight);
             checkStrikeout.Font = new Font(this.Font.Name, this.Font.Size, FontStyle.Strikeout);
             checkStrikeout.Text = "S";
             checkStrikeout.CheckStateChanged += new EventHandler(BoxFonts_SelectedIndexChanged);
             Controls.Add(checkStrikeout); 


             // Example text

            textBox1 = new TextBox();
            // Places the sample box 5 pixels below the style row, which ends at 10 plus two base
            // heights.
            textBox1.Location = new Point(5, 15 + this._baseHeight * 2);
            textBox1.Size = new Size(this.ClientSize.Width -10, this.ClientSize.Height - _baseHeight * 3);
            textBox1.Multiline = true;
            textBox1.Text = "ABCDE abcde АБВГД абвгд";
            this.Controls.Add(textBox1);


            SetFont();



            this.Text = "Font Dialog";

            ResumeLayout();
        }

        /// <summary>
        /// Shared handler for the font list, size box and style boxes, so the sample follows every
        /// edit.
        /// </summary>
        void BoxFonts_SelectedIndexChanged(object sender, EventArgs e)
        {
           
            GetFont();

             // Example text
            textBox1.Font = _SelectedFont;

        }

        protected override void Dispose( bool disposing )
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reading returns a font rebuilt from the controls, not the object last assigned. An
        /// assigned 10.5-point font reads back as 10 point.
        /// </summary>
        public Font SelectedFont
        {
            get
            {
                 GetFont();
                 return _SelectedFont;
            }
            set
            {
                // Only the font list's handler is detached while SetFont runs. The size and style
                // controls keep theirs, so their changes still call GetFont during SetFont.
                comboBoxFonts.SelectedIndexChanged -=new EventHandler(BoxFonts_SelectedIndexChanged);
                 
                _SelectedFont = value;
                SetFont();

                // Example text
                textBox1.Font = _SelectedFont;

            
                comboBoxFonts.SelectedIndexChanged += new EventHandler(BoxFonts_SelectedIndexChanged);


            }
        }

        void SetFont()
        {
            // Works from a local copy because each control change below can fire the shared
            // handler, whose GetFont overwrites _SelectedFont with the half-updated control state.
            // Reading the field after the first change would lose the remaining style and size.
            Font font = _SelectedFont;
            comboBoxFonts.Text = font.Name;
            checkBold.Checked = (font.Style & FontStyle.Bold) != 0;
            checkItalic.Checked = (font.Style & FontStyle.Italic) != 0;
            checkUnderline.Checked = (font.Style & FontStyle.Underline) != 0;
            checkStrikeout.Checked = (font.Style & FontStyle.Strikeout) != 0;
            // The fraction is dropped, so a 10.5-point font shows as 10, and a size outside 4 to
            // 48 shows as the nearest of the two.
            numericFontSize.Value = Math.Max(numericFontSize.Minimum, Math.Min(numericFontSize.Maximum, (int)font.Size));
        }

        /// <summary>
        /// Builds a new font from the family name in the list, the size box truncated to a whole
        /// number, and the style flags ORed together. With Bold and Underline checked, the style is
        /// Bold | Underline.
        /// </summary>
        void GetFont()
        {
                FontStyle fontStyle = FontStyle.Regular;
                if (checkBold.Checked) fontStyle |= FontStyle.Bold;
                if (checkItalic.Checked) fontStyle |= FontStyle.Italic;
                if (checkStrikeout.Checked) fontStyle |= FontStyle.Strikeout;
                if (checkUnderline.Checked) fontStyle |= FontStyle.Underline;

                _SelectedFont = new Font(comboBoxFonts.Text,
                    (int)numericFontSize.Value,
                    fontStyle);
        }
    }
}
