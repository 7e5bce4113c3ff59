namespace PKGMETA
{
    // 评价任务按数值比较: C-1, B-2, A-3, S-4 (AchieveTaskType.Appraisal)
    public enum GAME_APPRAISAL
    {
        A = 3,
        B = 2,
        C = 1,
        D = 0,
        E = -1,
        S = 4,
    }
}
