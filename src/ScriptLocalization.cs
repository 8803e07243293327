/*
 * The localized strings the scripts use by name.
 */
public static class ScriptLocalization {
	public const string seconds = "seconds";
	public const string warning = "WARNING";
	public const string cancel = "CANCEL";
	public const string reset = "RESET";
	public const string ok = "OK";
}
