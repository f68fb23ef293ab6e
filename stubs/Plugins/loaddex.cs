// Stand-in of the loaddex Android plugin (loads the extra dex files of the APK at start-up): there is no
// dex to load on this host, so loading is done as soon as it is asked for.
public static class loaddex
{
	static bool s_init;

	public static void processLoadDex() { s_init = true; }

	public static bool isInit() { return s_init; }
}
