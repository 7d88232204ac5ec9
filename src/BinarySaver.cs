/*
 * Writes an object to a file under Application.persistentDataPath with BinaryFormatter and reads
 * it back as ObjectType. A serialization failure is logged and rethrown, and the stream is closed
 * either way.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

//сериализация в двоичный файл
public static class BinarySaver<ObjectType>
{
	public static void Save(object obj, string fileName)
	{
		// FileMode.Create replaces any existing file of that name.
		FileStream stream = new FileStream(Application.persistentDataPath + '/' + fileName, FileMode.Create);
		try
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(stream, obj);
		}
		catch (SerializationException e)
		{
			Debug.Log("Failed to serialize. Reason: " + e.Message);
			throw;
		}
		finally
		{
			stream.Close();
		}
	}

	public static ObjectType Load(string fileName)
	{
	// A missing file gives default(ObjectType), as in XMLSaver.
	if(!File.Exists(Application.persistentDataPath + '/' + fileName)) return default(ObjectType);
		FileStream stream = new FileStream(Application.persistentDataPath + '/' + fileName, FileMode.Open);
		ObjectType result;
		try
		{
			BinaryFormatter formatter = new BinaryFormatter();
			// A stored object of another type fails this cast with InvalidCastException, which is
			// not logged here.
			result = (ObjectType)formatter.Deserialize(stream);
		}
		catch (SerializationException e)
		{
			Debug.Log("Failed to deserialize. Reason: " + e.Message);
			throw;
		}
		finally
		{
			stream.Close();
		}
		return result;
	}
}
