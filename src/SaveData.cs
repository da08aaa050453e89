using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Keeps one object of each type in PlayerPrefs as XML, under the type's name.
/// </summary>
public static class SaveData
{
	public static void Save(object data)
	{
		StringWriter writer = new StringWriter();
		new XmlSerializer(data.GetType()).Serialize(writer, data);
		PlayerPrefs.SetString(data.GetType().FullName, writer.ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns null when nothing of the type is saved.
	/// </summary>
	public static T Load<T>() where T : class
	{
		string xml = PlayerPrefs.GetString(typeof(T).FullName, string.Empty);
		if (xml == string.Empty) {
			return null;
		}
		return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
	}
}
