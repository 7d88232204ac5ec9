/*
 * Exposes a primitive shape type that can be set per object.
 */
using UnityEngine;

public class TypeHolder : MonoBehaviour
{
	public PrimitiveType type;
}
