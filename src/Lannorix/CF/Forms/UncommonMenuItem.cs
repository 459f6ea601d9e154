/*
 * Defines a menu item that carries a MenuActions value and an integer Metka next to its text, so
 * one shared Click handler can switch on Action and read Metka instead of comparing item captions.
 * MenuActions lists the actions those handlers switch on; an item built with Nothing matches no
 * case, which suits submenu headers such as Edit.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Lannorix.CF.Forms
{
	internal enum MenuActions
	{
		Nothing = 0, 
		ClipCopy = 1, 
		ClipPaste = 2, 
		ClipCut = 3, 
		Undo = 4,
		TextSelectAll = 5, 
		ClipRing = 6, 
		About = 7, 
		FileOpen = 8, 
		FileNew = 9, 
		FileSave = 10, 
		FileSaveAs = 11, 
		FileClose = 12, 
		FileRing = 13,
		FromTemplate = 14, 
		Exit = 15, 
		GMTag = 16, 
		GMBBCode = 17, 
		GMAttribute = 18, 
		Block = 19, 
		Info = 20, 
		RegExpForm = 21, 
		RegExExecute = 22, 
		RegExGoToMatches = 23, 
		RegExGoToDetail = 24, 
		CharSet = 25, 
		TagOpen = 26, 
		TagClose = 27, 
		WordWrap = 28, 
		Options = 29, 
		TextFont = 30, 
		SysFont = 31, 
		TextColor = 32, 
		BackColor = 33, 
		ColorLang = 34, 
		ColorLangCs = 35, 
		ColorLangHtml = 36, 
		ColorLangPhp = 37, 
		ColorLangSql = 38, 
		ColorLangCust = 39, 
		LineNumber = 40
	}

	internal class UncommonMenuItem : MenuItem
	{
		#region private vars

		private int metka;
		private MenuActions action;
		#endregion //private vars
		#region constructor

		/// <summary>
		/// Metka is used as a number, for example a code page for charset items; this constructor
		/// sets it along with the action and caption.
		/// </summary>
		public UncommonMenuItem(MenuActions act, int metk, string str)
		{
			action = act;
			metka = metk;
			Text = str;
		}

		/// <summary>
		/// Leaves Metka at 0.
		/// </summary>
		public UncommonMenuItem(MenuActions act, string str)
		{
			action = act;
			Text = str;
		}

		#endregion //constructor

		#region properties

		public MenuActions Action
		{
			get { return action; }
			set { action = value; }
		}

		public int Metka
		{
			get { return metka; }
			set { metka = value; }
		}

		#endregion //properties
	}
}
