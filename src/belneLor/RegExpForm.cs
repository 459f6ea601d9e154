/*
 * Lets the user try a regular expression against text handed in through String. Execute runs the
 * pattern and lists each match with value, index, length and group count; picking one match lists
 * its groups on the Detail page. Go To on either list stores that row's index and length and
 * closes the form, so the caller reads SelectionStart and SelectionLenght afterwards. A pattern
 * that compiles is kept in Appearance.RegExpPattern, and the constructor puts it back in the box
 * next time.
 */
namespace belneLor
{
	using System;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using System.Drawing;
	using Lannorix.CF.Forms;
	using Lannorix.CF.Drawing;
	using belneLor.Config;


	public class RegExpForm : Form
	{
		#region designer vars
		TextBox textBoxPattern;
		TabControl tabControl1;
		TabPage tabPage1;
		TabPage tabPage2;
		TabPage tabPage3;
		ListView listViewMatches;
		ListView listViewDetail;
		#endregion //designer vars

		#region vars
		/// <summary>
		/// Both flags are read once in the constructor; Resize reuses them, so the pattern box
		/// split stays as it was when the form was built.
		/// </summary>
		bool VGA;
		bool Landscape;
		/// <summary>
		/// Null until Execute succeeds; MatcheDetail indexes into it with the row chosen in
		/// listViewMatches.
		/// </summary>
		MatchCollection _Matches;
		int _SelectionLenght;
		string _String = "";
		/// <summary>
		/// Stays -1 unless Go To picks a row, letting the caller tell a Go To from a plain close.
		/// </summary>
		int _SelectionStart = -1;
		#endregion //vars

		#region designer positions

		Point _tabControl1Location
		{
			get { return new Point(0, 0); }
		}

		Size _tabControl1Size
		{
			get { return ClientSize; }
		}

		Point _textBoxPatternLocation
		{
			get { return new Point(0, 0); }
		}

		Size _textBoxPatternSize
		{
			get
			{
				// Portrait gives the box full width and half height, landscape half width and full
				// height; a 240x268 page gives 240x134 in portrait.
				if (!Landscape)
					return new Size(tabPage1.ClientSize.Width, tabPage1.ClientSize.Height/2);
				else
					return new Size(tabPage1.ClientSize.Width/2, tabPage1.ClientSize.Height);
			}
		}

		Point _listViewMatchesLocation
		{
			get { return new Point(0, 0); }
		}

		Size _listViewMatchesSize
		{
			get { return tabPage2.ClientSize; }
		}

		Point _listViewDetailLocation
		{
			get { return new Point(0, 0); }
		}

		Size _listViewDetailSize
		{
			get { return tabPage3.ClientSize; }
		}

		#endregion //designer positions

		#region constructor

		public RegExpForm()
		{
			// Paired with ResumeLayout at the end, so no layout runs while the controls are added
			// and sized.
			SuspendLayout();

			VGA = Display.VGA;
			if (VGA)
			{
				AutoScaleDimensions = new SizeF(192F, 192F);
				AutoScaleMode = AutoScaleMode.Dpi;
			}

			Landscape = Display.Landscape;

			Font = Settings.Instance.SysFont;

			MainMenu mm = new MainMenu();

			UncommonMenuItem umi = new UncommonMenuItem(MenuActions.RegExExecute, "Execute");
			umi.Click += new EventHandler(umi_Click);
			mm.MenuItems.Add(umi);

			// Action Nothing: a click on this header matches no case in umi_Click.
			UncommonMenuItem umn = new UncommonMenuItem(MenuActions.Nothing, "Edit");

			umi = new UncommonMenuItem(MenuActions.ClipPaste, "Paste");
			umi.Click += new EventHandler(umi_Click);
			umn.MenuItems.Add(umi);
			umi = new UncommonMenuItem(MenuActions.ClipCopy, "Copy");
			umi.Click += new EventHandler(umi_Click);
			umn.MenuItems.Add(umi);
			umi = new UncommonMenuItem(MenuActions.TextSelectAll, "Select All");
			umi.Click += new EventHandler(umi_Click);
			umn.MenuItems.Add(umi);

			mm.MenuItems.Add(umn);

			Menu = mm;

			// 
			// tabControl1
			// 
			tabControl1 = new TabControl();
			tabControl1.Font = Settings.Instance.SysFont;
			// 
			// tabPage1
			// 
			tabPage1 = new TabPage();
			tabPage1.Text = "Pattern";
			// 
			// tabPage2
			// 
			tabPage2 = new TabPage();
			tabPage2.Text = "Matches";
			// 
			// tabPage3
			// 
			tabPage3 = new TabPage();
			tabPage3.Text = "Detail";

			tabControl1.TabPages.Add(tabPage1);
			tabControl1.TabPages.Add(tabPage2);
			tabControl1.TabPages.Add(tabPage3);

			tabControl1.Location = _tabControl1Location;
			tabControl1.Size = _tabControl1Size;

			Controls.Add(tabControl1);

			// 
			// textBoxPattern
			// 
			textBoxPattern = new TextBox();
			textBoxPattern.Multiline = true;
			textBoxPattern.Location = _textBoxPatternLocation;
			textBoxPattern.Size = _textBoxPatternSize;
			textBoxPattern.ScrollBars = ScrollBars.Both;
			// Reading Appearance.Instance loads the appearance file if nothing has loaded it yet.
			textBoxPattern.Text = belneLor.Config.Appearance.Instance.RegExpPattern;
			textBoxPattern.Font = Settings.Instance.TextFont;
			tabPage1.Controls.Add(textBoxPattern);

			// 
			// listViewMatches
			// 
			listViewMatches = new ListView();
			listViewMatches.Location = _listViewMatchesLocation;
			listViewMatches.Size = _listViewMatchesSize;
			listViewMatches.View = View.Details;
			listViewMatches.FullRowSelect = true;
			// Dock Fill sizes the list to its tab page, overriding the Size set above.
			listViewMatches.Dock = DockStyle.Fill;
			listViewMatches.Font = Settings.Instance.SysFont;

			// Widths are fractions of the form width: 240 gives 108, 36, 120 and 48, so each list
			// spans 216.
			int columnWidth1 = (int) (ClientSize.Width*0.45);
			int columnWidth2 = (int) (ClientSize.Width*0.15);
			int columnWidth3 = (int) (ClientSize.Width*0.5);
			int columnWidth4 = (ClientSize.Width/5);

			// Column order must match MatchePattern and umi_Click, which read index from
			// SubItems[1] and length from SubItems[2].
			ColumnHeader columnHeader = new ColumnHeader();
			columnHeader.Text = "Value";
			columnHeader.Width = columnWidth1;
			listViewMatches.Columns.Add(columnHeader);

			columnHeader = new ColumnHeader();
			columnHeader.Text = "Index";
			columnHeader.Width = columnWidth2;
			listViewMatches.Columns.Add(columnHeader);

			columnHeader = new ColumnHeader();
			columnHeader.Text = "Lenght";
			columnHeader.Width = columnWidth2;
			listViewMatches.Columns.Add(columnHeader);

			columnHeader = new ColumnHeader();
			columnHeader.Text = "Count";
			columnHeader.Width = columnWidth2;
			listViewMatches.Columns.Add(columnHeader);

			listViewMatches.SelectedIndexChanged +=
				new EventHandler(listViewMatches_SelectedIndexChanged);

			tabPage2.Controls.Add(listViewMatches);

			// 
			// listViewDetail
			// 
			listViewDetail = new ListView();
			listViewDetail.Location = _listViewDetailLocation;
			listViewDetail.Size = _listViewDetailSize;
			listViewDetail.View = View.Details;
			listViewDetail.FullRowSelect = true;
			listViewDetail.Dock = DockStyle.Fill;
			listViewDetail.Font = Settings.Instance.SysFont;


			columnHeader = new ColumnHeader();
			columnHeader.Text = "Value";
			columnHeader.Width = columnWidth3;
			listViewDetail.Columns.Add(columnHeader);

			columnHeader = new ColumnHeader();
			columnHeader.Text = "Index";
			columnHeader.Width = columnWidth4;
			listViewDetail.Columns.Add(columnHeader);

			columnHeader = new ColumnHeader();
			columnHeader.Text = "Lenght";
			columnHeader.Width = columnWidth4;
			listViewDetail.Columns.Add(columnHeader);

			tabPage3.Controls.Add(listViewDetail);

			// The context menu items reuse umi_Click, so they do the same as the Edit menu items.
			ContextMenu cm = new ContextMenu();

			umi = new UncommonMenuItem(MenuActions.ClipPaste, "Paste");
			umi.Click += new EventHandler(umi_Click);
			cm.MenuItems.Add(umi);
			umi = new UncommonMenuItem(MenuActions.ClipCopy, "Copy");
			umi.Click += new EventHandler(umi_Click);
			cm.MenuItems.Add(umi);
			umi = new UncommonMenuItem(MenuActions.TextSelectAll, "Select All");
			umi.Click += new EventHandler(umi_Click);
			cm.MenuItems.Add(umi);
			textBoxPattern.ContextMenu = cm;

			ContextMenu cm1 = new ContextMenu();

			umi = new UncommonMenuItem(MenuActions.RegExGoToMatches, "Go To");
			umi.Click += new EventHandler(umi_Click);
			cm1.MenuItems.Add(umi);
			listViewMatches.ContextMenu = cm1;

			ContextMenu cm2 = new ContextMenu();

			umi = new UncommonMenuItem(MenuActions.RegExGoToDetail, "Go To");
			umi.Click += new EventHandler(umi_Click);
			cm2.MenuItems.Add(umi);
			listViewDetail.ContextMenu = cm2;


			Resize += new EventHandler(RegExpForm_Resize);

			ResumeLayout();

		}

		#region event handlers

		private void listViewMatches_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Acts only on one selected row; losing the selection leaves the previous details on
			// the Detail page.
			if (((ListView) sender).SelectedIndices.Count == 1)
			{
				int ind = ((ListView) sender).SelectedIndices[0];
				if (ind >= 0)
				{
					MatcheDetail(ind);
				}
			}
		}

		private void umi_Click(object sender, EventArgs e)
		{
			// The cast assumes every subscribed sender is an UncommonMenuItem, which holds for all
			// items built in the constructor.
			switch (((UncommonMenuItem) sender).Action)
			{
					#region view
				case MenuActions.RegExExecute:
					MatchePattern();
					break;
					#endregion //view
					#region edit

				case MenuActions.ClipPaste:
					IDataObject iData = Clipboard.GetDataObject();
					if (iData.GetDataPresent(DataFormats.UnicodeText))
					{
						// Assigning SelectedText replaces the current selection, or inserts at the
						// caret if nothing is selected.
						textBoxPattern.SelectedText = (string) iData.GetData(DataFormats.UnicodeText);
					}
					break;

				case MenuActions.ClipCopy:
					Clipboard.SetDataObject(textBoxPattern.SelectedText);
					break;

				case MenuActions.TextSelectAll:
					textBoxPattern.SelectionStart = 0;
					textBoxPattern.SelectionLength = textBoxPattern.Text.Length;
					break;

					#endregion //edit

				case MenuActions.RegExGoToMatches:
					if (listViewMatches.SelectedIndices.Count == 1)
					{
						// Index and length are parsed back from the row text that MatchePattern
						// wrote; Close then ends the form so the caller can read them.
						_SelectionStart = Convert.ToInt32(listViewMatches.Items[listViewMatches.SelectedIndices[0]].SubItems[1].Text);
						_SelectionLenght = Convert.ToInt32(listViewMatches.Items[listViewMatches.SelectedIndices[0]].SubItems[2].Text);
						Close();
					}
					break;

				case MenuActions.RegExGoToDetail:
					if (listViewDetail.SelectedIndices.Count == 1)
					{
						// Same as for matches, but for one group of the chosen match.
						_SelectionStart = Convert.ToInt32(listViewDetail.Items[listViewDetail.SelectedIndices[0]].SubItems[1].Text);
						_SelectionLenght = Convert.ToInt32(listViewDetail.Items[listViewDetail.SelectedIndices[0]].SubItems[2].Text);
						Close();
					}
					break;
			}
		}

		/// <summary>
		/// Recomputes the layout from the current ClientSize and the Landscape value captured in
		/// the constructor.
		/// </summary>
		private void RegExpForm_Resize(object sender, EventArgs e)
		{
			tabControl1.Location = _tabControl1Location;
			tabControl1.Size = _tabControl1Size;

			textBoxPattern.Location = _textBoxPatternLocation;
			textBoxPattern.Size = _textBoxPatternSize;

			listViewMatches.Location = _listViewMatchesLocation;
			listViewMatches.Size = _listViewMatchesSize;

			listViewDetail.Location = _listViewDetailLocation;
			listViewDetail.Size = _listViewDetailSize;
		}

		#endregion //event handlers
		#endregion //constructor


		#region functions

		/// <summary>
		/// Text the pattern runs against; it starts empty, so Execute without setting it finds
		/// matches only for patterns that match an empty string.
		/// </summary>
		public string String
		{
			get { return _String; }
			set { _String = value; }
		}

		private void MatchePattern()
		{
			// Cleared first, so an invalid pattern leaves both lists empty rather than showing
			// stale rows.
			listViewMatches.Items.Clear();
			listViewDetail.Items.Clear();
			try
			{
				// Regex throws ArgumentException for a malformed pattern; the catch shows its
				// message and the pattern is not saved.
				Regex r = new Regex(this.textBoxPattern.Text);
				_Matches = r.Matches(_String);

				listViewMatches.Items.Clear();
				ListViewItem lvi;
				foreach (Match m in _Matches)
				{
					lvi = new ListViewItem(m.Value);
					lvi.SubItems.Add(m.Index.ToString());
					lvi.SubItems.Add(m.Length.ToString());
					// Groups.Count includes group 0, the whole match, so a pattern without groups
					// shows 1.
					lvi.SubItems.Add(m.Groups.Count.ToString());
					listViewMatches.Items.Add(lvi);
				}

				// Stored only in memory here; it reaches the file only if Appearance.Save is
				// called.
				belneLor.Config.Appearance.Instance.RegExpPattern = textBoxPattern.Text;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "RegExp Error");
			}
		}

		private void MatcheDetail(int ind)
		{
			listViewDetail.Items.Clear();
			// Group 0 comes first and repeats the whole match; later rows follow group numbers.
			for (int i = 0; i < _Matches[ind].Groups.Count; i++)
			{
				ListViewItem lvi = new ListViewItem(_Matches[ind].Groups[i].Value);
				lvi.SubItems.Add(_Matches[ind].Groups[i].Index.ToString());
				lvi.SubItems.Add(_Matches[ind].Groups[i].Length.ToString());
				listViewDetail.Items.Add(lvi);
			}
		}
		#endregion //functions

		/// <summary>
		/// -1 until Go To is chosen; SelectionLenght is 0 in that case.
		/// </summary>
		public int SelectionStart
		{
			get { return _SelectionStart; } 
		}

		public int SelectionLenght
		{
			get { return _SelectionLenght; } 
		}

	}
}
