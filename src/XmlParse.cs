using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads and writes one XML file under Resources, named by its path without the extension.
/// </summary>
public class XmlParse
{
	private string filePath;

	public XmlParse(string path)
	{
		filePath = Path.Combine(Application.dataPath, "Resources", path + ".xml");
	}

	public T Load<T>()
	{
		using (var stream = File.OpenRead(filePath))
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
		}
	}

	public void Save<T>(T obj)
	{
		using (var stream = File.Create(filePath))
		{
			new XmlSerializer(typeof(T)).Serialize(stream, obj);
		}
	}
}
