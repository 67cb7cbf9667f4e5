/*
 * Deactivates its own object 2 seconds of scaled time after Start.
 */
using UnityEngine;

public class loadingEnable : MonoBehaviour
{
   
    private void Start()
    {
        Invoke("dispear", 2);
    }
    void dispear()
    {
        gameObject.SetActive(false);
    }
}
