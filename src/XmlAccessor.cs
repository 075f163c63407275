using System.Xml;

namespace WellaVio
{
	/// <summary>
	/// Reads the text of an element's children as typed values.
	/// </summary>
	public class XmlAccessor
	{
		private XmlElement element;

		public XmlAccessor(XmlElement element)
		{
			this.element = element;
		}

		/// <summary>
		/// Returns null when the child is absent.
		/// </summary>
		public string GetString(string name)
		{
			return GlobalContext.GetTextFromXmlNode(element, name);
		}

		/// <summary>
		/// Returns 0 when the child is absent or empty.
		/// </summary>
		public int GetInt32(string name)
		{
			string s = GetString(name);
			if (StringUtility.IsEmpty(s)) return 0;
			return XmlConvert.ToInt32(s);
		}

		/// <summary>
		/// Returns 0 when the child is absent or empty.
		/// </summary>
		public long GetInt64(string name)
		{
			string s = GetString(name);
			if (StringUtility.IsEmpty(s)) return 0;
			return XmlConvert.ToInt64(s);
		}

		public bool GetBoolean(string name, bool defaultValue)
		{
			string s = GetString(name);
			if (StringUtility.IsEmpty(s)) return defaultValue;
			return XmlConvert.ToBoolean(s);
		}
	}
}
