/*
 * Controls the player each frame: it moves with one stick, turns with another, and on a mouse
 * press casts a ray from the camera to collect what it hits. The two counters, number for caught
 * Slime-tagged objects and cn for donuts, are written to labels every frame, and Spawner reads
 * number to cap live slimes. Bullet calls GetDamage, which removes one of four lives. When lives
 * reach zero, or when a DangerModel clone is caught, the dead object is shown and
 * UIController.EndGame is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {
    private Rigidbody rigidbody;
    [SerializeField] private Stick stick, rotate;
    public int number;
    private float speed = 3;
    private float sn = 3;
    [SerializeField] private Camera camera;
    [SerializeField] private Text text;
    [SerializeField] private Text donutsNumber;
    [SerializeField] private GameObject dead;
    private new Collider collider;
    private ConcreteSlime concreteSlime;
    [SerializeField] private Image health;
    [SerializeField] private UIController ui;
    private int lives = 4;
    private Slime slime;
    public int cn;
    
    void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
    }
	// Use this for initialization
	void Start () {
		if(rigidbody != null)
        {
            // This keeps physics from tipping the body over, so rotation changes only through
            // Rotate.
            rigidbody.freezeRotation = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
        Move();
        Rotate();
        if (Input.GetMouseButtonDown(0))
            Catch();
        text.text = number.ToString();
        donutsNumber.text = cn.ToString();
        // Lives are checked every frame, so once they reach zero GameOver runs again on each later
        // Update.
        if (lives <= 0)
            GameOver();
	}

    void Move()
    {
        float z = stick.Vertical();
        float x = stick.Horizontal();
        Vector3 vector = new Vector3(x, 0, z);
        // The move is in local space at up to 3 units per second on each axis.
        transform.Translate(vector * speed * Time.deltaTime);
    }

    void Rotate()
    {
        if(rotate.Horizontal() != 0)
        {
            // The turn is up to 3 degrees per frame, so turn speed depends on frame rate.
            float y = rotate.Horizontal() * sn;
            transform.Rotate(0, y, 0);
        }
    }

    void Catch()
    {
        RaycastHit hit;
        Ray ray = camera.ScreenPointToRay(Input.mousePosition);
        if(Physics.Raycast(ray, out hit))
        {
            // Catches work only at a time scale of exactly 1 and within 15 units of the hit
            // object's transform, and both the slime branch and the donut branch below fall under
            // this check.
            if(Time.timeScale == 1 && Vector3.Distance(transform.position, hit.collider.transform.position) <= 15)
            if(hit.collider.gameObject.tag == "Slime")
            {
                number++;
                // The danger slime still adds to number and is destroyed after GameOver is called.
                if(hit.collider.gameObject.name == "DangerModel(Clone)")
                {
                    GameOver();
                }
                Destroy(hit.collider.gameObject);
            }
            else if(hit.collider.gameObject.tag == "Donuts")
            {
                cn++;
                        // Donuts are deactivated, not destroyed.
                        hit.collider.gameObject.SetActive(false);
            }
        }
    }

    void GameOver()
    {
        dead.SetActive(true);
        ui.EndGame();
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Donuts")
        {
            cn++;
            collision.gameObject.SetActive(false);
        }
        else if(collision.gameObject.tag == "Slime")
        {
            // This stops further collisions between this slime's collider and the player's, so
            // slimes no longer push the player.
            Physics.IgnoreCollision(collision.collider, collider);
        }
    }

    public void GetDamage()
    {
        lives--;
        // Starting from a full bar, four hits bring fillAmount to 0 at the same time as lives
        // reach 0.
        health.fillAmount -= 0.25f;
    }

}
