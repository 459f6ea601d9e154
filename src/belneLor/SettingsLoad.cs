/*
 * Rebuilds two menus of the main form from XML files in the program folder. The charset menu gets
 * a Default item with Metka 0 followed by one item per charset/encoding entry whose int
 * Encoding.GetEncoding accepts; the entry equal to Settings.DefaultCharSet is checked and becomes
 * Appearance's CurrentEncoding. The insert menu gets one submenu per file groupa.xml to groupz.xml
 * whose root has type tag, bbcode or attribute, holding one item per tag element. Broken entries
 * or files are skipped silently, so a bad file never stops the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Lannorix.CF.Forms;
using belneLor.Config;
using System.Text;

namespace belneLor
{
	public class SettingsLoad : IDisposable
	{
		#region IDisposable Members

		public void Dispose()
		{

		}

		#endregion

		public static void SettingsLoadTo(MainForm forma)
		{
			// Caption prefix per action; the file type attribute reads "attribute" while the
			// caption says "attributes".
			Dictionary<MenuActions, string> menuType = new Dictionary<MenuActions, string>();
			menuType.Add(MenuActions.GMAttribute, "attributes");
			menuType.Add(MenuActions.GMBBCode, "bbcode");
			menuType.Add(MenuActions.GMTag, "tag");

			forma._menuCharSet.MenuItems.Clear();

			UncommonMenuItem umi;

			umi = new UncommonMenuItem(MenuActions.CharSet, 0, "Default");
			umi.Click += new EventHandler(forma.MenuItemClick);
			if (Settings.Instance.DefaultCharSet == 0)
				umi.Checked = true;
			forma._menuCharSet.MenuItems.Add(umi);

			try
			{
				XmlDocument xd = new XmlDocument();
				// With no resolver, external DTDs and entities in the file are not fetched.
				xd.XmlResolver = null;
				xd.Load(Path.Combine(Variables.Apppath, "charset.xml"));
				XmlNodeList nl = xd.SelectNodes("charset/encoding");
				foreach (XmlNode n in nl)
				{
					try
					{
						// A non-numeric int or an unknown code page throws here, and the inner
						// catch skips just that entry; a missing charset.xml lands in the outer
						// catch and leaves only Default.
						int iv = Convert.ToInt32(n.SelectSingleNode("int").InnerText);
						Encoding enc = Encoding.GetEncoding(iv);
						umi = new UncommonMenuItem(MenuActions.CharSet, iv, n.SelectSingleNode("name").InnerText);
						umi.Click += new EventHandler(forma.MenuItemClick);
						// If DefaultCharSet matches no entry, no item is checked and
						// CurrentEncoding keeps its current value.
						if (iv == Settings.Instance.DefaultCharSet)
						{
							umi.Checked = true;
							belneLor.Config.Appearance.Instance.CurrentEncoding = enc;
						}
						forma._menuCharSet.MenuItems.Add(umi);
					}
					catch
					{
					}
				}
			}
			catch
			{
			}

			forma._menuInsert.MenuItems.Clear();
			// Letters are tried in order a to z, so submenus appear in file-letter order.
			for (char def = 'a'; def <= 'z'; def++)
			{
				string bookmarkfile = Path.Combine(Variables.Apppath, "group" + def + ".xml");
				if (File.Exists(bookmarkfile))
				{
					try
					{
						XmlDocument xd = new XmlDocument();
						xd.XmlResolver = null;
						xd.Load(bookmarkfile);
						XmlNode group = xd.SelectSingleNode("group");
						MenuActions act = MenuActions.Nothing;
						MenuItem groupmenu = new MenuItem();

						// A missing type attribute throws and the file is skipped; an unknown type
						// leaves act as Nothing, and the check below drops the file.
						switch (group.Attributes["type"].Value)
						{
							case "tag":
								{
									act = MenuActions.GMTag;
									break;
								}
							case "bbcode":
								{
									act = MenuActions.GMBBCode;
									break;
								}
							case "attribute":
								{
									act = MenuActions.GMAttribute;
									break;
								}
						}

						if (act != MenuActions.Nothing)
						{
							// For example, type "bbcode" with name "Quotes" gives the caption
							// "bbcode Quotes".
							groupmenu.Text = menuType[act] + " " + group.Attributes["name"].Value;

							//лавируем по выбранному узлу
							XmlNodeList taglist = group.SelectNodes("tag");
							foreach (XmlNode tag in taglist)
							{
								// The tag text becomes the item caption; the item carries the
								// group action and Metka 0.
								umi = new UncommonMenuItem(act, tag.InnerText);
								umi.Click += new EventHandler(forma.MenuItemClick);
								groupmenu.MenuItems.Add(umi);
							}
							forma._menuInsert.MenuItems.Add(groupmenu);
						}
					}
					catch
					{
					}
				}
			}
		}
	}
}
