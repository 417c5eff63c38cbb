// Stand-in for NGUI's Localization (UI library): there is no language data, so a key is its own text.
public static class Localization
{
	public static string Localize(string key, bool logMissing)
	{
		return key;
	}
}
