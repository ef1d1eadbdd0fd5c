/*
 * Moves a bullet object forward every frame at speed units per second. When it collides with
 * something tagged Terrain or Water it spawns the matching hit effect, and any other tag spawns
 * nothing.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public GameObject GroundHitEffect;
	public GameObject WaterHitEffect;
	public float speed;

	void Update ()
	{
		transform.position += transform.forward * speed * Time.deltaTime;
	}

	void OnCollisionEnter (Collision surface)
	{
		if (surface.transform.tag == "Terrain")
		{
			Instantiate(GroundHitEffect, transform.position, Quaternion.identity);
		}
        else if (surface.transform.tag == "Water")
        {
			Instantiate(WaterHitEffect, transform.position, Quaternion.identity);
        } 
	}
}
