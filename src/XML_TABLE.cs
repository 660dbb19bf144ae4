/// <summary>
/// XML tables by name; XmlMng reads "&lt;name&gt;.xml" (its file name is derived from this name).
/// </summary>
public enum XML_TABLE
{
	StringTable,
	EventString,
	Model,
	Mover,
	PlayerTable,
	SkillTable,
	ReferSkill,
	Gears,
	GearUpTable,
	Shoptable,
	VIPTable,
	GlobalConfig,
	Giftboxtable,
	GiftboxString,
	Herobuycost,
	ResourceUpgradeCost,
	Venture,
	Venturechapter,
	Superventure,
	Superventureresource,
	Mastery,
	consumptionrebate,
	consumptionlottery,
	// Tables of HeroMng, ConstValueTable, ItemTable, DropBoxTable, DailyActiveMng, AchievementMng
	// and VenturePack.
	Hero,
	Evolutioncost,
	Enchantcost,
	Skillcost,
	Evolutionitemcost,
	ConstValue,
	Item,
	DropBox,
	DailyActive,
	DailyActiveReward,
	Achievement,
	Venturepack,
}
