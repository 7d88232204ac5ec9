using UnityEngine;
using System;

// Свойства уровня
[System.Serializable]
public class Level {

	public UInt32 score;
	public UInt32 stars;
	public UInt32 difficulty;
	/// <summary>
	/// Package sets this to "open" or "close".
	/// </summary>
	public string state;

	#region Constructors
	//базовый пустой конструктор
	public Level() {}

	//Конструктор с заполнением массивов
	public Level(UInt32 _score, UInt32 _stars, UInt32 _difficulty, string _state){
		this.score = _score;
		this.stars = _stars;
		this.difficulty = _difficulty;
		this.state = _state;
	}
	#endregion
}
