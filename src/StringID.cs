/// <summary>
/// Holds the numeric ids of UI text entries as int constants, grouped by purpose with blank lines,
/// so code can refer to a message by name rather than by number. Because these are const fields,
/// their values are copied into every caller when it compiles, so a changed number only takes
/// effect in code rebuilt against this class. The ids are not ordered by declaration and have gaps,
/// and no two constants share a value, so a new id has to be checked against all existing ones.
/// </summary>
public class StringID
{
    public const int GOLD_BLANK = 1002;
    public const int FOOD_BLANK = 1003;
    public const int EXP_BLANK = 1004;
    public const int MOBILITY_BLANK = 1005;
    public const int LEVEL_BLANK = 1006;

	/// <summary>
	/// This group is not sequential. BUILD_FLOOR and ASK_IF_BUILD_FLOOR are distinct ids even
	/// though their notes read alike.
	/// </summary>
	public const int ASK_IF_BUILD_FLOOR = 1038;		// 바닥 건설
	public const int CONFIRM_BLANK = 1053;
	public const int START_BLANK = 1067;
	public const int SUMMON_BLANK = 1165;
	public const int BUILD_FLOOR = 1849;		// 바닥 건설
	
	/// <summary>
	/// CANCEL_BLANK at 1122 sits below the 1849 declared just above it, so the order in the file
	/// says nothing about the values.
	/// </summary>
	public const int CANCEL_BLANK = 1122;
    public const int REACHED_MAX_LEVEL_RED = 1124;
    public const int REACHED_MAX_ENCHANT_RED = 1126;
    public const int NOT_ENOUGH_GOLD = 1128;

	/// <summary>
	/// Stat label ids in the 1681 to 1687 range. 1682 and 1684 are not used here, and DEFENSE
	/// (1683) is declared after CRIT_BLANK (1685).
	/// </summary>
	public const int ATTACK = 1681;
	public const int CRIT_BLANK = 1685;
	public const int DEFENSE = 1683;
	public const int ATTACK_SPEED = 1686;
	public const int MOVE_SPEED = 1687;

	/// <summary>
	/// ATTACK_BLANK (1869) is a separate id from ATTACK (1681), just as CRIT_BLANK (1685) is
	/// separate from CRIT (5021).
	/// </summary>
	public const int ATTACK_BLANK = 1869;		// 공격력
	public const int DONT_REACH_EVOLUTION_CONDITIONS = 1883;
	public const int BACK = 1890;

	/// <summary>
	/// Ten consecutive ids, from 1892 for VIP_1 through 1901 for VIP_10, so VIP level n from 1 to
	/// 10 maps to 1891 + n.
	/// </summary>
	public const int VIP_1_BOX_NOTICE = 1892;
	public const int VIP_2_BOX_NOTICE = 1893;
	public const int VIP_3_BOX_NOTICE = 1894;
	public const int VIP_4_BOX_NOTICE = 1895;
	public const int VIP_5_BOX_NOTICE = 1896;
	public const int VIP_6_BOX_NOTICE = 1897;
	public const int VIP_7_BOX_NOTICE = 1898;
	public const int VIP_8_BOX_NOTICE = 1899;
	public const int VIP_9_BOX_NOTICE = 1900;
	public const int VIP_10_BOX_NOTICE = 1901;

	/// <summary>
	/// NO_HERO_MATERIAL_CARD (1881) and NO_GEAR_MATERIAL_CARD (2062) are far apart despite their
	/// paired names.
	/// </summary>
	public const int NO_HERO_MATERIAL_CARD = 1881;
	public const int NO_GEAR_MATERIAL_CARD = 2062;
	public const int FIGHTING_CAPACITY = 2129;		// 전투력

	public const int NO_GEAR_MAT_RED = 2170;		// 필요한 기어강화 재료가 모자랍니다.
	public const int NO_ENOUGH_GOLD_RED = 2171;		// 골드가 모자랍니다.
	public const int NO_ENOUGH_FOOD_RED = 2172;		// 식량이 모자랍니다.

	/// <summary>
	/// The ids from 5000 to 5099 form one block filled in declaration order, except for the EASY
	/// and HARD pair below.
	/// </summary>
	public const int VERY_SLOW = 5000;
	public const int SLOW = 5001;
	public const int NORMAL = 5002;
	public const int FAST = 5003;
	public const int VERY_FAST = 5004;
	public const int INFLUENCE = 5005;
	public const int PROFESSION = 5006;
	public const int SHIELD_TIME = 5007;

	public const int DEFENSIVE_HERO = 5008;
	public const int DEFENSIVE_GEAR = 5009;
	public const int INVASIVE_HERO = 5010;
	public const int CRISTAL = 5011;
	public const int COUPON = 5012;
	public const int GOLD = 5013;
	public const int FOOD = 5014;
	public const int MOBILITY = 5015;
	public const int STAMINA = 5016;

	public const int RECOVER_TIME = 5017;
	public const int RECOVER_FULLY = 5018;
	public const int FULL = 5019;

	public const int LIFE = 5020;
	public const int CRIT = 5021;

	public const int RACE_DESCRIPTION_RED_ARROW = 5022;
	public const int RACE_DESCRIPTION_BLACK_ARROW = 5023;
	public const int RACE_DESCRIPTION_NO_ARROW = 5024;

	public const int LIFE_HELP_DESCRIPTION = 5025;
	public const int ATTACK_HELP_DESCRIPTION = 5026;
	public const int DEFENSE_HELP_DESCRIPTION = 5027;
	public const int CRIT_HELP_DESCRIPTION = 5028;
	public const int ATTACK_SPEED_HELP_DESCRIPTION = 5029;
	public const int MOVE_SPEED_HELP_DESCRIPTION = 5030;

	public const int DAILY_GIFT = 5031;
	public const int CRISTAL_DRAW = 5032;
	public const int COUPON_DRAW = 5033;

	public const int VIP_LEVEL_UP_DISCOUNT = 5034;
	public const int VIP_DISCOUNT_NOTICE_PART_1 = 5035;
	public const int VIP_DISCOUNT_NOTICE_PART_2 = 5036;

	public const int VIP_MULTIPLE_REWARDS_NOTICE = 5037;
	public const int MULTIPLE_REWARDS = 5038;

	public const int VIP_MUTIPLE_REWARDS_HELP = 5039;
	public const int VIP_MUTIPLE_REWARDS_DESCRIPTION = 5040;

	public const int REACHED_MAX_VALUE = 5041;
	public const int PURCHASE_BLANK = 5042;

	public const int GEAR_DESCRIPTION = 5043;

	public const int HERO_SKILL_UP_COST_NOTICE = 5044;
	public const int HERO_SKILL_UP_NO_CARD_NOTICE = 5045;
	public const int SUPPLY_BLANK = 5046;

	public const int HERO_SKILL_REACHED_MAX_LEVEL = 5047;

	public const int AOE_SKILL_REACHED_MAX_LEVEL = 5048;

	public const int LACK_SKILL_METERIAL_CARD = 5049;

	public const int BUY_NUMBERS = 5050;

	public const int BUY_CONFIRM_MESSAGE_1 = 5051;
	public const int BUY_CONFIRM_MESSAGE_2 = 5052;

	/// <summary>
	/// Role name ids from 5053 to 5057, declared in the order Fighter, Rogue, Defender, Hunter,
	/// Ranger.
	/// </summary>
	public const int FIGHTER = 5053;
	public const int ROGUE = 5054;
	public const int DEFENDER = 5055;
	public const int HUNTER = 5056;
	public const int RANGER = 5057;

	public const int GOLD_MINING = 5058;
	public const int SHOPPING_CART_DEFENSE = 5059;
	public const int GEAR_PLUNDER = 5060;
	public const int SUMMON_KNIGHT = 5061;

	/// <summary>
	/// The race-specific groups from here on each hold six ids that list the same races in the same
	/// order, ending with RANDOM. An entry's offset from the first id of its group therefore
	/// follows that order.
	/// </summary>
	public const int CHIP_BATTLEGROUND_FAIRY = 5062;
	public const int CHIP_BATTLEGROUND_GOLEM = 5063;
	public const int CHIP_BATTLEGROUND_HUMAN = 5064;
	public const int CHIP_BATTLEGROUND_DEMIGOD = 5065;
	public const int CHIP_BATTLEGROUND_DRAGON = 5066;
	public const int CHIP_BATTLEGROUND_RANDOM = 5067;

	public const int MATERIAL_COLLECTING_FAIRY = 5068;
	public const int MATERIAL_COLLECTING_GOLEM = 5069;
	public const int MATERIAL_COLLECTING_HUMAN = 5070;
	public const int MATERIAL_COLLECTING_DEMIGOD = 5071;
	public const int MATERIAL_COLLECTING_DRAGON = 5072;
	public const int MATERIAL_COLLECTING_RANDOM = 5073;
	public const int DROP_GOLD_BOX = 5074;
	public const int DROP_FOOD_BOX = 5075;
	public const int DROP_GEAR_CARD = 5076;
	public const int DROP_HERO_CARD = 5077;

	public const int DROP_HERO_GEAR_CHIP_FAIRY = 5078;
	public const int DROP_HERO_GEAR_CHIP_GOLEM = 5079;
	public const int DROP_HERO_GEAR_CHIP_HUMAN = 5080;
	public const int DROP_HERO_GEAR_CHIP_DEMIGOD = 5081;
	public const int DROP_HERO_GEAR_CHIP_DRAGON = 5082;
	public const int DROP_HERO_GEAR_CHIP_RANDOM = 5083;

	public const int DROP_MATERIAL_CARD_FAIRY = 5084;
	public const int DROP_MATERIAL_CARD_GOLEM = 5085;
	public const int DROP_MATERIAL_CARD_HUMAN = 5086;
	public const int DROP_MATERIAL_CARD_DEMIGON = 5087;
	public const int DROP_MATERIAL_CARD_DRAGON = 5088;
	public const int DROP_MATERIAL_CARD_RANDOM = 5089;

	public const int REST_CHALLENGE_TIMES = 5090;
	public const int CHALLENGE_BLANK = 5091;
	public const int COOL_DOWN = 5092;
	public const int GUARD_REWARD = 5093;
	public const int LEVEL_NEED = 5094;
	public const int LEVEL_NOT_ENOUGH_NOTICE = 5095;

	/// <summary>
	/// EASY is 5097 and HARD is 5096, the reverse of their declaration order.
	/// </summary>
	public const int EASY = 5097;
	public const int HARD = 5096;
	public const int VIP_LEVEL_NOT_ENOUGH = 5098;
	public const int LEVEL_TO_OPEN_FUNCTION = 5099;

	/// <summary>
	/// 7002 to 7008 run in sequence; 7000 and 7001 are not used in this class.
	/// </summary>
	public const int LEVEL_NOT_ENOUGH_TO_CHALLENGE = 7002;
	public const int REST_CHALLENGE_TIMES_TODAY = 7003;
	public const int NO_ENOUGH_ENCHANT_LUCKY_CHARM = 7004;
	public const int NO_ENOUGH_SKILL_LUCKY_CHARM = 7005;
	public const int ENCHANT_DOESNT_COST_RATE_ITEM = 7006;
	public const int SKILL_DOESNT_COST_RATE_ITEM = 7007;
	public const int REACHED_MAX_EVOLUTION_LEVEL = 7008;

	public const int REFRESH_TIME = 15000;		//새로고침 시간
	public const int NO_CHALLENGE_CHANCE = 15001;		//도전 기회가 없습니다

	public const int GUARD = 17000;		// 가드
	public const int INFINITE_GUARD = 17001;		// 무한 던전
	public const int ELITE_GUARD = 17002;		// 엘리트 던전
	public const int GUARD_BLANK = 17003;		// 던전

	public const int REST = 19000;		// 휴식
	public const int REST_NOT_ENOUGH = 19001;		// 스태미너가 모자랍니다
	public const int EXIT = 19002;		// 나가기

	public const int RETRY = 20000;	// 재시도
	public const int NET_ERROR_NOTICE = 20001;	// 네트워크 오류가 발생했습니다.
	public const int SELECT_SERVER_NOTICE = 20002;	// 서버를 선택해 주세요.
	public const int NO_AVAILABLE_SERVER = 20003;	// 사용할 수 있는 서버가 없습니다.
	public const int SELECTED_SERVER_NOT_AVAILABLE = 20004;	// 선택한 서버에 연결할 수 없습니다.
	/// <summary>
	/// 20005 is skipped between SELECTED_SERVER_NOT_AVAILABLE and GAME_NOTICE_LIMIT.
	/// </summary>
	public const int GAME_NOTICE_LIMIT = 20006;	// 공지사항은 최대 8건까지 가능합니다.
	public const int NO_GAME_NOTICE = 20007;	// 등록된 공지사항이 없습니다.
	public const int DAILY_EVENT_LIMIT = 20008;	// 일일 이벤트는 최대 4개까지 가능합니다. 수정이 필요할 경우 삭제 후 등록 바랍니다.

	public const int PICK_HERO_ERR = 50000;		// 10번 영웅 카드를 뽑는데 실패했습니다. + @
}
