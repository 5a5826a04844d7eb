/// <summary>
/// Supported locales by index; MAX_LOCALE equals the count of five, for bounds.
/// </summary>
public enum LocaleType
{
	EN	= 0,
	SE	= 1,
	DK	= 2,
	NO	= 3,
	DE	= 4, // GERMANY
	MAX_LOCALE
}
