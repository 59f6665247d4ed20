/// <summary>
/// Fixed addresses the game opens.
/// </summary>
public static class Constant {
	public static string FACEBOOK_PAGE = "https://www.facebook.com/";
}
