namespace PKGMETA
{
    public enum ITEMTYPE
    {
    }
}
