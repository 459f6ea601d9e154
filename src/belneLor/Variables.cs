using System.IO;
using System.Reflection;

namespace belneLor
{
	public class Variables
	{
		#region vars

		/// <summary>
		/// Location is the local path of the assembly; its folder holds every settings and list file.
		/// </summary>
		public static string Apppath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		public static string ConfigFile = Path.Combine(Apppath, "config.xml");
		public static string AppearanceFile = Path.Combine(Apppath, "appearance.xml");

		public const string About = "Very simple HTML editor.\r\n" +
			"v 0.7b0\r\n" +
			"This program is freeware.\r\n" +
			"© lannorix, 2004-2009.\r\n" +
			"http://www.editor-home.example/htmleditor/\r\n" +
			"\r\n" +
			"third party components:\r\n" +
			"FastColoredTextBox\r\n" +
			"http://www.codeproject.com/KB/edit/FastColoredTextBox_.aspx";

		public const string FormTitle = "belneLor";
		public const string Slogan = "";
		#endregion //vars

		public const string StartDir = @"\My Documents";
	}
}
