/*
 * Runs a small markup and text editor as one Windows CE form. A syntax-colouring text box fills
 * the client area above the on-screen input panel, and a main menu plus a context menu drive the
 * actions. Most menu items are UncommonMenuItem objects: MenuItemClick dispatches on their Action
 * value, and their integer Metka picks a recent file, a clipboard slot or a code page. Document
 * state lives in _File, _FileChanged and the two Undo strings; textChanged updates them while
 * editing, and WindowClose must approve before New, Open, a recent file, Close or Exit replaces
 * the text. Files are read and written whole in the encoding kept in Config.Appearance, which also
 * holds the working directory and the recent-file list that are saved on exit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.IO;

using System.Windows.Forms;
using System.Drawing;

using System.ComponentModel;

using Microsoft.WindowsCE.Forms;
using FastColoredTextBoxNS;

using Lannorix.CF.Forms;
using Lannorix.CF.Drawing;

namespace belneLor {
        /// <summary>
        /// The application's only window, which also holds the state of the one open document. The
        /// constructor builds the controls and menus, and the event handlers below work on the
        /// shared fields.
        /// </summary>
        public class MainForm : System.Windows.Forms.Form {
                /// <summary>
                /// Soft input panel. Its height is taken off the text box whenever it is enabled,
                /// so the keyboard never covers the text.
                /// </summary>
                private InputPanel sip;
                /// <summary>
                /// The single editing surface. It is read-only while the about text is shown, and
                /// PrintText and textChanged both check that flag.
                /// </summary>
                private FastColoredTextBox textBox;
                
                private MainMenu mainMenu;
                /// <summary>
                /// _menuFileRing is rebuilt from Config.Appearance.Instance.ResentFileList on every
                /// change to that list. _menuClipRing has exactly ten items whose captions mirror
                /// the clipboard ring slots 0 to 9.
                /// </summary>
                private MenuItem _menuFileRing,_menuClipRing;
                /// <summary>
                /// Its items are read back as UncommonMenuItem, and their Metka is used as a code
                /// page for Encoding.GetEncoding. The menu is created empty here and is public so
                /// other code can fill it.
                /// </summary>
                public MenuItem _menuCharSet;
                public MenuItem _menuInsert;
                /// <summary>
                /// The check marks on menuOpenTag and menuCloseTag decide separately whether
                /// PrintTag writes the opening tag, the closing tag, or both.
                /// </summary>
                private UncommonMenuItem menuOpenTag,menuCloseTag,menuColorShemes;
                
                private ContextMenu contextMenu;
                
                /// <summary>
                /// History of copied, cut and pasted strings. Its capacity of 10 matches the ten
                /// Paste history items.
                /// </summary>
                private ClipBoardRing _ClipBoard;
                
                /// <summary>
                /// Path of the open document. Null or empty means the document has no name yet, so
                /// FileSave goes to Save As.
                /// </summary>
                private string _File;
                /// <summary>
                /// Set by textChanged on any edit of editable text. It is cleared by a successful
                /// open or save, and by New and Close. WindowClose asks to save only while it is
                /// true.
                /// </summary>
                private bool _FileChanged;
                
                /// <summary>
                /// Read once from Display.VGA in the constructor. It is used only to choose DPI
                /// auto-scaling.
                /// </summary>
                private bool VGA;
                
                /// <summary>
                /// Command-line arguments, kept so the constructor can open the file they name.
                /// </summary>
                public static string[] _Args;
                
                /// <summary>
                /// Entry point: stores the arguments before building the form, because the MainForm
                /// constructor reads _Args.
                /// </summary>
                public static void Main(string[] args) {
                        _Args = args;
                        Application.Run(new MainForm());
                }
                
                /// <summary>
                /// Undo holds the latest text recorded by textChanged and Undo1 the text before it.
                /// The Undo command restores Undo1, and WindowClose empties both strings so Undo
                /// does nothing for a fresh document.
                /// </summary>
                private string Undo     = "";
                private string Undo1    = "";
                
                public MainForm() {
                        
                        // On a VGA screen the form is scaled from a 192 dpi design basis, so sizes
                        // set in code keep their proportions.
                        VGA = Display.VGA;
                        if(VGA) {
                            this.AutoScaleDimensions    = new System.Drawing.SizeF(192F, 192F);
                            this.AutoScaleMode          = System.Windows.Forms.AutoScaleMode.Dpi;
                        }
                        
                        // Layout stays suspended until the matching ResumeLayout at the end of the
                        // constructor, so the many property changes below cause one layout pass.
                        this.SuspendLayout();
                        
                        this.Font                   = Config.Settings.Instance.SysFont;
                        this.Text                   = "belneLor";
                        
                        mainMenu            = new MainMenu();
                        
                        SyntaxHighlighter highlighter = new SyntaxHighlighter();
                        
                        // The 24x19 size is only a placeholder. Resizer sets the real size on Load
                        // and on every Resize.
                        textBox             = new FastColoredTextBox();
                        textBox.WordWrap    = true;
                        textBox.Location    = new System.Drawing.Point(0, 0);
                        textBox.Size        = new System.Drawing.Size(24, 19);
                        
                        textBox.AutoIndent      = false;
                        
                        textBox.SyntaxHighlighter = highlighter;
                        
                        textBox.AutoScrollMinSize = new Size(0, 50);
                        
                        // The about text is shown read-only until New or a successful open makes
                        // the box editable. FileClose puts the same text back.
                        textBox.Text        =
@"Very simple HTML editor.
v 0.7b0
This program is freeware.
© lannorix, 2004-2009.
http://www.lannorix.example/belnelor/

third party components:
FastColoredTextBox
http://www.codeproject.com/KB/edit/FastColoredTextBox_.aspx



";
                        textBox.ReadOnly    = true;
                        textBox.GoHome();
                        
                        sip             = new InputPanel();
                        // Re-fits the text box whenever the input panel appears or disappears.
                        sip.EnabledChanged +=new EventHandler(sipEnabledChanged);
                        
                        this.Menu           = mainMenu;
                        
                        this.Controls.Add(textBox);
                        
                        this.Resize         +=new System.EventHandler(this.FormResize);
                        // FormResize is also wired to Load, so the text box fills the client area
                        // as soon as the form first appears.
                        this.Load           +=new System.EventHandler(this.FormResize);
                        this.Closing        +=new CancelEventHandler(this.MainFormFormClosing);
                        
                        // Ten slots, matching the ten items created for Paste history in menumake.
                        _ClipBoard      = new ClipBoardRing(10);
                        
                        // Must run before any file is opened: FileOpener calls
                        // ResentFileMenuListAdd, which rebuilds _menuFileRing, and menumake
                        // creates that menu.
                        menumake();
                        
                        SettingsLoad.SettingsLoadTo(this);
                        
                        // запуск с параметром: имя файла для загрузки
                        if(_Args.Length == 1) {
                            /* в имени файла встречаются пробелы, 
                             * они кодируются "%20" потеря пробелов в имени файла 
                             **/

                            string filename = _Args[0].Replace("%20", " ");

                            // A name that does not exist is silently ignored, and the form keeps
                            // the read-only about text.
                            if(System.IO.File.Exists(filename)) {
                                this.FileOpener(filename);
                            }
                            
                        } else
                        if(_Args.Length > 1) {
                            // Several arguments are taken as one path that the shell split at
                            // spaces. For "My" and "Page.htm" the buffer becomes "My Page.htm "
                            // and TrimEnd gives "My Page.htm". Here "%20" is not replaced.
                            StringBuilder buffer = new StringBuilder();
                            foreach (string i in _Args) {
                                buffer.Append(i);
                                buffer.Append(" ");
                            }
                            
                            string filename = buffer.ToString().TrimEnd();
                            
                            if(System.IO.File.Exists(filename)) {
                                this.FileOpener(filename);
                            }
                            
                        }
                        
                        // The handler is attached only after any startup file has loaded, and
                        // _FileChanged is then reset, so a file opened from the command line
                        // starts unchanged.
                        textBox.TextChanged +=new EventHandler<TextChangedEventArgs>(this.textChanged);
                        
                        _FileChanged = false;
                        
                        // Applies the configured fonts and colours once the text box exists. The
                        // Settings dialog calls it again.
                        SetSkin();
                        
                        this.ResumeLayout();
                }

                /// <summary>
                /// Adds no cleanup of its own. It only passes disposal to the base form.
                /// </summary>
                protected override void Dispose(bool disposing) {
                        base.Dispose(disposing);
                }
                /* ================================================================================================================= *
                 * Resizer + onResize                                                                                                $
                * ================================================================================================================= */

                private void Resizer() {
                        // With the panel up, the box keeps the full width and loses the panel's
                        // height. For example, a 240x268 client area with an 80-pixel panel gives
                        // 240x188.
                        if (this.sip.Enabled) {
                            this.textBox.Size = new Size(ClientRectangle.Width, ClientRectangle.Height - this.sip.Bounds.Height);
                        }
                        else {
                            this.textBox.Size = new Size(ClientRectangle.Width, ClientRectangle.Height);
                        }
                }
                
                /// <summary>
                /// Handles both Resize and Load, so any change of client size re-fits the text box.
                /// </summary>
                private void FormResize(object sender, EventArgs e) {
                        Resizer();
                }

                /// <summary>
                /// Needed because showing or hiding the panel changes the space left without
                /// resizing the form.
                /// </summary>
                private void sipEnabledChanged(object sender, EventArgs e) {
                        Resizer();
                }
                
                /* ================================================================================================================= *
                 * Menu actions                                                                                                      $
                * ================================================================================================================= */

                private void menumake() {
                        // menu
                        MenuItem menuGr;
                        UncommonMenuItem significativeSubMenu;
                        
                        // main menu
                        //  file...
                        menuGr          = new MenuItem();
                        menuGr.Text     = "File";
                        
                        // resent file
                        _menuFileRing       = new MenuItem();
                        _menuFileRing.Text  = "Recent Files";
                        // Fills the recent-files submenu from the saved list as soon as that
                        // submenu exists.
                        this.CreateResentFilesMenus();
                        menuGr.MenuItems.Add(_menuFileRing);
                        
                        // file
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.FileNew, "New");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.FileOpen, "Open");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.FromTemplate, "From Template");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.FileSave, "Save");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.FileSaveAs, "Save As");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.FileClose, "Close");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);

                        significativeSubMenu        = new UncommonMenuItem(MenuActions.Exit, "Exit");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        //  file.end
                        
                        // about
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.About, "About");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        mainMenu.MenuItems.Add(menuGr);
                        
                        // edit...
                        menuGr           = new MenuItem();
                        menuGr.Text      = "Edit";
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.Undo, "Undo");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.ClipCut, "Cut");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.ClipCopy, "Copy");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        // Index 0 tells ClipPaste to read the system clipboard rather than the
                        // ring.
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.ClipPaste, 0, "Paste");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        _menuClipRing               = new MenuItem();
                        _menuClipRing.Text          = "Paste history";
                        // Items for indexes 0 to 9 start with empty captions, which
                        // ClipBoardRotate fills. The index-0 item uses the same Metka as plain
                        // Paste, so it also pastes from the system clipboard.
                        for(int i = 0; i <= 9; i++) {
                                significativeSubMenu        = new UncommonMenuItem(MenuActions.ClipPaste, i, "");
                                significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                                _menuClipRing.MenuItems.Add(significativeSubMenu);
                        }
                        menuGr.MenuItems.Add(_menuClipRing);
                        
                        mainMenu.MenuItems.Add(menuGr);
                        
                        // The Insert menu is created empty here. Items routed through the
                        // GMAttribute, GMTag and GMBBCode cases land in it.
                        _menuInsert           = new MenuItem();
                        _menuInsert.Text      = "Insert";
                        mainMenu.MenuItems.Add(_menuInsert);

                        // view...
                        menuGr           = new MenuItem();
                        menuGr.Text      = "View";
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.WordWrap, "Word Wrap");
                        // Starts checked to match textBox.WordWrap = true set in the constructor.
                        // The click handler toggles both together.
                        significativeSubMenu.Checked = true;
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.LineNumber, "Line Numbers");
                        significativeSubMenu.Checked = true;
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        // The parent item has Action Nothing and no click handler. Only its four
                        // children react.
                        menuColorShemes             = new UncommonMenuItem(MenuActions.Nothing, "Color Sheme");
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.ColorLangCs, "C#");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemColorShemeClick);
                        menuColorShemes.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.ColorLangHtml, "Html");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemColorShemeClick);
                        menuColorShemes.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.ColorLangPhp, "PHP");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemColorShemeClick);
                        menuColorShemes.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.ColorLangSql, "SQL");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemColorShemeClick);
                        menuColorShemes.MenuItems.Add(significativeSubMenu);

                        menuGr.MenuItems.Add(menuColorShemes);
                        
                        mainMenu.MenuItems.Add(menuGr);
                        
                        // tools ...
                        menuGr               = new MenuItem();
                        menuGr.Text          = "Tools";
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.Options, "Settings");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);

                        significativeSubMenu        = new UncommonMenuItem(MenuActions.Info, "Info");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.RegExpForm, "RegEx");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(significativeSubMenu);
                        
                        // Both tag switches use the TagOpen action, which only flips the clicked
                        // item's check mark. PrintTag reads menuOpenTag and menuCloseTag
                        // separately.
                        menuOpenTag                 = new UncommonMenuItem(MenuActions.TagOpen, "<*>");
                        menuOpenTag.Checked         = true;
                        menuOpenTag.Click +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(menuOpenTag);
                        
                        menuCloseTag                 = new UncommonMenuItem(MenuActions.TagOpen, "</*>");
                        menuCloseTag.Checked         = true;
                        menuCloseTag.Click +=new System.EventHandler(this.MenuItemClick);
                        menuGr.MenuItems.Add(menuCloseTag);
                        
                        // Char set entries are not added here. MenuItemClick and the Settings
                        // dialog expect every child to be an UncommonMenuItem.
                        _menuCharSet                 = new MenuItem();
                        _menuCharSet.Text            = "Char set";
                        menuGr.MenuItems.Add(_menuCharSet);
                        
                        mainMenu.MenuItems.Add(menuGr);
                        
                        // context menu
                        
                        contextMenu                 = new ContextMenu();
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.ClipCut, "Cut");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        contextMenu.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.ClipCopy, "Copy");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        contextMenu.MenuItems.Add(significativeSubMenu);
                        
                        significativeSubMenu        = new UncommonMenuItem(MenuActions.ClipPaste, 0, "Paste");
                        significativeSubMenu.Click  +=new System.EventHandler(this.MenuItemClick);
                        contextMenu.MenuItems.Add(significativeSubMenu);
                        
                        textBox.ContextMenu         = contextMenu;
                }
                
                /// <summary>
                /// Clears every char set check before the chosen one is checked, so one char set is
                /// marked at a time. An item of any other type in the menu would fail the cast.
                /// </summary>
                private void CharSetUnCheck() {
                        foreach (UncommonMenuItem i in _menuCharSet.MenuItems) {
                                i.Checked = false;
                        }
                }
                
                /// <summary>
                /// Moves or appends a path to the end of the recent list, keeping at most ten
                /// entries. Opening the same file again only moves it to the newest position.
                /// </summary>
                private void ResentFileMenuListAdd(string filename) {
                        
                        // для настроек
                        Config.Appearance.Instance.WorkDir      = Path.GetDirectoryName(filename);
                        
                        // удаление дубликата
                        if(Config.Appearance.Instance.ResentFileList.IndexOf(filename) > -1) {
                            Config.Appearance.Instance.ResentFileList.Remove(filename);
                        }
                        // удаление первого пункта, если превышен лимит пунктов в списке
                        if(Config.Appearance.Instance.ResentFileList.Count >= 10) {
                            // Index 0 is the oldest entry because new paths are appended. For a
                            // full list [a..j], adding k removes a and gives [b..k].
                            Config.Appearance.Instance.ResentFileList.RemoveAt(0);
                        }
                        
                        // добавляем новый пункт в список
                        Config.Appearance.Instance.ResentFileList.Add(filename);
                        
                        // добавляем новый пункт в меню
                        this.CreateResentFilesMenus();
                        
                }
                
                /// <summary>
                /// Recreates the submenu from scratch. Each item's Metka is its list index, which
                /// the FileRing case uses to look up the path, so menu order and list order must
                /// stay in step.
                /// </summary>
                private void CreateResentFilesMenus() {
                    
                    _menuFileRing.MenuItems.Clear();
                    
                    for(int i = 0; i < Config.Appearance.Instance.ResentFileList.Count; i++) {
                        UncommonMenuItem menuResFile  = new UncommonMenuItem(MenuActions.FileRing, i, Config.Appearance.Instance.ResentFileList[i]);
                        menuResFile.Click             +=new System.EventHandler(this.MenuItemClick);
                        _menuFileRing.MenuItems.Add(menuResFile);
                    }
                }
                
                /// <summary>
                /// Shared handler for every action item. The sender is cast to UncommonMenuItem, so
                /// only such items may be wired here. Actions with no case, such as Nothing, do
                /// nothing.
                /// </summary>
                public void MenuItemClick(object sender, System.EventArgs e) {
                        UncommonMenuItem item   = (UncommonMenuItem)sender;
                        
                        switch (item.Action) {
                                case MenuActions.Exit:          {
                                        this.FileExit();
                                        break;
                                }
                                case MenuActions.CharSet:       {
                                        // The item's Metka is taken as a code page. The encoding
                                        // is then used for every later read and write.
                                        Config.Appearance.Instance.CurrentEncoding = Encoding.GetEncoding(item.Metka);
                                        this.CharSetUnCheck();
                                        item.Checked = true;
                                        break;
                                }
                                // Flips the check mark only. PrintTag checks it on the next tag
                                // insert.
                                case MenuActions.TagOpen:       {
                                        if(item.Checked) {
                                                item.Checked  = false;
                                        } else {
                                                item.Checked  = true;
                                        }
                                        break;
                                }
                                // Inserts the item's caption as-is at the caret, replacing any
                                // selection.
                                case MenuActions.GMAttribute:   {
                                        this.PrintText(item.Text);
                                        break;
                                }
                                // Wraps the caption in angle brackets, and BBCode in square
                                // brackets, around the current selection.
                                case MenuActions.GMTag:         {
                                        this.PrintTag(item.Text, MenuActions.GMTag);
                                        break;
                                }
                                case MenuActions.GMBBCode:      {
                                        this.PrintTag(item.Text, MenuActions.GMBBCode);
                                        break;
                                }
                                case MenuActions.ClipCopy:      {
                                        this.ClipCopy();
                                        break;
                                }
                                case MenuActions.ClipCut:       {
                                        this.ClipCut();
                                        break;
                                }
                                case MenuActions.ClipPaste:     {
                                        // Metka is 0 for Paste and for the first history item, and
                                        // 1 to 9 for the other history slots.
                                        this.ClipPaste(item.Metka);
                                        break;
                                }
                                case MenuActions.Undo:          {
                                        // Undo is empty right after WindowClose, so nothing can be
                                        // restored until an edit or an open has recorded text.
                                        if(Undo != "") {
                                                // The caret offset is kept and put back after the
                                                // whole text is replaced, so the view stays near
                                                // where the user was working.
                                                int tb_SelectionStart   = this.textBox.SelectionStart;
                                                textBox.SuspendLayout();
                                                textBox.Text            = Undo1;
                                                textBox.SelectionStart  = tb_SelectionStart;
                                                textBox.ResumeLayout();
                                        }
                                        break;
                                }
                                case MenuActions.FileOpen:      {
                                        this.FileOpen();
                                        break;
                                }
                                // The chosen file's text becomes a new untitled document, so
                                // Save goes to Save As and the template is never overwritten.
                                case MenuActions.FromTemplate:  {
                                        // FileOpen returns true whenever the user confirms the
                                        // dialog, even if reading fails. FileOpener already
                                        // empties _File on failure, so clearing it here does no
                                        // harm.
                                        if(this.FileOpen()) {
                                                this._File = "";
                                        }
                                        break;
                                }
                                case MenuActions.FileSave:      {
                                        this.FileSave();
                                        break;
                                }
                                case MenuActions.FileSaveAs:    {
                                        this.FileSaveAs();
                                        break;
                                }
                                case MenuActions.FileNew:       {
                                        this.FileNew();
                                        break;
                                }
                                // The file name is looked up by index when clicked, before the
                                // save prompt: saving under a new name reorders the list.
                                case MenuActions.FileRing:      {
                                        string file = Config.Appearance.Instance.ResentFileList[item.Metka];
                                        if(this.WindowClose()) {
                                                FileOpener(file);
                                        }
                                        break;
                                }
                                case MenuActions.FileClose:     {
                                        this.FileClose();
                                        break;
                                }
                                case MenuActions.About:         {
							MessageBox.Show(
@"Very simple HTML editor.
v 0.7b0
This program is freeware.
© lannorix, 2004-2009.
http://www.lannorix.example/belnelor/

third party components:
FastColoredTextBox
http://www.codeproject.com/KB/edit/FastColoredTextBox_.aspx", "belneLor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                                        break;
                                }
                                // Toggles the check mark and copies the new state to the text box,
                                // keeping the two in step.
                                case MenuActions.WordWrap:      {
                                        if(item.Checked) {
                                                item.Checked  = false;
                                        } else {
                                                item.Checked  = true;
                                        }
                                        textBox.WordWrap    = item.Checked;
                                        break;
                                }
                                case MenuActions.Info:          {
                                        this.ShowInfo();
                                        break;
                                }
                                case MenuActions.RegExpForm:    {
                                        // The dialog gets a copy of the whole text. A negative
                                        // SelectionStart afterwards means no match was chosen, and
                                        // the selection is left as it was.
                                        using (RegExpForm form = new RegExpForm()) {
                                                form.String             = textBox.Text;
                                                form.ShowDialog();
                                                
                                                if(form.SelectionStart >= 0) {
                                                        textBox.SelectionStart  = form.SelectionStart;
                                                        textBox.SelectionLength = form.SelectionLenght;
                                                }
                                        }
                                        break;
                                }
                                case MenuActions.Options:       {
                                        using (Config.ConfigForm f = new Config.ConfigForm()) {
                                                // The dialog edits a clone, so Cancel leaves the
                                                // active settings untouched.
                                                f._Settings = Config.Settings.GetClone();
                                                // The char set list is built from the menu items,
                                                // using each caption as the name and its Metka as
                                                // the code. The entry whose code equals the saved
                                                // default is preselected by its caption.
                                                foreach (UncommonMenuItem i in _menuCharSet.MenuItems) {
                                                    Config.CharSet charSet = new Config.CharSet();
                                                    charSet.Name = i.Text;
                                                    charSet.Code = i.Metka;
                                                    f.comboCharset.Items.Add(charSet);
                                                    
                                                    if(i.Metka == Config.Settings.Instance.DefaultCharSet) {
                                                        f.comboCharset.Text = i.Text;
                                                    }
                                                }
                                                
                                                if(f.ShowDialog() == DialogResult.OK) {
                                                        // The chosen char set's code becomes the new default
                                                        // before the settings are applied.
                                                        f._Settings.DefaultCharSet = ((Config.CharSet)f.comboCharset.SelectedItem).Code;
                                                        
                                                        // The edited clone replaces the active settings and
                                                        // is saved. The fonts and colours are then
                                                        // re-applied, and the menus are rebuilt only when
                                                        // the dialog asks for it.
                                                        Config.Settings.NewConfig(f._Settings);
                                                        Config.Settings.Instance.Save();
                                                        
                                                        SetSkin();
                                                        if(f.PerformMenuRegenerate) {
                                                                SettingsLoad.SettingsLoadTo(this);
                                                        }
                                                }
                                        }
                                        break;
                                }
                                // Toggles line numbers and the check mark together. OnTextChanged
                                // makes the box redraw with the new gutter.
                                case MenuActions.LineNumber:    {
                                        if(item.Checked) {
                                                textBox.ShowLineNumbers = false;
                                                item.Checked            = false;
                                        } else {
                                                textBox.ShowLineNumbers = true;
                                                item.Checked            = true;
                                        }
                                        textBox.OnTextChanged();
                                        break;
                                }
                        }
                }
                
                
                /// <summary>
                /// Sets the highlighting language from the clicked item and re-runs highlighting
                /// through OnTextChanged. All four items are then unchecked and the clicked one
                /// checked, so the menu acts like a radio group.
                /// </summary>
                public void MenuItemColorShemeClick(object sender, System.EventArgs e) {
                        UncommonMenuItem item   = (UncommonMenuItem)sender;
                        
                        switch (item.Action) {
                                case MenuActions.ColorLangCs:   {
                                        textBox.Language = Language.CSharp;
                                        break;
                                }
                                case MenuActions.ColorLangHtml: {
                                        textBox.Language = Language.HTML;
                                        break;
                                }
                                case MenuActions.ColorLangPhp:  {
                                        textBox.Language = Language.PHP;
                                        break;
                                }
                                case MenuActions.ColorLangSql:  {
                                        textBox.Language = Language.SQL;
                                        break;
                                }
                        }
                        textBox.OnTextChanged();
                        foreach (UncommonMenuItem i in menuColorShemes.MenuItems) {
                                i.Checked = false;
                        }
                        item.Checked = true;
                }
                
                #region Printer
                /// <summary>
                /// Builds the tag text and replaces the selection with it. For text "b" with both
                /// switches on and "hi" selected, the result is "&lt;b&gt;hi&lt;/b&gt;", or
                /// "[b]hi[/b]" for BBCode. With only the opening switch on it is "&lt;b&gt;hi".
                /// With both off, the selection is replaced by itself.
                /// </summary>
                private void PrintTag(string text, MenuActions ma) {
                        string lt, gt;
                        if(ma == MenuActions.GMBBCode) {
                                lt = "[";
                                gt = "]";
                        } else {
                                lt = "<";
                                gt = ">";
                        }
                        
                        StringBuilder buffer = new StringBuilder();
                        // The assembly's culture is used as the format provider. All arguments are
                        // strings, so the output does not depend on it.
                        CultureInfo culture = Assembly.GetExecutingAssembly().GetName().CultureInfo;
                        
                        if(menuOpenTag.Checked) {
                                buffer.AppendFormat(culture, "{0}{1}{2}", lt, text, gt);
                        }
                        
                        // An empty selection adds nothing, so the tag pair is inserted empty at
                        // the caret.
                        if(textBox.SelectionLength > 0) {
                                buffer.Append(textBox.SelectedText);
                        }
                        
                        if(menuCloseTag.Checked) {
                                buffer.AppendFormat(culture, "{0}/{1}{2}", lt, text, gt);
                        }
                        
                        PrintText(buffer.ToString());
                }

                /// <summary>
                /// Every insert, paste, cut and tag goes through here. On the read-only about
                /// screen nothing changes. Assigning SelectedText replaces the selection, or
                /// inserts at the caret when nothing is selected, and an empty string deletes the
                /// selection.
                /// </summary>
                private void PrintText(string text) {
                        if(!textBox.ReadOnly) {
                                textBox.SuspendLayout();
                                textBox.SelectedText = text;
                                textBox.ResumeLayout();
                        }
                }
                #endregion // Printer

                
                #region Clipboard
                /// <summary>
                /// With no selection, nothing is copied and neither the ring nor the system
                /// clipboard changes. Otherwise the text goes to both.
                /// </summary>
                private void ClipCopy() {
                        string copiedString = textBox.SelectedText;
                        
                        if(copiedString.Length > 0) {
                                this.ClipBoardRotate(copiedString);
                                Clipboard.SetDataObject(copiedString );
                        }
                }
                
                /// <summary>
                /// Same as copy, then the selection is deleted through PrintText. With an empty
                /// selection only the empty replace runs, and on the read-only screen nothing is
                /// deleted.
                /// </summary>
                private void ClipCut() {
                        string copiedString = textBox.SelectedText;
                        
                        if(copiedString.Length > 0) {
                                this.ClipBoardRotate(copiedString);
                                Clipboard.SetDataObject(copiedString);
                        }
                        this.PrintText("");
                }

                /// <summary>
                /// Slot 0 reads the system clipboard, and only when Unicode text is present. The
                /// pasted text is also pushed into the ring. Slots 1 to 9 paste from the ring
                /// without changing it.
                /// </summary>
                private void ClipPaste(int clipindex) {
                        if(clipindex == 0) {
                            IDataObject clipboard = Clipboard.GetDataObject();
                            if(clipboard.GetDataPresent(DataFormats.UnicodeText)) {
                                    string paste    = (string)clipboard.GetData(DataFormats.UnicodeText);
                                    
                                    this.ClipBoardRotate(paste);
                                    this.PrintText(paste);
                            }
                        } else {
                            this.PrintText(_ClipBoard[clipindex]);
                        }
                }

                /// <summary>
                /// Adds the string to the ring, then refreshes all ten history captions from ring
                /// slots 0 to 9. Caption i therefore always shows what ClipPaste(i) would paste
                /// from the ring.
                /// </summary>
                private void ClipBoardRotate(string clip) {
                        _ClipBoard.Add(clip);
                        
                        for(int i = 0; i < _menuClipRing.MenuItems.Count; i++) {
                                _menuClipRing.MenuItems[i].Text    = _ClipBoard[i];
                        }
                }
                #endregion // Clipboard

                #region File operations

                /// <summary>
                /// Returns false when WindowClose refuses or the dialog is cancelled. It returns
                /// true once a file has been chosen, whether or not FileOpener then reads it.
                /// </summary>
                private bool FileOpen() {
                        if(this.WindowClose()) {
                                using (Lannorix.CF.Forms.OpenFileDialog ofd = new Lannorix.CF.Forms.OpenFileDialog()) {
                                        ofd.Dir             = Config.Appearance.Instance.WorkDir;
                                        ofd.SysFont         = Config.Settings.Instance.SysFont;
                                        
                                        if(ofd.ShowDialog() == DialogResult.OK) {
                                                FileOpener(ofd.FullName);
                                                return true;
                                        }
                                }
                        }
                        return false;
                }
                private void FileOpener(string file) {
                        try {
                                // The file is decoded with the current char set. Because detection
                                // is off, a byte-order mark does not switch the encoding.
                                using (StreamReader sr = new StreamReader(file, Config.Appearance.Instance.CurrentEncoding, false)) {
                                        string buffer           = sr.ReadToEnd();
                                        
                                        // The text is set and the state fields are written
                                        // afterwards, so _FileChanged ends up false even if
                                        // setting Text raised the change handler.
                                        this.textBox.Text               = buffer;
                                        this.textBox.GoHome();
                                        
                                        this._File              = file;
                                        // Leaving the about screen: the box becomes editable, so
                                        // PrintText and textChanged start working.
                                        this.textBox.ReadOnly           = false;
                                        this._FileChanged       = false;
                                        // The loaded text starts the undo history.
                                        this.Undo               = buffer;
                                        this.Undo1              = buffer;
                                        
                                        // Only a successful read reaches this point, so failed
                                        // files never enter the recent list.
                                        this.ResentFileMenuListAdd(_File);
                                }
                        }
                        catch (Exception e) {
                                // On failure the text box keeps its previous content, but the
                                // document loses its name, so the next Save asks for a new one.
                                this._File              = "";
                                MessageBox.Show("Can't open file\n" + e.Message, "belneLor");
                        }
                }
                
                /// <summary>
                /// The changed flag is reset only when FileSaver succeeds. A write error leaves the
                /// document marked as changed.
                /// </summary>
                private void FileSave() {
                        // With a known path the file is written in place. Otherwise the user is
                        // asked for a name.
                        if((_File != null) && (_File != "")) {
                                if(FileSaver(_File)) {
                                        this._FileChanged   = false;
                                }
                        } else {
                                this.FileSaveAs();
                        }
                }
                /// <summary>
                /// The &amp;&amp; means FileSaver runs only after OK. The name, the changed flag
                /// and the recent list are updated only when the write also succeeds.
                /// </summary>
                private void FileSaveAs() {
                        using (Lannorix.CF.Forms.SaveFileDialog sfd = new Lannorix.CF.Forms.SaveFileDialog()) {
                                sfd.Dir             = Config.Appearance.Instance.WorkDir;
                                sfd.SysFont         = Config.Settings.Instance.SysFont;
                                
                                if((sfd.ShowDialog() == DialogResult.OK) && FileSaver(sfd.FullName)) {
                                        this._File              = sfd.FullName;
                                        this._FileChanged       = false;
                                        
                                        this.ResentFileMenuListAdd(_File);
                                }
                        }
                }
                private bool FileSaver(string file) {
                        // Always overwrites the whole file (append is false), using the same
                        // current charset that is used for reading. A failed write is shown and
                        // returns false, so the caller does not reset _FileChanged.
                        try {
                                using (StreamWriter sw = new StreamWriter(file, false, Config.Appearance.Instance.CurrentEncoding)) {
                                        sw.Write(textBox.Text);
                                }
                                return true;
                        }
                        catch (Exception e) {
                                MessageBox.Show("Can't save file\n" + e.Message, "belneLor");
                                return false;
                        }
                }
                
                /// <summary>
                /// WindowClose has already saved or dropped the old text and cleared the undo
                /// history. The new document has no name, so the first Save goes to Save As.
                /// </summary>
                private void FileNew() {
                        if(this.WindowClose()) {
                                textBox.Text     = "";
                                textBox.ReadOnly = false;
                                this._File           = "";
                                this._FileChanged    = false;
                        }
                }
                
                /// <summary>
                /// Returns to the read-only about text, the same state as at startup without
                /// arguments.
                /// </summary>
                private void FileClose() {
                        if(this.WindowClose()) {
                                this.textBox.Text   = 
@"Very simple HTML editor.
v 0.7b0
This program is freeware.
© lannorix, 2004-2009.
http://www.lannorix.example/belnelor/

third party components:
FastColoredTextBox
http://www.codeproject.com/KB/edit/FastColoredTextBox_.aspx



";
                                this.textBox.ReadOnly   = true;
                                this._FileChanged   = false;
                                this._File          = "";
                        }
                }

                /// <summary>
                /// Settings are saved only when the user does not cancel the save prompt. Closing
                /// the form by other means asks and saves them through the Closing handler.
                /// </summary>
                private void FileExit() {
                        if(this.WindowClose()) {
                                // Answered here, so the Closing handler does not ask again.
                                this._FileChanged   = false;
                                this.SaveConfigs();
                                Application.Exit();
                        }
                }
                
                /// <summary>
                /// Returns false when the user cancels, or answers Yes and the save does not
                /// happen, and every caller then keeps the current document. Yes saves first and
                /// No drops the changes. Whenever it returns true, the undo history is cleared so
                /// Undo cannot bring back text from the previous document.
                /// </summary>
                private bool WindowClose() {
                        // No leaves retVal true and drops the changes. Yes depends on whether the
                        // save actually happened.
                        bool retVal = true;
                        if(_FileChanged) {
                                DialogResult dlgres = MessageBox.Show("Save changes to the following file?\n" + _File, "belneLor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                                if(dlgres == DialogResult.Yes) {
                                        // FileSave falls back to Save As when there is no file
                                        // name. If that dialog is cancelled or the write fails,
                                        // the text is still changed and the document is kept.
                                        this.FileSave();
                                        retVal = !this._FileChanged;
                                }
                                else
                                if(dlgres == DialogResult.Cancel) {
                                        retVal = false;
                                }
                        }
                        if(retVal) {
                                Undo = "";
                                Undo1 = "";
                        }
                        return retVal;
                }
                #endregion // File operations

                #region Saving Config

                /// <summary>
                /// Closing is cancelled when WindowClose refuses. The appearance settings are saved
                /// whether or not the close goes ahead.
                /// </summary>
                private void MainFormFormClosing(object sender, CancelEventArgs e) {
                        e.Cancel = !this.WindowClose();
                        this.SaveConfigs();
                }
                
                /// <summary>
                /// Persists Config.Appearance.Instance, the object that holds WorkDir, the
                /// recent-file list and the current encoding used above.
                /// </summary>
                private void SaveConfigs() {
                        // save user settings
                        Config.Appearance.Instance.Save();
                }
                #endregion // Saving Config
                
                /// <summary>
                /// Shows the text length, caret offset and selection length, all counted in
                /// characters of textBox.Text.
                /// </summary>
                private void ShowInfo() {
                        string msg  = string.Format("Chars {0}\nCaret {1}\nSelect {2}", 
                                        textBox.Text.Length,
                                        textBox.SelectionStart, 
                                        textBox.SelectionLength);
                        MessageBox.Show(msg, "Info");
                }
                
                /// <summary>
                /// Records an edit only for editable text that differs from Undo, comparing the
                /// whole text each time. For example, with Undo "ab", typing "c" gives Undo1 "ab"
                /// and Undo "abc", and marks the document changed.
                /// </summary>
                private void textChanged(object sender, TextChangedEventArgs e) {
                        if((!this.textBox.ReadOnly) && (Undo != textBox.Text)) {
                                Undo1           = Undo;
                                Undo            = textBox.Text;
                                this._FileChanged   = true;
                        }
                }
                
                /// <summary>
                /// Copies the configured system font to the form, and the background colour, text
                /// font and text colour to the editor. It runs at startup and after the Settings
                /// dialog is accepted.
                /// </summary>
                private void SetSkin() {
                        this.Font               = Config.Settings.Instance.SysFont;
                        textBox.BackColor       = Config.Settings.Instance.BackColor;
                        textBox.Font            = Config.Settings.Instance.TextFont;
                        textBox.ForeColor       = Config.Settings.Instance.TextColor;
                }
        }
        
}
