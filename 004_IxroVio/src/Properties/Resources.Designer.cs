using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace IxroVio.Properties;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
[CompilerGenerated]
internal class Resources
{
	private static ResourceManager resourceMan;

	private static CultureInfo resourceCulture;

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal static ResourceManager ResourceManager
	{
		get
		{
			if (resourceMan == null)
			{
				resourceMan = new ResourceManager("IxroVio.Properties.Resources", typeof(Resources).Assembly);
			}
			return resourceMan;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal static CultureInfo Culture
	{
		get
		{
			return resourceCulture;
		}
		set
		{
			resourceCulture = value;
		}
	}

	internal static Bitmap cash => (Bitmap)ResourceManager.GetObject("cash", resourceCulture);

	internal static Bitmap SelviDex => (Bitmap)ResourceManager.GetObject("SelviDex", resourceCulture);

	internal static Bitmap nfc => (Bitmap)ResourceManager.GetObject("nfc", resourceCulture);

	internal static Bitmap png_cccd => (Bitmap)ResourceManager.GetObject("png_cccd", resourceCulture);

	internal static Bitmap png_logout => (Bitmap)ResourceManager.GetObject("png_logout", resourceCulture);

	internal static Bitmap png_luot => (Bitmap)ResourceManager.GetObject("png_luot", resourceCulture);

	internal static Bitmap png_luots => (Bitmap)ResourceManager.GetObject("png_luots", resourceCulture);

	internal static Bitmap png_report => (Bitmap)ResourceManager.GetObject("png_report", resourceCulture);

	internal static Bitmap png_search => (Bitmap)ResourceManager.GetObject("png_search", resourceCulture);

	internal static Bitmap png_setting => (Bitmap)ResourceManager.GetObject("png_setting", resourceCulture);

	internal static Bitmap png_ticket_plus => (Bitmap)ResourceManager.GetObject("png_ticket_plus", resourceCulture);

	internal static Bitmap png_ve => (Bitmap)ResourceManager.GetObject("png_ve", resourceCulture);

	internal static Bitmap shift => (Bitmap)ResourceManager.GetObject("shift", resourceCulture);

	internal static Bitmap thenfc => (Bitmap)ResourceManager.GetObject("thenfc", resourceCulture);

	internal Resources()
	{
	}
}
