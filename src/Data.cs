using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

//Данные об игре: уровни, состояния, очки, конфиг
[System.Serializable]
public class Data
{
	public Config Config;
	public List<Package> Packages;
	
	#region Constructors
	// Базовый конструктор
	public Data() {
	}
	//Конструктор с заданием числа уровней для генерации заполнения
	public Data(Int32 packageCount){
		// Copies the current static sound and music flags.
		Config = new Config();
		Packages = new List<Package>();

		//открытый первый пакет
		for (UInt32 id = 0; id < packageCount; id++) {
			// Packages must be built in index order, because each one takes the next difficulties
			// from the shared counter. Only the first pack starts open.
			if(id == 0){
				Packages.Add(new Package(SaveAndLoadData.levelsCount[id], true));
			}else if(id > 0){
				Packages.Add(new Package(SaveAndLoadData.levelsCount[id], false));
			}
		}
	}	
	#endregion
}
