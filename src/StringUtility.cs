namespace WellaVio
{
	public class StringUtility
	{
		/// <summary>
		/// True only for null or ""; a string of spaces counts as not empty.
		/// </summary>
		public static bool IsEmpty(string s)
		{
			return s == null || s == "";
		}
	}
}
