/*
 * Builds a file picker form with a name box, a read-only path box and a two-column list of folders
 * and files, stacked as two text rows in portrait or one shared row in landscape. Load calls
 * catalog, which fills the list for the current path and tags each row -1 for the parent entry, 0
 * for a folder and 1 for a file. The selection and activation handlers read those tags to set the
 * name, descend, go up or accept. Closing validates the chosen name unless Cansel was tapped.
 * OpenFileDialog requires an existing file, while SaveFileDialog accepts a new name and asks
 * before replacing an existing one.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

using Lannorix.CF.Drawing;
using Lannorix.CF.Files;
using Lannorix.CF.IO;

namespace Lannorix.CF.Forms
{
    public class AbstractFileDialog : Form
    {
        #region Fields

        /// <summary>
        /// File pattern passed to DirectoryInfo.GetFiles; the default "*" matches every file name.
        /// </summary>
        private string extenshion = "*";
        /// <summary>
        /// Holds one icon per folder and file row, in list order. catalog clears and refills it,
        /// and Dispose releases it.
        /// </summary>
        private ImageList _ImageIcons = new ImageList();

        /// <summary>
        /// True when the icon that InfoAboutFile.GetFileIcon returns for the root is at most 16
        /// pixels wide. In that case catalog adds icons as they are, and otherwise it scales each
        /// one through ResizedBitmapFromIcon.
        /// </summary>
        bool _SmallIcon = InfoAboutFile.GetFileIcon("\\").Width <= 16;
        bool VGA = Display.VGA;
        /// <summary>
        /// Orientation read by every layout property; it is set in the constructor and refreshed on
        /// each Resize.
        /// </summary>
        bool Landscape;
        /// <summary>
        /// Height of one text row; the layout properties place and size controls in whole multiples
        /// of it.
        /// </summary>
        int baseHeight;
        /// <summary>
        /// Backing store for path, starting at the root "\".
        /// </summary>
        string _path = "\\";
        /// <summary>
        /// Set by Cansel and cleared on Load. It lets Closing skip validation, because Cansel
        /// clears the name, which would otherwise keep the dialog open.
        /// </summary>
        bool tapedCansel = false;

        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ListView listView1;
        private TextBox textBoxName;
        private TextBox textBoxPath;

        private MainMenu mainMenu1;


        /// <summary>
        /// When true, Closing accepts a name whose file does not exist yet; SaveFileDialog sets it.
        /// </summary>
        protected bool AlowNoFilePath = false;
        /// <summary>
        /// When true, Closing asks before accepting a name whose file already exists;
        /// SaveFileDialog sets it.
        /// </summary>
        protected bool AskIfExist = false;

        #endregion
        /// <summary>
        /// Initialize common part
        /// </summary>
        public AbstractFileDialog()
        {
            SuspendLayout();
            // At 192 dpi, auto-scaling is declared against 192, so the scale factor is 1 and the
            // pixel positions computed here are not enlarged again.
            if (VGA)
            {
                AutoScaleDimensions = new SizeF(192F, 192F);
                AutoScaleMode = AutoScaleMode.Dpi;
            }
            
            // This starting height sizes the name box only. Once the name box exists, its real
            // height replaces it.
            baseHeight = VGA ? 22 : 18;
            _SysFont = new Font(FontFamily.GenericSansSerif, (VGA) ? 7.0f: 8.0f, FontStyle.Regular);
            Font = _SysFont;

            // Must be set before any control is placed, since every layout property branches on
            // it.
            Landscape = Display.Landscape;
            mainMenu1 = new MainMenu();
            // Menu order is Cansel, Up, OK; each handler only changes path, the name or
            // DialogResult.
            var menuItem1 = new MenuItem();
            menuItem1.Text = "Cansel";
            menuItem1.Click += new EventHandler(Cansel_Tap);
            
            mainMenu1.MenuItems.Add(menuItem1);
            menuItem1 = new MenuItem();
            menuItem1.Text = "Up";
            menuItem1.Click += new EventHandler(Up_Tap);
            mainMenu1.MenuItems.Add(menuItem1);
            menuItem1 = new MenuItem();
            menuItem1.Text = "OK";
            menuItem1.Click += new EventHandler(OK_Tap);
            mainMenu1.MenuItems.Add(menuItem1);
            Menu = mainMenu1;

            textBoxName = new TextBox();
            textBoxName.Location = _textBoxNameLocation;
            textBoxName.Size = _textBoxNameSize;
            baseHeight = textBoxName.Height;
            textBoxName.ReadOnly = false;
            Controls.Add(textBoxName);

            textBoxPath = new TextBox();
            textBoxPath.Location = _textBoxPathLocation;
            textBoxPath.Size = _textBoxPathSize;
            textBoxPath.ReadOnly = true;
            textBoxPath.Multiline = false;
            Controls.Add(textBoxPath);

            // Placeholder row without a Tag; Load calls catalog, which clears the list and adds
            // tagged rows.
            var listViewItem1 = new ListViewItem();
            listView1 = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            listView1.Columns.Add(columnHeader1);
            listView1.Columns.Add(columnHeader2);
            listView1.FullRowSelect = true;
            listViewItem1.Text = "..";
            listView1.Items.Add(listViewItem1);

            listView1.Location = _listViewLocation;
            listView1.Size = _listViewSize;
            listView1.View = View.Details;
            listView1.ItemActivate += new EventHandler(listView1_ItemActivate);
            listView1.SelectedIndexChanged += new EventHandler(listView1_SelectedIndexChanged);

            columnHeader1.Text = "Name";
            // Column widths are 65 and 25 percent of the screen width; for example, 240 pixels
            // gives 156 and 60.
            columnHeader1.Width = (int)(Screen.PrimaryScreen.Bounds.Width * 0.65);
            columnHeader2.Text = "Size";
            columnHeader2.Width = (int)(Screen.PrimaryScreen.Bounds.Width * 0.25);
            Controls.Add(listView1);

            this.Text = "File";
            this.Resize += new EventHandler(AbstractFileDialog_Resize);

            // Closing runs the name checks and Load fills the first listing; both depend on
            // controls created above.
            this.Closing += new CancelEventHandler(FileDialogs_Closing);
            this.Load += new EventHandler(FileDialogs_Load);

            // Gives the list a fixed 7 point font regardless of VGA; setting SysFont later
            // replaces it.
            listView1.Font = new Font(FontFamily.GenericSansSerif, 7.0f, FontStyle.Regular);
            listView1.Activation = ItemActivation.Standard;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the image list is released here; the controls in Controls are disposed by the
            // base Form.
            if (disposing)
                _ImageIcons.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// List top sits below both text rows in portrait and below the single shared row in
        /// landscape.
        /// </summary>
        Point _listViewLocation
        {
            get
            {
                if (!Landscape)
                    return new Point(0, baseHeight * 2);
                else
                    return new Point(0, baseHeight);
            }
        }

        /// <summary>
        /// Fills the rest of the client area; for example, a portrait client height of 268 with
        /// baseHeight 22 gives 268 - 44 = 224.
        /// </summary>
        Size _listViewSize
        {
            get
            {
                if (!Landscape)
                    return new Size(ClientRectangle.Width, ClientRectangle.Height - baseHeight * 2);
                else
                    return new Size(ClientRectangle.Width, ClientRectangle.Height - baseHeight);
            }
        }


        Point _panelBoxLocation
        {
            get
            {
                return new Point(0, 0);
            }           
        }

        Size _panelBoxSize
        {
            get
            {
                if (!Landscape)
                    return new Size(ClientRectangle.Width, baseHeight * 2);
                else
                    return new Size(ClientRectangle.Width, baseHeight);
            }
        }




        Point _textBoxNameLocation
        {
            get
            {
                return new Point(0, 0);
            }
        }

        /// <summary>
        /// In landscape the name box takes the left third of the row; for example, width 320 gives
        /// it 106 pixels.
        /// </summary>
        Size _textBoxNameSize
        {
            get
            {
                if (!Landscape)
                    return new Size(ClientRectangle.Width, baseHeight);
                else
                    return new Size(ClientRectangle.Width / 3, baseHeight);
            }
        }


        /// <summary>
        /// Portrait puts the path box on the second row; landscape puts it right after the name
        /// box, so with width 320 it starts at x 106 and is 213 wide.
        /// </summary>
        Point _textBoxPathLocation
        {
            get
            {
                if (!Landscape)
                    return new Point(0, baseHeight);
                else
                    return new Point(ClientRectangle.Width / 3, 0);
            }
            
        }

        Size _textBoxPathSize
        {
            get
            {
                if (!Landscape)
                    return new Size(ClientRectangle.Width, baseHeight);
                else
                    return new Size(ClientRectangle.Width * 2 / 3, baseHeight);
            }
        }


        /// <summary>
        /// Extenshions Dir will show
        /// </summary>
        public string Extenshion
        {
            // Read only by catalog, so a new pattern takes effect at the next listing.
            get { return extenshion; }
            set { extenshion = value; }
        }

        /// <summary>
        /// Directory
        /// </summary>
        public string Dir
        {
            get { return path; }
            // A directory that does not exist, including null, falls back to the root instead of
            // reaching catalog.
            set
            {
                if (!Directory.Exists(value))
                    value = "\\";
                path = value;
            }
        }

        /// <summary>
        /// Every change also writes the path box, so the displayed path matches the state Up_Tap
        /// and catalog use.
        /// </summary>
        private string path
        {
            get { return _path; }
            set
            {
                _path = value;
                textBoxPath.Text = value;
            }
        }

        public string FileName
        {
            get
            {
                return filename;
            }
        }

        /// <summary>
        /// The name is held only in the name box, so typing there changes FileName and FullName
        /// directly.
        /// </summary>
        private string filename
        {
            get { return textBoxName.Text; }
            set { textBoxName.Text = value; }
        }

        /// <summary>
        /// Joins path and name; for example, path \Temp and name a.txt give \Temp\a.txt.
        /// </summary>
        public string FullName
        {
            get { return Path.Combine(path, filename); }
            set
            {
                // Splits a full name into the name box and path; unlike Dir, this setter does not
                // check that the directory exists.
                filename = Path.GetFileName(value);
                path = Path.GetDirectoryName(value);
            }
        }


        /// <summary>
        /// Up button
        /// </summary>
        private void Up_Tap(object sender, EventArgs e)
        {
            // Nothing happens at the root. Otherwise GetDirectoryName drops the last segment, so
            // \Temp\Logs becomes \Temp, and the list is rebuilt.
            if (path != "\\")
            {
                path = Path.GetDirectoryName(path);
                catalog(path);
            }
        }

        /// <summary>
        /// Cancel file select
        /// </summary>
        private void Cansel_Tap(object sender, EventArgs e)
        {
            filename = null;
            tapedCansel = true;
            // Setting DialogResult on a modal form starts closing, and Closing then sees
            // tapedCansel already set and skips its checks.
            DialogResult = DialogResult.Cancel;
        }

      
        /// <summary>
        /// Ok file select
        /// </summary>
        private void OK_Tap(object sender, EventArgs e)
        {
            // Closing still checks the name and can keep the dialog open.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// File name if file selected
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView1.SelectedIndices.Count > 0)
            {
                // Tags come from catalog. Only file rows (tag 1) copy their text into the name
                // box, while folders and the parent entry leave the name unchanged.
                int i = (int)listView1.Items[listView1.SelectedIndices[0]].Tag;
                if (i > 0)
                    filename = listView1.Items[listView1.SelectedIndices[0]].Text;
            }
        }

        /// <summary>
        /// Change path on select catalog
        /// </summary>
        private void listView1_ItemActivate(object sender, EventArgs e)
        {
            if (listView1.SelectedIndices.Count > 0)
            {
                int i = (int)listView1.Items[listView1.SelectedIndices[0]].Tag;
                // A file row accepts at once, though Closing still applies its checks; the parent
                // entry moves up one level, and a folder row descends by appending its name to
                // path.
                if (i == 1)
                {
                    filename = listView1.Items[listView1.SelectedIndices[0]].Text;
                    DialogResult = DialogResult.OK;
                }
                else if (i == -1)
                {
                    path = Path.GetDirectoryName(path);
                    catalog(path);

                }
                else if (i == 0)
                {
                    path = Path.Combine(path, listView1.Items[listView1.SelectedIndices[0]].Text);
                    catalog(path);
                }
            }
        }

        /// <summary>
        /// Show Catalog and file into ListView
        /// </summary>
        /// <param name="strPath">Path for selected dir</param>
        private void catalog(string strPath)
        {
            // Rebuilds list rows and icons together, so each row's ImageIndex is the position of
            // the icon added just before it.
            Cursor.Current = Cursors.WaitCursor;
            this.SuspendLayout();
            _ImageIcons.Images.Clear();
            _ImageIcons.ImageSize = new Size(16, 16);
            //Directory
            listView1.BeginUpdate();
            listView1.Items.Clear();
            textBoxName.Text = "";
            textBoxPath.Text = path;

            ListViewItem oItem;
            // The root gets no parent entry, so Up and ".." both stop there.
            if (strPath != "\\")
            {
                oItem = new ListViewItem("..");
                oItem.Tag = -1;
                listView1.Items.Add(oItem);
            }
            var dir = new DirectoryInfo(strPath); //Directory
            // A missing directory leaves at most the parent entry in the list. The update and
            // layout suspension are ended before the message box appears, so the form stays
            // usable.
            if (!dir.Exists)
            {
                listView1.EndUpdate();
                this.ResumeLayout();
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Please, send this error to author \n Err#001 \n support@helpdesk.example", "Program Error");
                return;
            }

            //Catalog
            DirectoryInfo[] directory = dir.GetDirectories();
            // Folder names are copied out and ordered with Array.Sort's default string comparison
            // before their rows and icons are added.
            string[] sdir = new string[directory.Length];
            for (int i = 0; i < directory.Length; i++)
            {
                sdir[i] = directory[i].Name;
            }
            Array.Sort(sdir);
            foreach (string strSDir in sdir)
            {
                oItem = new ListViewItem(strSDir);
                // Icons wider than 16 pixels are scaled to 16 by 16 to match the image list's
                // ImageSize.
                if (_SmallIcon)
                    _ImageIcons.Images.Add(InfoAboutFile.GetFileIcon(Path.Combine(strPath, strSDir)));
                else
                    _ImageIcons.Images.Add(Images.ResizedBitmapFromIcon(InfoAboutFile.GetFileIcon(Path.Combine(strPath, strSDir))));
                oItem.ImageIndex = _ImageIcons.Images.Count - 1;
                oItem.Tag = 0;
                listView1.Items.Add(oItem);
            }


            // Only files matching the Extenshion pattern, for example "*.txt", are listed. They
            // are copied into an ArrayList so myFileSort can order them by name.
            var files = dir.GetFiles(extenshion);
            var arrLstForSorted = new ArrayList(files.Length);
            foreach (FileInfo sfile in files)
                arrLstForSorted.Add(sfile);
            
            
            arrLstForSorted.Sort(new myFileSort());            

            foreach (FileInfo file in arrLstForSorted)
            {
                oItem = new ListViewItem(file.Name);
                if (_SmallIcon)
                    _ImageIcons.Images.Add(InfoAboutFile.GetFileIcon(file.FullName));
                else
                   _ImageIcons.Images.Add(Images.ResizedBitmapFromIcon(InfoAboutFile.GetFileIcon(file.FullName)));
                oItem.ImageIndex = _ImageIcons.Images.Count - 1;
                // File rows are listed after all folders, and tag 1 marks them as selectable
                // names.
                oItem.Tag = 1;


                // Each step divides by 1024 only when the value exceeds 1024. So 1024 bytes shows
                // as "1024 B", 1536 bytes as "1.5 KiB", and at most two decimals are kept.
                double d = file.Length;
                string digit = " B";
                if (d > 1024)
                {
                    d /= 1024;
                    digit = " KiB";
                }
                if (d > 1024)
                {
                    d /= 1024;
                    digit = " MiB";
                }
                if (d > 1024)
                {
                    d /= 1024;
                    digit = " GiB";
                }
                oItem.SubItems.Add(d.ToString("0.##") + digit);
                listView1.Items.Add(oItem);
            }
           
            // Ends the update, layout and wait cursor begun at the top, matching the early return
            // above.
            listView1.EndUpdate();
            this.ResumeLayout();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Show catalog on load
        /// </summary>
        private void FileDialogs_Load(object sender, EventArgs e)
        {
            // The image list must be attached before the first catalog fills it. A name set
            // before the dialog is shown is kept, though catalog clears the name box.
            tapedCansel = false;
            listView1.SmallImageList = _ImageIcons;
            string name = filename;
            catalog(path);
            filename = name;
        }





        /// <summary>
        /// Verification on closing
        /// </summary>
        private void FileDialogs_Closing(object sender, CancelEventArgs e)
        {
            // When Cansel was tapped, every check below is skipped and the close proceeds.
            if (!tapedCansel)
            {
                // if no filename
                if (filename == "")
                {
                    e.Cancel = true;
                    return;
                }
                //if dialog not saveDialog and file not exist do not close
                bool exist = File.Exists(FullName);
                if (!AlowNoFilePath && !exist)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    // Only an existing file reaches the replace prompt; a new name for a save
                    // dialog closes at once.
                    if (AskIfExist)
                    {
                        if (exist)
                        {
                            // No is the default button, and answering No cancels the close so
                            // another name can be chosen.
                            if (MessageBox.Show(string.Format("Do you want to replace the existing file \n{0}\n?", FullName), "File exists",
                                                MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                                e.Cancel = true;
                        }
                    }
                }
            }
        }

        private void AbstractFileDialog_Resize(object sender, EventArgs e)
        {
            // Orientation is re-read on each resize. baseHeight is taken from the name box after
            // it is sized, before the path box and list use it.
            Landscape = Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height;

            textBoxName.Location = _textBoxNameLocation;
            textBoxName.Size = _textBoxNameSize;
            baseHeight = textBoxName.Height;

            textBoxPath.Location = _textBoxPathLocation;
            textBoxPath.Size = _textBoxPathSize;

            listView1.Location = _listViewLocation;
            listView1.Size = _listViewSize;
        }



        #region SysFont
        Font _SysFont;

        /// <summary>
        /// A new font is applied to the name box, path box and list; the form's own Font keeps the
        /// value set in the constructor.
        /// </summary>
        public Font SysFont
        {
            get { return _SysFont; }
            set
            {
                _SysFont = value;
                SetSkin();
            }
        }

        void SetSkin()
        {
            textBoxName.Font = _SysFont;
            textBoxPath.Font = _SysFont;
            listView1.Font = _SysFont;
        }

        #endregion


    }

    /// <summary>
    /// Keeps both checks off, so Closing allows only names of existing files.
    /// </summary>
    public class OpenFileDialog : AbstractFileDialog
    {
        public OpenFileDialog()
        {
            Text = "Open File";
        }
    }

    public class SaveFileDialog : AbstractFileDialog
    {
        public SaveFileDialog()
        {
            Text = "Save File";
            // With AlowNoFilePath on, any non-empty name closes, and AskIfExist adds the replace
            // prompt for existing files.
            AlowNoFilePath = true;
            AskIfExist = true;            
        }
    }
}
