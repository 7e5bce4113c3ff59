/// <summary>
/// Declares package and phone types, header lengths 9 and 7, and reward counts ONE = 1 through SIX
/// = 6.
/// </summary>
internal enum PackageType
{
    White,
    Gray,
    Black
}
public enum PhoneType
{
    CM,
    CU,
    CT
}
public enum PkgHeadLen
{
    CSPkgHeadLen = 9,
    SCPkgHeadLen = 7
}
public enum RewardNum
{
    ONE = 1,
    TWO,
    THREE,
    FOUR,
    FIVE,
    SIX
}
