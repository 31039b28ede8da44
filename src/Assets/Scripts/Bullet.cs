/*
 * Moves a projectile along its direction each frame, damages the Player on contact, and is
 * destroyed when it hits the ground or after three seconds.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Vector3 direction;
    private Player player;

	void Start ()
    {
        player = GameObject.Find("Player").GetComponent<Player>();
        Destroy(gameObject, 3);
	}
	
	void Update ()
    {
        // The direction is not normalised, so speed scales with its length: a direction of length
        // 8 moves 24 units per second in local space.
        transform.Translate(direction * 3 * Time.deltaTime);
	}

    private void OnTriggerEnter(Collider other)
    {
        // Slime hits are ignored, so bullets pass through slimes, including the one that fired
        // them.
        if(other.gameObject.tag != "Slime")
        {
            if(other.gameObject.tag == "Player")
            {
                player.GetDamage();
                Destroy(gameObject);
            }
            if(other.gameObject.tag == "Ground")
            {
                Destroy(gameObject);
            }
        }
    }
}
