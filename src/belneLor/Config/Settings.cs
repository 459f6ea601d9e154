/*
 * Stores display settings (system and text fonts, text and background colors, default charset) as
 * a lazily created singleton serialized to Variables.ConfigFile. Font and Color are marked
 * XmlIgnore and rebuilt from plain fields, so the XML only holds font names, sizes and integer
 * color channels. Instance loads the file on first read under lockFlag and falls back to defaults
 * on any failure; Reload drops the cached object, Save writes it, and NewConfig swaps in a
 * replacement.
 */
using System.Xml.Serialization;
using System.IO;
using System.Drawing;

namespace belneLor.Config
{
	public class Settings
	{
		#region vars

		private string _SysFontName = "Tahoma";
		private float _SysFontSize = 9.0f;

		private string _TextFontName = "Tahoma";
		private float _TextFontSize = 9.0f;

		/// <summary>
		/// Channels are kept as ints so XmlSerializer can write them through the public
		/// TextColorR/G/B properties; defaults give black text on a white background.
		/// </summary>
		private int TextColor_R = 0;
		private int TextColor_G = 0;
		private int TextColor_B = 0;

		private int BackColor_R = 255;
		private int BackColor_G = 255;
		private int BackColor_B = 255;

		/// <summary>
		/// 0 selects the Default charset item; any other value is compared with the int of each
		/// charset.xml entry, which SettingsLoad passes to Encoding.GetEncoding as a code page.
		/// </summary>
		private int _DefaultCharSet = 0;

		private static Settings instance;

		#endregion //vars

		#region prop

		public string SysFontName
		{
			get { return _SysFontName; }
			set { _SysFontName = value; }
		}

		public float SysFontSize
		{
			get { return _SysFontSize; }
			set { _SysFontSize = value; }
		}

		[XmlIgnore]
		public Font SysFont
		{
			// Builds a new Font on every read, always in regular style.
			get { return new Font(_SysFontName, _SysFontSize, FontStyle.Regular); }
			set
			{
				// Only name and size are kept, so any bold or italic style on the assigned font is
				// lost.
				_SysFontName = value.Name;
				_SysFontSize = value.Size;
			}
		}

		public string TextFontName
		{
			get { return _TextFontName; }
			set { _TextFontName = value; }
		}

		public float TextFontSize
		{
			get { return _TextFontSize; }
			set { _TextFontSize = value; }
		}

		[XmlIgnore]
		public Font TextFont
		{
			get { return new Font(_TextFontName, _TextFontSize, FontStyle.Regular); }
			set
			{
				_TextFontName = value.Name;
				_TextFontSize = value.Size;
			}
		}

		[XmlIgnore]
		public Color TextColor
		{
			// Color.FromArgb with three values gives alpha 255 and throws ArgumentException if a
			// channel loaded from XML lies outside 0 to 255.
			get { return Color.FromArgb(TextColor_R, TextColor_G, TextColor_B); }
			set
			{
				TextColor_R = value.R;
				TextColor_G = value.G;
				TextColor_B = value.B;
			}
		}

		public int TextColorR
		{
			get { return TextColor_R; }
			set { TextColor_R = value; }
		}

		public int TextColorG
		{
			get { return TextColor_G; }
			set { TextColor_G = value; }
		}

		public int TextColorB
		{
			get { return TextColor_B; }
			set { TextColor_B = value; }
		}

		[XmlIgnore]
		public Color BackColor
		{
			get { return Color.FromArgb(BackColor_R, BackColor_G, BackColor_B); }
			set
			{
				BackColor_R = value.R;
				BackColor_G = value.G;
				BackColor_B = value.B;
			}
		}

		public int BackColorR
		{
			get { return BackColor_R; }
			set { BackColor_R = value; }
		}

		public int BackColorG
		{
			get { return BackColor_G; }
			set { BackColor_G = value; }
		}

		public int BackColorB
		{
			get { return BackColor_B; }
			set { BackColor_B = value; }
		}

		public int DefaultCharSet
		{
			get { return _DefaultCharSet; }
			set { _DefaultCharSet = value; }
		}


		[XmlIgnore]
		public static Settings Instance
		{
			get
			{
				lock (lockFlag)
				{
					if (instance == null)
					{
						try
						{
							// On failure the catch below yields the defaults above, such as Tahoma
							// 9 and black on white.
							using (FileStream fa = new FileStream(Variables.ConfigFile, FileMode.Open))
							{
								XmlSerializer xs = new XmlSerializer(typeof (Settings));
								instance = (Settings) xs.Deserialize(fa);
							}
						}
						catch
						{
							instance = new Settings();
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
			using (FileStream fs = new FileStream(Variables.ConfigFile, FileMode.Create))
			{
				XmlSerializer xs = new XmlSerializer(typeof (Settings));
				xs.Serialize(fs, this);
			}
		}

		public static Settings GetClone()
		{
			// Every field is a string, float or int, so this shallow copy can be edited without
			// touching the live settings until NewConfig installs it. Instance must have been read
			// first, or the field is still null.
			return (Settings) instance.MemberwiseClone();
		}

		public static void NewConfig(Settings cfg)
		{
			instance = cfg;
		}

		#endregion //public methods

		#region lock & thread safe
		static object lockFlag = new object();
		#endregion //lock & thread safe


	}
}
