namespace PKGMETA
{
    public enum GAME_APPRAISAL
    {
        A,
        B,
        C,
        D,
        E,
        S,
    }
}
