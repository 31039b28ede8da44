/*
 * Tilts the camera about its local X axis from the stick's vertical value, clamped to plus or
 * minus the serialized rotation.
 */
using UnityEngine;

public class CameraRotation : MonoBehaviour {
    [SerializeField] private Stick stick;
    private float sn = 40;
    [SerializeField] private float rotation;
    private float minR, maxR;

	// Use this for initialization
	void Start () {
        minR = -rotation;
        maxR = rotation;
	}
	
	// Update is called once per frame
	void Update () {
		// When the stick is released, the last tilt is kept rather than reset.
		if(stick.Vertical() != 0)
        {
            // For example, a vertical value of 0.5 gives -20 degrees before clamping to the range
            // from -rotation to rotation.
            float tempRotX = -stick.Vertical() * sn;
            tempRotX = Mathf.Clamp(tempRotX, minR, maxR);
            transform.localEulerAngles = new Vector3(tempRotX, 0, 0);
        }
	}
}
