using System.Text;

/// <summary>
/// What the device tells the game: the app's version, and text conversion for strings that
/// come from native code.
/// </summary>
public static class DeviceMemory
{
	static DeviceMemory()
	{
		// Shift JIS is not built into .NET; the code-page provider adds it.
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
	}

	/// <summary>The version the app is built as (URLDefine.APP_VER).</summary>
	public static string BundleVersion()
	{
		return URLDefine.APP_VER;
	}

	/// <summary>
	/// Text that carries Shift JIS bytes, one byte a character as native code hands it over, read
	/// as the characters those bytes stand for. ASCII text stays as it is.
	/// </summary>
	public static string TextShiftJIS_UTF8(string text)
	{
		byte[] bytes = Encoding.Latin1.GetBytes(text);
		return Encoding.GetEncoding("shift_jis").GetString(bytes);
	}
}
