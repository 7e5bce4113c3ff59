/// <summary>
/// Activity display styles with explicit values; none is 3, not the default 0.
/// </summary>
public enum ActivityShowType
{
	normal=0,
	single=1,
	month_card=2,
	none=3
}
