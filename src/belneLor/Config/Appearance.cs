/*
 * Holds per-user working state (recent files, work folder, last regex pattern, current encoding)
 * as a lazily created singleton stored as XML in Variables.AppearanceFile. Instance deserializes
 * the file on first read under lockFlag and falls back to defaults if opening or parsing fails;
 * Save writes an object back in full, Reload clears the cached object so the next Instance read
 * loads the file again, and NewConfig replaces the cached object outright.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;

namespace belneLor.Config
{
	public class Appearance
	{
		#region vars

		private static Appearance instance;
		private List<string> _ResentFileList = new List<string>();
		private string _WorkDir = "\\My Documents";
		private string _RegExpPattern = "";
		private Encoding _CurrentEncoding = Encoding.Default;

		#endregion //vars

		#region prop
		public List<string> ResentFileList
		{
			get { return _ResentFileList; }
			set { _ResentFileList = value; }
		}

		public string WorkDir
		{
			get { return _WorkDir; }
			set { _WorkDir = value; }
		}

		public string RegExpPattern
		{
			get { return _RegExpPattern; }
			set { _RegExpPattern = value; }
		}

		/// <summary>
		/// Marked XmlIgnore, so every load starts at Encoding.Default; SettingsLoad sets it from
		/// the charset list.
		/// </summary>
		[XmlIgnore]
		public Encoding CurrentEncoding
		{
			get { return _CurrentEncoding; }
			set { _CurrentEncoding = value; }
		}

		[XmlIgnore]
		public static Appearance Instance
		{
			get
			{
				lock (lockFlag)
				{
					if (instance == null)
					{
						try
						{
							using (FileStream fa = new FileStream(Variables.AppearanceFile, FileMode.Open))
							{
								XmlSerializer xs = new XmlSerializer(typeof (Appearance));
								instance = (Appearance) xs.Deserialize(fa);
							}
						}
						catch
						{
							// Any failure, such as a missing file or malformed XML, yields
							// defaults silently.
							instance = new Appearance();
						}
					}
					return instance;
				}
			}
		}

		#endregion //prop

		#region public methods

		public static void Reload()
		{
			instance = null;
		}

		public void Save()
		{
			using (FileStream fs = new FileStream(Variables.AppearanceFile, FileMode.Create))
			{
				XmlSerializer xs = new XmlSerializer(typeof (Appearance));
				xs.Serialize(fs, this);
			}
		}

		public static Appearance GetClone()
		{
			// Reads the field directly, so Instance must have been read first or this throws
			// NullReferenceException. The copy is shallow, so it shares the same ResentFileList
			// with the original.
			return (Appearance) instance.MemberwiseClone();
		}

		public static void NewConfig(Appearance cfg)
		{
			instance = cfg;
		}

		#endregion //public methods

		#region lock & thread safe
		static object lockFlag = new object();
		#endregion //lock & thread safe
	}
}
