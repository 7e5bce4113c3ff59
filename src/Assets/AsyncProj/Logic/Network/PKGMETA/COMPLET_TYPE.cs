namespace PKGMETA
{
    public enum COMPLET_TYPE
    {
        COMPLET_TYPE_ONLYFINISH = 1, // 与 TaskUiController 的 completType == 1 同义: 只有完成时才算进度
    }
}
