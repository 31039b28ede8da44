/*
 * Keeps its object alive across scene loads and initialises Adsetus once when it starts.
 */
using UnityEngine;

public class AdsetusManager : MonoBehaviour
{
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        Adsetus.Init("YOUR_ADSETUS_APP_ID");
    }
}
