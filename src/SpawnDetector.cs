using UnityEngine;

public class SpawnDetector : MonoBehaviour
{
    SpawnManager spawnManager;
    bool isDetected=false;

    
    // Start is called before the first frame update
    void Start()
    {
        spawnManager = FindObjectOfType<SpawnManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision) 
    {
        if(!isDetected)
        {
            isDetected = true;
        }
        
    }

    void OnTriggerExit2D(Collider2D collision) 
    {
        if(isDetected&& collision.gameObject.tag=="Ground")
        {
            isDetected = false;
            
        }
    }
}
