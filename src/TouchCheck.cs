using UnityEngine;

public class TouchCheck : MonoBehaviour
{

	/// <summary>
	/// Checks every current touch and returns true if any ray hit matches. "tag" compares tags and
	/// "name" compares names. Later touches never reset a true back to false.
	/// </summary>
	public bool touch(string obj, string type = "name")
	{
		bool returnedValue = false;

		RaycastHit hit = new RaycastHit();
		if (Input.touchCount > 0)
		{
			Ray ray;
			bool didHit = false;

			for (int i = 0; i < Input.touches.Length; i++)
			{
				ray = Camera.main.ScreenPointToRay(Input.touches[i].position);

				if (Physics.Raycast(ray, out hit))
				{
				     // -- в зависимости от типа проверяем имя объекта или тег (если это кнопка, то имя, если бокс, то тег)

					didHit = true;
					if (type == "tag")
					{
						// Если это просто бокс - взрыв, удаление, счётчик
						if(hit.transform.tag == obj && obj != "BoxBomb")
						{

						   //Звук взрыва и старт анимации ---
						    BoxScript b = hit.transform.GetComponent("BoxScript") as BoxScript;
						    // Needs a BoxScript on the hit object, otherwise b is null and this
						    // throws.
						    b.Explosion("Box");

						   //Удаление
							Destroy(hit.transform.gameObject);
							returnedValue = true;
						}

						// Если это бомба - взрыв, удаление, счётчик, обработка окружения
						if(hit.transform.tag == obj && obj == "BoxBomb")
						{
								//Взрыв
								BoxScript b = hit.transform.GetComponent("BoxScript") as BoxScript;
								b.Explosion("bomb");

								//Удаление
								Destroy(hit.transform.gameObject);
								returnedValue = true;
						}

						// Если это Iron - счётчик
						if(hit.transform.tag == "Iron" && obj == "BoxIron")
						{
							returnedValue = true;
						}

						// if bomb
						if(hit.transform.tag == "BoxBomb" && obj == "BoxBomb")
						{
							returnedValue = true;
						}

						// if box
						if(hit.transform.tag == "Box")
						{
							if(obj == "BoxYellow" || obj == "BoxBlue" || obj == "BoxPink" || obj == "BoxPurple" || obj == "BoxLarge")
							{
								returnedValue = true;
							}
						}

			}

			// This is inside the raycast branch, so hit.transform is always set here.
			if(type == "name")
			{
				// -- если имя объекта совпало с заданным - то в true
				if(hit.transform.name == obj)
				{
					returnedValue = true;
				}

			}
				}
			}


		}

		return returnedValue;
	}


	/// <summary>
	/// Returns the number after a 13-character prefix of the hit object's parent name, or 0 if no
	/// touch matches. When several touches match, the last one wins.
	/// </summary>
	public int touchPack(string obj)
	{
		int returnedValue = 0;

		RaycastHit hit = new RaycastHit();
		if (Input.touchCount > 0)
		{
			Ray ray;
			bool didHit = false;

			for (int i = 0; i < Input.touches.Length; i++)
			{
				ray = Camera.main.ScreenPointToRay(Input.touches[i].position);

				if (Physics.Raycast(ray, out hit))
				{
					didHit = true;

					// Если длина имени > длины окрываемой строки
					if(hit.transform.parent != null && hit.transform.parent.name.Length > 12){
						// Если начало имени пакета == окрываемой строке - возвращаем номер пакета
		                if(hit.transform.parent.name.Substring(0, 13) == obj){
							returnedValue = int.Parse(hit.transform.parent.name.Substring(13));
						}
					}
				}
			}
		}
		return returnedValue;
	}
}
