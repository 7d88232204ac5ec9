using UnityEngine;
using System;
using System.Collections.Generic;

//пакет уровней
[System.Serializable]
public class Package
{
	public bool open;
	// список уровней
	public List<Level> Levels;

	//базовый конструктор
	public Package() {
	}
	
	//конструктор, параметр - число уровней в пакете
	public Package(UInt32 levelCount, bool _open){
		this.open = _open;
		Levels = new List<Level>();

		//Генерация уровней...
		//открытый первый уровень
		for (int id = 0; id < levelCount; id++) {
			// Only the first level of each pack starts "open"; the rest start "close".
			if(id == 0){
				Levels.Add(new Level(0, 0, SaveAndLoadData.levelsDifficult[SaveAndLoadData.currentLevelId], "open"));
			}else{
				Levels.Add(new Level(0, 0, SaveAndLoadData.levelsDifficult[SaveAndLoadData.currentLevelId], "close"));
			}
			// Moves the shared counter on, so the next level, even in the next pack, gets the next
			// difficulty.
			SaveAndLoadData.currentLevelId++;
		}
	}
}
