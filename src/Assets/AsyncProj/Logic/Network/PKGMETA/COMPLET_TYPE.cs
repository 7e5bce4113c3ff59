namespace PKGMETA
{
    public enum COMPLET_TYPE
    {
    }
}
