/*
 * Builds the settings dialog: four buttons that open the font and color dialogs, a menu-update
 * check box and a code-page combo box. These are laid out in one column in portrait or two columns
 * in landscape. The four buttons share buttons_Click, which reads the MenuActions value from each
 * button's Tag and seeds the chosen dialog from _Settings. It writes the result back only when the
 * dialog returns OK. The caller must assign the public _Settings field before any button is
 * clicked, and after the form closes it reads PerformMenuRegenerate for the check box state.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Drawing;

using Lannorix.CF.Forms;
using Lannorix.CF.IO;

namespace belneLor.Config
{
    /// <summary>
    /// Form for configurating our application belneLor
    /// </summary>
    public class ConfigForm : BlankDialog
    {
        private Button buttonSysFont;
        private Button buttonTextFont;
        private Button buttonBackColor;
        private Button buttonFontColor;
        private CheckBox buttonMenuReGenerat;
        public ComboBox comboCharset;

        /// <summary>
        /// This form does not set this field. buttons_Click dereferences it, so a click while it is
        /// unassigned throws NullReferenceException.
        /// </summary>
        public Settings _Settings;

        /// <summary>
        /// Full client width in portrait, half in landscape. Each control is 10 narrower, leaving a
        /// 5-pixel margin on each side of its column.
        /// </summary>
        int _columnWidth;//column width

        public ConfigForm()
        {
            SuspendLayout();

            // Must be set before the controls are built, since every size property below reads it.
            // A 320-wide landscape client gives 160, so controls are 150 wide.
            _columnWidth = Landscape ? (ClientSize.Width / 2) : (ClientSize.Width);

            // The form's font comes from the shared Settings.Instance, while the dialogs read and
            // write whatever object _Settings holds.
            Font = Settings.Instance.SysFont;

            // Button1: opens the font dialog for the system font
            buttonSysFont = new Button();
            buttonSysFont.Location = _buttonSysFontLocation;
            buttonSysFont.Size = _buttonSysFontSize;
            buttonSysFont.Text = "System Font";
            // The Tag carries the action that buttons_Click switches on, so the four buttons need
            // no separate handlers.
            buttonSysFont.Tag = MenuActions.SysFont;
            buttonSysFont.Click += new EventHandler(buttons_Click);
            Controls.Add(buttonSysFont);

            // Button2: opens the font dialog for the text font
            buttonTextFont = new Button();
            buttonTextFont.Location = _buttonTextFontLocation;
            buttonTextFont.Size = _buttonTextFontSize;
            buttonTextFont.Text = "Text Font";
            buttonTextFont.Tag = MenuActions.TextFont;
            buttonTextFont.Click += new EventHandler(buttons_Click);
            Controls.Add(buttonTextFont);

            // Button3: opens the color dialog for the text color
            buttonFontColor = new Button();
            buttonFontColor.Location = _buttonFontColorLocation;
            buttonFontColor.Size = _buttonFontColorSize;
            buttonFontColor.Text = "Text Color";
            buttonFontColor.Tag = MenuActions.TextColor;
            buttonFontColor.Click += new EventHandler(buttons_Click);
            Controls.Add(buttonFontColor);

            // Button4: opens the color dialog for the background color
            buttonBackColor = new Button();
            buttonBackColor.Location = _buttonBackColorLocation;
            buttonBackColor.Size = _buttonBackColorSize;
            buttonBackColor.Text = "BackGround Color";
            buttonBackColor.Tag = MenuActions.BackColor;
            buttonBackColor.Click += new EventHandler(buttons_Click);
            Controls.Add(buttonBackColor);

            // CheckBox: regenerate Menu on exit
            buttonMenuReGenerat = new CheckBox();
            buttonMenuReGenerat.Location = _buttonMenuReGenerateLocation;
            buttonMenuReGenerat.Size = _buttonMenuReGenerateSize;
            buttonMenuReGenerat.Text = "Menu Update";
            // Starts unchecked each time the form is built, so PerformMenuRegenerate is false
            // unless the user ticks it while this form is open.
            buttonMenuReGenerat.Checked = false;
            Controls.Add(buttonMenuReGenerat);
            
            // Button Chrset
            comboCharset = new ComboBox();
            comboCharset.Location = _comboCharsetLocation;
            comboCharset.Size = _comboCharsetSize;
            Controls.Add(comboCharset);


            Text = "belneLor Settings";
            ResumeLayout();

        }

        #region Buttons

        /// <summary>
        /// In portrait, one control sits on each row, starting at y = 10, 15 + h, 20 + 2h, 25 + 3h,
        /// 30 + 4h and 35 + 5h for base height h. Each row is h tall with a 5-pixel gap, so with h
        /// = 20 that gives 10, 35, 60, 85, 110 and 135.
        /// </summary>
        Point _buttonSysFontLocation 
            { 
            get
            {
                return Landscape ? (new Point(5, 5)) : (new Point(5, 10));
            }
        }

        Size _buttonSysFontSize
        {
            get
            {
                return new Size(_columnWidth-10, _baseHeight);
            }
        }



        Point _buttonTextFontLocation
        { 
            get
            {
                return Landscape ? (new Point(5, 10 + _baseHeight)) : (new Point(5, 10+_baseHeight+5));
            }
        }

        Size _buttonTextFontSize
        {
            get
            {
                return new Size(_columnWidth-10, _baseHeight);
            }
        }




        Point _buttonFontColorLocation
        {
            get
            {
                return Landscape ? (new Point(5, 15 + 2 * _baseHeight)) : (new Point(5, 20+2 * _baseHeight));
            }
        }

        Size _buttonFontColorSize
        {
            get
            {
                return new Size(_columnWidth-10, _baseHeight);
            }
        }



        Point _buttonBackColorLocation
        { 
            get
            {
                return Landscape ? (new Point(5, 20 + 3 * _baseHeight)) : (new Point(5, 25+3 * _baseHeight));
            }
        }

        Size _buttonBackColorSize
        {
            get
            {
                return new Size(_columnWidth-10, _baseHeight);
            }
        }


        /// <summary>
        /// In landscape, the check box starts the right column at x = 5 + _columnWidth, level with
        /// the first button. The left column keeps the four buttons at y = 5, 10 + h, 15 + 2h and
        /// 20 + 3h.
        /// </summary>
        Point _buttonMenuReGenerateLocation
        {
            get
            {
                return Landscape ? (new Point(5 + _columnWidth, 5)) : (new Point(5, 30+4 * _baseHeight));
            }
        } 

        Size _buttonMenuReGenerateSize
        {
            get
            {
                return new Size(_columnWidth-10, _baseHeight);
            }
        }



        Point _comboCharsetLocation
        {
            get
            {
                // Landscape puts the combo box in the right column directly under the check box,
                // which spans y = 5 to 5 + h. In portrait it is the sixth row.
                return !Landscape ? new Point(5,35+ 5 * _baseHeight) : new Point(_columnWidth + 5, 5+_baseHeight);
            }
        }

        Size _comboCharsetSize
        {
            get
            {
                return new Size(_columnWidth - 10, _baseHeight);
            }
        }




        /// <summary>
        /// The casts expect the sender to be one of the four buttons whose Tag holds a MenuActions
        /// value. The check box and combo box are not wired to this handler.
        /// </summary>
        void buttons_Click(object sender, EventArgs e)
        {


            MenuActions action = (MenuActions)((Button)sender).Tag;

            switch (action)
            {
                case MenuActions.SysFont:
                    // The using block disposes the dialog whether or not the user accepts it.
                    using (Lannorix.CF.Forms.FontDialog fontDialog = new Lannorix.CF.Forms.FontDialog())
                    {
                        // Default settings

                        fontDialog.SelectedFont = _Settings.SysFont;



                        // Cancelling leaves the matching setting as it was. The same holds in
                        // every case below.
                        if (fontDialog.ShowDialog() == DialogResult.OK)
                        {
                            // Font
                            _Settings.SysFont = fontDialog.SelectedFont;
                        }
                    }
                    break;
                case MenuActions.TextFont:
                    using (Lannorix.CF.Forms.FontDialog fontDialog = new Lannorix.CF.Forms.FontDialog())
                    {
                        // Default settings

                        fontDialog.SelectedFont = _Settings.TextFont;

                        if (fontDialog.ShowDialog() == DialogResult.OK)
                        {
                            // Font
                            _Settings.TextFont = fontDialog.SelectedFont;
                        }
                    }
                    break;
                case MenuActions.TextColor:
                    using (Lannorix.CF.Forms.ColorDialog colorDialog = new Lannorix.CF.Forms.ColorDialog())
                    {
                        // Default settings

                        colorDialog.SelectedColor = _Settings.TextColor;

                        if (colorDialog.ShowDialog() == DialogResult.OK)
                        {
                            // Color
                            _Settings.TextColor = colorDialog.SelectedColor;
                        }
                    }
                    break;
                case MenuActions.BackColor:
                    using (Lannorix.CF.Forms.ColorDialog colorDialog = new Lannorix.CF.Forms.ColorDialog())
                    {
                        // Default settings

                        colorDialog.SelectedColor = _Settings.BackColor;

                        if (colorDialog.ShowDialog() == DialogResult.OK)
                        {
                            // Color
                            _Settings.BackColor = colorDialog.SelectedColor;
                        }
                    }
                    break;

            }
         
        }

        public bool PerformMenuRegenerate
        {
            get
            {
                return buttonMenuReGenerat.Checked;
            }
        }
        #endregion Buttons
    }
}
