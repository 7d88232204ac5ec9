/*
 * Writes and reads an object as XML in the app's persistent data folder, building the serializer
 * from the type parameter.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.IO;
	
//сериализация в XML
public static class XMLSaver<ObjectType>
{
	public static void Save(object obj, string fileName)
	{
		StreamWriter writer = new StreamWriter(Application.persistentDataPath + '/' + fileName);
		try
		{
			// The serializer is built for ObjectType, not for obj's runtime type.
			XmlSerializer serializer = new XmlSerializer(typeof(ObjectType));
			serializer.Serialize(writer, obj);
		}
		catch (SerializationException e)
		{
			Debug.Log("Failed to serialize. Reason: " + e.Message);
			// Logs and rethrows; the finally block still closes the file.
			throw;
		}
		finally
		{
			writer.Close();
		}
	}
	
	public static ObjectType Load(string fileName)
	{
	// A missing file returns the type's default, null for classes, instead of throwing.
	if(!File.Exists(Application.persistentDataPath + '/' + fileName)) return default(ObjectType);
		StreamReader reader = new StreamReader(Application.persistentDataPath + '/' + fileName);
		ObjectType result;
		try
		{
			XmlSerializer deserializer = new XmlSerializer(typeof(ObjectType));
			result = (ObjectType)deserializer.Deserialize(reader);
		}
		catch (SerializationException e)
		{
			Debug.Log("Failed to deserialize. Reason: " + e.Message);
			throw;
		}
		finally
		{
			reader.Close();
		}
		return result;
	}	
}
