namespace PKGMETA
{
    public static class PKG
    {
        // The answers that the story mode waits on after a level.
        public enum CLGID
        {
            LC_STORYMODE_STATISTIC_RSP = 1014,
            LC_STORYMODE_DRAMA_NOTIFY_COPYMAP_CLEAR_SYN = 1014,
            LC_STORYMODE_STAMINA_UPDATE_SYN = 1145,
        }
    }
}
