/*
 * Moves a slime in hops: whenever its timer runs out it turns by a random 45 to 180 degrees, then
 * on the next frame gets an upward and a sideways impulse. It places a donut from SlimeManager
 * after 50 to 99 seconds and every 50 seconds after that, and fires one Bullet loaded from
 * Resources toward the Player the first time it is within 10 units.
 */
using UnityEngine;

public class Slime : MonoBehaviour {

    public Rigidbody rigidbody;
    private float nextDonut;
    private float speed = 5, force = 6;
    private float timer = 2.9f;
    private float minR = 45, maxR = 180;
    private bool isFire;
    private SlimeManager manager;
    private Player player;

    void Awake()
    {
        // This is the int overload, so the first donut comes after 50 to 99 seconds.
        nextDonut = Random.Range(50, 100);
        rigidbody = GetComponent<Rigidbody>();
        manager = GameObject.Find("Manager").GetComponent<SlimeManager>();
        player = GameObject.Find("Player").GetComponent<Player>();
    }
	
	// Update is called once per frame
	void Update () {
        // A turn sets timer to exactly 3, so the next frame applies the hop and starts a new
        // countdown; the first countdown starts at 2.9 and ends in a turn before any hop.
        if (timer == 3)
        {
            Move();
            timer -= Time.deltaTime;
        }
        else if (timer <= 0)
        {
            float y = Random.Range(minR, maxR);
            transform.Rotate(0, y, 0);
            timer = 3;
        }
        else timer -= Time.deltaTime;
        nextDonut -= Time.deltaTime;
        if (nextDonut < 0)
        {
            GameObject donut = manager.getDonut();
            donut.transform.position = transform.position;
            donut.SetActive(true);
            nextDonut = 50;
        }

        if(Vector3.Distance(player.transform.position, transform.position) <= 10 && !isFire)
        {
            // isFire is never cleared in this class, so each slime fires at most once.
            Bullet bullet = Resources.Load<Bullet>("Bullet");
            Bullet obj = Instantiate(bullet, transform.position, new Quaternion());
            // The direction is not normalised, so a player 10 units away gives a bullet moving 30
            // units per second.
            obj.direction = player.transform.position - transform.position;
            isFire = true;
        }
	}

    void Move()
    {
        rigidbody.AddForce(transform.up * force, ForceMode.Impulse);
        rigidbody.AddForce(transform.right * speed, ForceMode.Impulse);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Turning 180 degrees flips transform.right, so the next hop's sideways impulse goes the
        // other way.
        if (collision.gameObject.tag == "Wall")
        {
            transform.Rotate(0, 180, 0);
        }
    }
}
