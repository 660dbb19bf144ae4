/// <summary>
/// Protocol names and packet keys; each constant is the text the server sends, which is its own name.
/// </summary>
public static class StringTable
{
	// reply names
	public const string SC_ENCHANT = "SC_ENCHANT";
	/// <summary>
	/// Reply names run in case-insensitive alphabetical order, so a new one goes in at its place in
	/// that order, and its text must match the server's spelling exactly, underscores included.
	/// </summary>
	public const string SC_ENCHANT_FAIL = "SC_ENCHANT_FAIL";
	public const string SC_EVOLUTION = "SC_EVOLUTION";
	public const string SC_EVOLUTION_FAIL = "SC_EVOLUTION_FAIL";
	public const string SC_HELLO_INFO = "SC_HELLO_INFO";
	public const string SC_HEROINFO = "SC_HEROINFO";
	public const string SC_HERO_EXP = "SC_HERO_EXP";
	public const string SC_HERO_EXP_FAIL = "SC_HERO_EXP_FAIL";
	public const string SC_HERO_FLOOR = "SC_HERO_FLOOR";
	public const string SC_HERO_FLOOR_POP = "SC_HERO_FLOOR_POP";
	public const string SC_HERO_HOLD = "SC_HERO_HOLD";
	public const string SC_HERO_ITEM = "SC_HERO_ITEM";
	public const string SC_HERO_MIX = "SC_HERO_MIX";
	/// <summary>
	/// Each _FAIL name here is its base reply name with _FAIL added, as with SC_HERO_EXP and
	/// SC_HERO_EXP_FAIL.
	/// </summary>
	public const string SC_HERO_SK_UP = "SC_HERO_SK_UP";
	public const string SC_HERO_SK_UP_FAIL = "SC_HERO_SK_UP_FAIL";

	// packet keys (case matters: Floor/FLOOR, Handle/HANDLE, NEXP/NExp are different keys)
	public const string ASLOT = "ASLOT";
	public const string BASE = "BASE";
	public const string BUP = "BUP";
	public const string CR = "CR";
	/// <summary>
	/// Exp sits among the upper-case keys because the keys are sorted ignoring case, as are Floor,
	/// Handle, Limit and NExp.
	/// </summary>
	public const string Exp = "Exp";
	public const string FLOOR = "FLOOR";
	public const string FOOD = "FOOD";
	public const string Floor = "Floor";
	public const string GOLD = "GOLD";
	public const string HANDLE = "HANDLE";
	public const string HEXP = "HEXP";
	public const string HINFO = "HINFO";
	public const string HLV = "HLV";
	public const string Handle = "Handle";
	public const string ID = "ID";
	public const string LV = "LV";
	public const string Limit = "Limit";
	public const string MATERIAL = "MATERIAL";
	public const string MHANDLE = "MHANDLE";
	public const string NEXP = "NEXP";
	public const string NExp = "NExp";
	public const string REASON = "REASON";
	public const string RS = "RS";
	public const string SKILL = "SKILL";
	public const string SKLV = "SKLV";
	public const string SUCC = "SUCC";
	public const string Sk = "Sk";
	/// <summary>
	/// SkLV and SKLV differ only in case, so they are two separate keys, just like the pairs named
	/// above.
	/// </summary>
	public const string SkLV = "SkLV";
	public const string THANDLE = "THANDLE";
	public const string TIME = "TIME";
	public const string USKILL = "USKILL";
	public const string USKLV = "USKLV";
}
