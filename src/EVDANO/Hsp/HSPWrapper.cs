/*
 * Enums naming Android markets, iOS markets and log levels.
 */
namespace EVDANO.Hsp
{
	public enum HSPAndroidMarkets
	{
		GOOGLE,
		TSTORE,
		/// <summary>
		/// C# identifiers cannot start with a digit, hence the underscore.
		/// </summary>
		_360,
		BAIDU,
		XIAOMI,
		UC,
		BILIBILI,
		FLYME,
		_37,
		RAKUTEN,
	}
	public enum HSPIOSMarkets
	{
		APPLE,
		_91,
	}

	public enum LogLevelType
	{
		DEBUG,
		INFO,
		WARN,
		ERROR,
		NONE,
	}
}
