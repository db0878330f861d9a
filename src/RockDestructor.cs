using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RockDestructor : MonoBehaviour
{
    public Rigidbody2D[] rockParts; //each rock part contains a rigidboday script
    public GameObject rockMainImage;//containing the parent sprite 
    public int torqueMinLimit = 10; //torque makes it look like rolling upisdown
    public int torqueMaxLimit = 20; //torque makes it look like rolling upisdown
    public int forceMinLimitX = 50; //force makes it look like flying away
    public int forceMaxLimitX = 60; //force makes it look like flying away
    public int forceLimitY = -10; //force makes it look like flying away
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BreakRocks()
    {
        //called when player hits the rock
        GetComponent<Collider2D>().enabled = false; // disabled parents collider to avoid being hit by the player again
        rockMainImage.SetActive(false);
        foreach (var rockPart in rockParts)
        {
            rockPart.gameObject.SetActive(true); // enable all the broken rock parts
            rockPart.AddTorque(Random.Range(torqueMinLimit,torqueMaxLimit),ForceMode2D.Impulse); //torque makes it look like rolling upisdown
            rockPart.AddForce(new Vector2 (Random.Range(forceMinLimitX,forceMaxLimitX), forceLimitY),ForceMode2D.Impulse); //force makes it look like flying away
            StartCoroutine(TriggerEnabler(rockPart.GetComponent<Collider2D>()));//turn the collider into a trigger after some time , called TriggerEnabler()method();
        }
    }

    IEnumerator TriggerEnabler(Collider2D collider)
    {
        yield return new WaitForSeconds(Random.Range(0.5f, 1));
        collider.isTrigger = true;
        yield return new WaitForSeconds(2);
        Destroy(gameObject);

    }
}
