using UnityEngine;
using System;
using System.Xml.Serialization;

//этот скрипт будет загружать и сохранять весь набор игровых объектов на нашей сцене
public class SaveAndLoadData : MonoBehaviour
{
	public string fileName = "data.dat";
	public string fileNameXML = "data.xml";
	
 	public static bool soundValue = false;
 	public static bool musicValue = false;

	//уровни и текущий набор сложностей пакетов уровней
	public static UInt32[] levelsCount = {15, 15, 15, 15, 20};
	/// <summary>
	/// Indexed by the running currentLevelId across all packs, so it needs at least as many entries
	/// as levelsCount sums to: 15*4 + 20 = 80. Entry 15 is the first level of the second pack.
	/// </summary>
	public static UInt32[] levelsDifficult = {3, 5, 3, 6, 5, 7, 5, 5, 5, 5, 10, 7, 5, 5, 7, 5, 7, 5, 6, 3, 9, 8, 6, 7, 8, 6, 4, 5, 5, 5, 5, 13, 9, 9, 5, 5, 6, 13, 3, 5, 2, 9, 7, 5, 9, 3, 5, 7, 3, 5, 10, 6, 5, 7, 4, 6, 4, 4, 6, 5, 7, 4, 5, 7, 5, 9, 6, 15, 4, 4, 9, 6, 7, 5, 6, 10, 6, 8, 5, 10};
	//счётчик текущего уровня во время загрузки, используется в Data
	public static UInt32 currentLevelId = 0;

	//загружаем данные из файла
	public Data Load()
	{
		Data myData;
		// iPhone uses XML and other platforms use binary, under different file names, so a save
		// from one format is never read by the other.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			myData = XMLSaver<Data>.Load(fileNameXML);
		} else
		{
			// The "as" cast gives null if the loaded object is not Data.
			myData = BinarySaver<object>.Load(fileName) as Data;
		}
		return myData;
	}
	//сохраняем данные в файл	
	public void Save(object data)
	{
	    if (Application.platform == RuntimePlatform.IPhonePlayer)
				XMLSaver<Data>.Save(data, fileNameXML);
		 else
		BinarySaver<object>.Save(data, fileName);
	}

	//построение шаблона объекта Data и сохранение
	public void saveTemplate()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			XMLSaver<Data>.Save(GetObjectsToSave(), fileNameXML);
		}
		else
		{
		    BinarySaver<object>.Save(GetObjectsToSave(), fileName);
		}
	}

	//формирование объекта для записи в файл
	private Data GetObjectsToSave()
	{
		// Package constructors advance this counter. Without the reset, a second template would
		// index past the 80 difficulties and throw.
		currentLevelId = 0;
		return new Data(levelsCount.Length);
	}
	
	//очистка таблицы
	public void clear()
	{
		// Overwrites all saved progress with a fresh template.
		saveTemplate();
	}
}
