/*
 * Each time it is enabled, waits 0.01 seconds and then deactivates its object if ADManager's
 * ggtype is 0.
 */
using UnityEngine;

public class ADGGType : MonoBehaviour
{
    void Awake()
    {
        
    }

    void Start()
    {
        
    }
    void Update()
    {
        
    }

    private void OnEnable()
    {
        Invoke("iv", 0.01f);
    }
    void iv()
    {
        if (ADManager._instance.ggtype==0)
        {
            gameObject.SetActive(false);
        }
    }
}
