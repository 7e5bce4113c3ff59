/// <summary>
/// Offers GetNumberStr, which ignores its argument and returns an empty string for any number.
/// </summary>
public class StringHelper{

	public static string GetNumberStr(int num){
		return string.Empty;
	}
}
