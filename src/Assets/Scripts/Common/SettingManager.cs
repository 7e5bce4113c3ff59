/// <summary>
/// Three quality levels numbered 0 to 2, so Low is the default value.
/// </summary>
public enum QualityLevel
{
    Low,
    Normal,
    High
}
