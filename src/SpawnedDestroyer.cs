using UnityEngine;

public class SpawnedDestroyer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision) 
    {
        if(collision.gameObject.tag=="Ground"||collision.gameObject.tag=="Wire"||collision.gameObject.tag=="Warning")
        {
          Destroy(collision.gameObject); // destroys inside colliders  
        }

        if (gameObject.tag == "LayerDestroyer")
        {
            if (collision.gameObject.tag=="Parallex")
            {
            }
        }
        
    }
}
