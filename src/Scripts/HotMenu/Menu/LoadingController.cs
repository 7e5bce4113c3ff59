/// <summary>
/// 加载场景要进入的目标场景名
/// </summary>
public class LoadingController
{
    public string sceneName;
}
