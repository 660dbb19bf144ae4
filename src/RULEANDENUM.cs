/// <summary>
/// Groups enums for room info, room skill and sex; each enum starts at 1, so a default value of 0
/// matches no member.
/// </summary>
public class RULEANDENUM
{
    public RULEANDENUM()
    {
    }

    public enum ROOMINFO
    {
        FARM = 1,
        DEFAULT = 2,
    }

    public enum ROOMSKILL
    {
        NORMAL = 1,
        ATTACK = 2,
        DEFENSE = 3,
        EFFECT = 4,
        SPEED = 5,
    }

    public enum SEX
    {
        MALE = 1,
        FEMALE = 2,
    }
}
