/*
 * Plays a sprite animation by name on the assigned exSprite character.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public exSprite character;

	void PlaySpriteAnim(string _name)
	{
		character.spanim.Play(_name);
	}
}
