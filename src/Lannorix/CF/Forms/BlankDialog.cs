/*
 * Provides a base dialog whose Cansel and OK menu items set DialogResult and close. Also provides
 * a color picker built on it, with red, green and blue sliders bound to number boxes limited to 0
 * to 255. The number boxes repaint a preview label, and SelectedColor reads that label's color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Lannorix.CF.Drawing;

namespace Lannorix.CF.Forms
{
    /// <summary>
    /// Base for small dialogs. It scales at 192 dpi, records orientation and text box height for
    /// subclass layout, and adds a Cansel and an OK menu.
    /// </summary>
    public class BlankDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Height of a default TextBox, measured before InitializeComponent so subclasses can size
        /// their rows from it.
        /// </summary>
        protected int _baseHeight;
        protected bool VGA;
        protected bool Landscape;
        protected MainMenu mainMenu;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Dialog
        /// </summary>
        public BlankDialog()
        {
            VGA = Display.VGA;
            if (VGA)
            {
                AutoScaleDimensions = new SizeF(192F, 192F);
                AutoScaleMode = AutoScaleMode.Dpi;
            }
            Landscape = Display.Landscape;            
            // The throwaway text box is only measured and then disposed; it is never added to the
            // form.
            using (TextBox textBox = new TextBox())
                _baseHeight = textBox.Height;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
                SuspendLayout();
                mainMenu = new MainMenu();
                MenuItem menuItemCansel = new MenuItem();
                menuItemCansel.Text = "Cansel";
                menuItemCansel.Click += new EventHandler(miCansel_Click);
                mainMenu.MenuItems.Add(menuItemCansel);
                MenuItem menuItemOK = new MenuItem();
                menuItemOK.Text = "OK";
                menuItemOK.Click += new EventHandler(miOK_Click);
                mainMenu.MenuItems.Add(menuItemOK);
                this.Menu = mainMenu;
                ResumeLayout(false);
        }

        private void miCansel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            // Close after setting DialogResult ends the dialog whether it was shown modally or
            // not.
            Close();
        }

        private void miOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }//class BlankDialog

    /// <summary>
    /// Color dialog
    /// </summary>
    public class ColorDialog : BlankDialog
    {
        private int _trackHeight;
        private int _labelWidth;
        private int _numerickWidth;
        private int _numerickX;

        private Label label1;
        private NumericUpDown numericUpDownRed;
        private Label labelRed;
        private TrackBar trackBarRed;
        private TrackBar trackBarGreen;
        private Label labelGreen;
        private NumericUpDown numericUpDownGreen;
        private TrackBar trackBarBlue;
        private Label labelBlue;
        private NumericUpDown numericUpDownBlue;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Default
        /// </summary>
        public ColorDialog()
        {
            // The base constructor has already set _baseHeight, so this layout can use it; for
            // example, 20 gives tracks 30 high, number boxes 60 wide and labels 100 wide. The
            // bindings then keep each number box and its slider in step as either changes.
            InitializeComponent();
            numericUpDownRed.DataBindings.Add("Value", trackBarRed, "Value", true, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownGreen.DataBindings.Add("Value", trackBarGreen, "Value", true, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownBlue.DataBindings.Add("Value", trackBarBlue, "Value", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            numericUpDownRed = new NumericUpDown();
            labelRed = new Label();
            trackBarRed = new TrackBar();
            trackBarGreen = new TrackBar();
            labelGreen = new Label();
            numericUpDownGreen = new NumericUpDown();
            trackBarBlue = new TrackBar();
            labelBlue = new Label();
            numericUpDownBlue = new NumericUpDown();
            SuspendLayout();

            int trackWidth = ClientSize.Width - 10;
            _trackHeight = (int)(_baseHeight * 1.5);

            _numerickWidth = _baseHeight * 3;
            _numerickX = trackWidth - _numerickWidth - 10;
            _labelWidth = _baseHeight * 5;

            // label1
            label1.Location = new Point(0, 0);
            label1.Size = new Size(ClientSize.Width, 23);
            //
            // RedLabel
            //
            labelRed.Location = new Point(15, 25);
            labelRed.Size = new Size(_labelWidth, _baseHeight);
            labelRed.Text = "Red";
            label1.Text = "";
            //
            // RedNumericUpDown
            //
            numericUpDownRed.Location = new Point(_numerickX, 25);
            numericUpDownRed.Maximum = new decimal(new int[] {
                255,
                0,
                0,
                0});
            numericUpDownRed.Size = new Size(_numerickWidth, _baseHeight);
            numericUpDownRed.TabIndex = 1;
            numericUpDownRed.ValueChanged += new System.EventHandler(numericUpDown_ValueChanged);
            //
            // RedTrackBar
            //
            trackBarRed.Location = new Point(5, 25 + _baseHeight);
            trackBarRed.Maximum = 255;
            trackBarRed.Size = new Size(trackWidth, _trackHeight);
            trackBarRed.TabIndex = 3;
            trackBarRed.TickFrequency = 16;
            trackBarRed.TickStyle = TickStyle.TopLeft;
            //
            // GreenLabel
            //
            labelGreen.Location = new Point(15, 25+_baseHeight+_trackHeight);
            labelGreen.Size = new Size(_labelWidth, _baseHeight);
            labelGreen.Text = "Green";
            //
            // GreenNumericUpDown
            //
            numericUpDownGreen.Location = new Point(_numerickX, 25 + _baseHeight+_trackHeight);
            numericUpDownGreen.Maximum = new decimal(new int[] {
                255,
                0,
                0,
                0});
            numericUpDownGreen.Size = new Size(_numerickWidth, _baseHeight);
            numericUpDownGreen.TabIndex = 4;
            numericUpDownGreen.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
            //
            // GreenTrackBar
            //
            trackBarGreen.Location = new Point(5, 25 + _baseHeight * 2 + _trackHeight);
            trackBarGreen.Maximum = 255;
            trackBarGreen.Size = new Size(trackWidth, _trackHeight);
            trackBarGreen.TickFrequency = 16;
            trackBarGreen.TickStyle = TickStyle.TopLeft;
            //
            // BlueLabel
            //
            labelBlue.Location = new Point(15, 25 + _baseHeight * 2 + _trackHeight * 2);
            labelBlue.Size = new Size(_labelWidth, _baseHeight);
            labelBlue.Text = "Blue";
            //
            // BlueNumericUpDown
            //
            numericUpDownBlue.Location = new Point(_numerickX, 25 + _baseHeight * 2 + _trackHeight * 2);
            numericUpDownBlue.Maximum = new decimal(new int[] {
                255,
                0,
                0,
                0});
            numericUpDownBlue.Size = new Size(_numerickWidth, _baseHeight);
            numericUpDownBlue.TabIndex = 7;
            numericUpDownBlue.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
            //
            // BlueTrackBar
            //
            trackBarBlue.Location = new Point(5, 25 + _baseHeight * 3 + _trackHeight * 2);
            trackBarBlue.Maximum = 255;
            trackBarBlue.Size = new Size(trackWidth, _trackHeight);
            trackBarBlue.TabIndex = 9;
            trackBarBlue.TickFrequency = 16;
            trackBarBlue.TickStyle = TickStyle.TopLeft;
            //
            // Dialog
            //
            this.Controls.Add(trackBarBlue);
            this.Controls.Add(labelBlue);
            this.Controls.Add(numericUpDownBlue);
            this.Controls.Add(trackBarGreen);
            this.Controls.Add(labelGreen);
            this.Controls.Add(numericUpDownGreen);
            this.Controls.Add(trackBarRed);
            this.Controls.Add(labelRed);
            this.Controls.Add(numericUpDownRed);
            this.Controls.Add(label1);

            this.Text = "Color Dialog";

            label1.BackColor = Color.FromArgb((int)numericUpDownRed.Value, (int)numericUpDownGreen.Value, (int)numericUpDownBlue.Value);
            ResumeLayout(false);
        }


        /// <summary>
        /// All three number boxes share this handler, and any change rebuilds the preview from the
        /// three current values.
        /// </summary>
        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            label1.BackColor = Color.FromArgb((int)numericUpDownRed.Value, (int)numericUpDownGreen.Value, (int)numericUpDownBlue.Value);
        }

        /// <summary>
        /// Selected Color
        /// </summary>
        public Color SelectedColor
        {
            // Reads the preview label, whose color is built without alpha, so the alpha is 255.
            get { return label1.BackColor; }
            set
            {
                // Assignment runs right to left, setting the slider and then the number box, whose
                // ValueChanged refreshes the preview; the alpha of the given color is dropped.
                numericUpDownRed.Value = trackBarRed.Value = value.R;
                numericUpDownGreen.Value = trackBarGreen.Value = value.G;
                numericUpDownBlue.Value = trackBarBlue.Value = value.B;
            }
        }
    }
}
