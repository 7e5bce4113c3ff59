/*
 * Reads the TaskMain rows and returns the first one whose int ID matches.
 */
using gamedef;

/// <summary>
/// 任务表的查询
/// </summary>
public class TaskConfigHelper : BaseSingletonClass<TaskConfigHelper>
{
    public TaskMainDefine Get(int id)
    {
        return ConfigLoader.Config.TaskMain.Property.Find(d => d.ID == id);
    }
}
