namespace PKGMETA
{
    // 剧情的两种章节是 5 和 6: StoryModeManager 结算时按数字发送和识别
    public enum CHAPTER_TYPE
    {
        CHAPTER_STORY = 5,
        CHAPTER_STORY_HERO = 6,
        CHAPTER_TYPE_DAILY = 2,
        CHAPTER_TYPE_DAILY_TASK = CHAPTER_TYPE_DAILY,        // 骑士学院的章节: KnightInstituteController 按 DAILY/QUEST/TUTORIAL 开始和结算
        CHAPTER_TYPE_QUEST = 4,
        CHAPTER_TYPE_TOUNAMENT_TASK = CHAPTER_TYPE_QUEST,
        CHAPTER_TYPE_TUTORIAL = 1,
        CHT_NORMAL = 7,
    }
}
