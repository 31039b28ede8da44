/*
 * SlimeCount holds a global count of spawned slimes. Spawner takes a pooled slime from
 * SlimeManager and places it at a random point in the X/Z rectangle between the two marker
 * objects, at its own height. It does this once per ten-second cycle while the number spawned
 * minus the number caught is under 90.
 */
using UnityEngine;
public static class SlimeCount
{
    public static int count = 0;
}
public class Spawner : MonoBehaviour {

    [SerializeField] private GameObject first, second;
    float maxX, minX, maxZ, minZ;
    private float spawnTimer = 0.1f;
    private ConcreteSlime concreteSlime;
    [SerializeField] private Player player;
    [SerializeField] private SlimeManager manager;

	// Use this for initialization
	void Start () {
        // Taking the max and min of each axis lets the two markers sit at any opposite corners.
        maxX = Mathf.Max(first.transform.position.x, second.transform.position.x);
        maxZ = Mathf.Max(first.transform.position.z, second.transform.position.z);
        minX = Mathf.Min(first.transform.position.x, second.transform.position.x);
        minZ = Mathf.Min(first.transform.position.z, second.transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
        // spawnTimer equals exactly 10 only on the frame after a reset, so one slime spawns per
        // cycle, and the first cycle starts after the initial 0.1 seconds.
        if (spawnTimer == 10 && SlimeCount.count - player.number < 90)
        {
            Vector3 vec = new Vector3(Random.Range(minX, maxX), transform.position.y, Random.Range(minZ, maxZ));
            GameObject gobj = manager.getSlime();
            gobj.transform.position = vec;
            gobj.SetActive(true);

            spawnTimer -= Time.deltaTime;
            SlimeCount.count++;
        }
        if (spawnTimer <= 0)
            spawnTimer = 10f;
        else spawnTimer -= Time.deltaTime;
    }
}
