/*
 * Declares equipment, grade colour and player property enums. EquipmentType starts at 6, so Mount
 * is 7 and Ornament is 8.
 */
namespace Growth
{
    public enum EquipmentType
    {
        Weapon = 6,
        Mount, 
        Ornament
    }
    public enum GradeColor
    {
        White = 0,
        Green = 1,
        Blue = 2,
        Purple = 3,
    }
    public enum PlayerPropertyType
    {
        HP,
        Attack,
        Armor,
        HP_Lose,
    }
}
