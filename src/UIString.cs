/**
 * @brief UI관련 스트링
 */
public class UiString
{
    // 배경 타이틀...    
    public static string TabEnable_s = "small_tab_1";
    // 배경 공지문...
    public static string TabsDisable_s = "small_tab_0";
    // 버튼 로그인 불가능...1:LoginManager::isValidName
    public static string BtnDisable = "Gray-L";
    // 버튼 로그인 가능...
    public static string BtnEnable = "Green-L";
    // 버튼 친구 체크 안됨...
    public static string FriendBtnDisable = "button_bone_1";
    // 버튼 친구 체크 됨...
    public static string FriendBtnEnable = "button_bone_0";

    /// <summary>
    /// These are public static fields without readonly, so any code can reassign them at runtime,
    /// and every reader sees the change.
    /// </summary>
    public static string FreyaNomal = "too_freya_normal";
    public static string FreyaSmile = "too_freya_smile";
    public static string FreyaAngry = "too_freya_angry";

    /// <summary>
    /// Normal and selected backgrounds come in pairs; QuestBackSelect and HeroBackSelect hold the
    /// same value.
    /// </summary>
    public static string ItemBackNomal = "list_bone_0";
    public static string ItemBackSelect = "list_bone_1";

    public static string QuestBackNomal = "message_bone";
    public static string QuestBackSelect = "friends_list_bone_1";

    public static string HeroBackNomal = "confirm_bone";
    public static string HeroBackSelect = "friends_list_bone_1";

    /// <summary>
    /// Six entries read by position, so inserting one shifts every later index; the array itself
    /// can also be changed in place.
    /// </summary>
    public static string[] Hero_Bone = { "n", "r", "sr", "hsr", "ur", "hur" };

    /// <summary>
    /// The same values reappear in Hero_Floor_Role below, so changing one of these fields leaves
    /// that array as it was.
    /// </summary>
    public static string HeroArcher = "hero_archer";
    public static string HeroDefender = "hero_defender";
    public static string HeroFighter = "hero_fighter";
    public static string HeroHunter = "hero_hunter";
    public static string HeroMage = "hero_mage";
    public static string HeroPaladin = "hero_paladin";
    public static string HeroRogue = "hero_rouge";
    public static string HeroWizard = "hero_wizard";

    public static string Food = "icon_food";
    public static string Gold = "icon_gold";
    public static string Crystal = "icon_crystal";
    public static string Bp = "icon_battle_B";

    public static string OnOff_0 = "Switch_Label0";
    public static string OnOff_1 = "Switch_Label1";

    public static string VenturClear_0 = "VentureClear_0";
    public static string VenturClear_1 = "VentureClear_1";

    public static string EmptyHero = "enemy_disp";

    /// <summary>
    ///  영웅상황에서 Role별 Floor 표시 문자열 값
    /// </summary>
    public static string[] Hero_Floor_Role = { "hero_fighter", "hero_rouge", "hero_defender", "hero_paladin", "hero_mage", "hero_archer", "hero_hunter", "hero_wizard" };
    public static string[] Race = { "eif", "giant", "oden", "arthur", "dragon" }; // 0,1,2,3,4:GameDefine::RACE
    /// <summary>
    /// Six entries, looked up by position like Hero_Bone.
    /// </summary>
    public static string[] HeroCardColor = { "grey", "green", "blue", "gold", "purple", "red" };


    /// <summary>
    ///  SR+ 표시 문자열 값
    /// </summary>
    public static string SR_PLUS = "sr+";
    public static string UR_PLUS = "ur+";
    public static string HUR_PLUS = "hur+";
    
    /// <summary>
    ///  원정 ranking 표시 문자열 값
    /// </summary>
    public static string Rank_1 = "gold";
    /// <summary>
    /// VentureRankItemData.SetPrefabData sets Sprite_Winner to Rank_1, Rank_2 or Rank_3 for
    /// rankings 1 to 3.
    /// </summary>
    public static string Rank_2 = "silver";
    public static string Rank_3 = "bronze";

    /// <summary>
    ///  일반 적용되는 공용으로 사용되는 강화
    /// </summary>
    public static string[] Enchant = { "grade_00", "grade_01", "grade_02", "grade_03", "grade_04", "grade_05" };

    /// <summary>
    ///  일반 적용되는 공용으로 사용되는 star
    /// </summary>
    public static string[] Star = { "star_01", "star_02", "star_03", "star_04", "star_05", "star_06" };
    public static string Yes = "ok_image";
    public static string No = "x_image";

    public static string Construction = "construction_t";

    public static string Gauge1 = "Main_Guage01";
    public static string Gauge2 = "Main_Guage02";

    /// <summary>
    /// Index i gives i as three digits, for 0 to 10 only; index 11 or above throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string[] Number = {"000","001","002","003","004","005","006","007","008","009","010"};

    /// <summary>
    /// Three states per inventory, read by position.
    /// </summary>
    public static string[] FoodInven = { "FoodBag_grey", "FoodBag" ,"FoodBag_open"};
    public static string[] GoldInven = { "GoldBoxGrey", "GoldBox", "GoldBoxCoin" };


    /// <summary>
    /// Six names, read by position like the other fixed arrays here.
    /// </summary>
    public static string[] SuperVentureName = { "Event_Chips" ,"Event_Material" ,"Event_Chest" ,"Event_Gear" ,"Event_Granary" ,"Event_Knight"};
}
