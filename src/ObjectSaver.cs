using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

//сериализуемый класс, описывает игровой объект для сериализации (для записи в xml)
[System.Serializable]
public class ObjectSaver
{
	public string objectType;
	//сериализуем все поля, которые нужно сохранить
	//цвет объекта
	public Color color;
	//положение объекта
	public Vector3 position;
	//Имя объекта
	public string objectName;

	static Dictionary<string, int>   dict;
	//пустой конструктор необходим для сериализации
	public ObjectSaver()
	{
	}
	
	//обычный конструктор, который мы будем вызывать
	public ObjectSaver(GameObject obj, PrimitiveType objectType)
	{
		// Only Capsule, Cube and Cylinder are mapped; any other primitive type leaves objectType
		// null.
		switch (objectType)
		{
		    case PrimitiveType.Capsule:
		      this.objectType = "Capsule";
		      break;
		    case PrimitiveType.Cube:
			this.objectType = "Cube";
		     break;
		    case PrimitiveType.Cylinder:
			this.objectType = "Cylinder";
		      break;
		}
		//инициализация полей класса
		color = obj.renderer.material.color;
		position = obj.transform.position;
		objectName = obj.name;
	}
		
	/// <summary>
	/// Reverses the constructor's mapping. An unknown or null objectType falls back to Sphere, so a
	/// saved Sphere or Plane reads back as Sphere.
	/// </summary>
	public  PrimitiveType GetObjectType()
	{
		switch (this.objectType)
		{
		    case "Capsule":
		      return PrimitiveType.Capsule;
		    case "Cube":
			return PrimitiveType.Cube;
		    case "Cylinder":
			return PrimitiveType.Cylinder;
		}
		return PrimitiveType.Sphere;
	}
}
