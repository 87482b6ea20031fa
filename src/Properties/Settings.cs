using System.Configuration;
using System.Drawing;

namespace Trados_Sneaker.Properties
{
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		/// <summary>
		/// Main's location, bound in Main.Designer.cs and saved when Main closes.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("0, 0")]
		public Point Location
		{
			get { return (Point)this["Location"]; }
			set { this["Location"] = value; }
		}
	}
}
