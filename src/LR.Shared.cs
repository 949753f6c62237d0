using System.Resources;

namespace LR.Shared
{
	/// <summary>
	/// Gives the program's texts from its string resources
	/// </summary>
	public class Localizer
	{
		private static ResourceManager m_resources = new ResourceManager("LR.Shared.Strings", typeof(Localizer).Assembly);

		/// <summary>
		/// The text of a key, or the key itself where the resources lack it
		/// </summary>
		public static string GetString(string key)
		{
			string text = m_resources.GetString(key);
			return text == null ? key : text;
		}
	}
}
