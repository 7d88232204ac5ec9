/*
 * Spawns an explosion effect at this object's position. The "bomb" type also pushes nearby
 * rigidbodies outward before spawning its effect.
 */
using UnityEngine;

public class BoxScript : MonoBehaviour {

	public Transform explosionBox;
	public Transform explosionBomb;
	public float radius = 220;
    public float power = 20000;
	
	public void Explosion (string type = "Box") {
        // The comparison is case-sensitive, so the default "Box" and any value other than exactly
        // "bomb" spawn the box effect.
        if (type == "bomb")
        {
            Vector3 explosionPos = transform.position;
            Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);

            foreach (Collider hit in colliders)
            {
                if (!hit)
                    continue;

                // These two objects are matched by name and skipped, so the blast never pushes
                // them.
                if (hit.name == "Background")
                    continue;

                if (hit.name == "BoxLargeBack")
                    continue;

                if (hit.rigidbody)
                    hit.rigidbody.AddExplosionForce(power, explosionPos, radius, 10f);
            }

            Instantiate(explosionBomb, transform.position, transform.rotation);
        }
        else
        {
            Instantiate(explosionBox, transform.position, transform.rotation);
        }
	}
}
