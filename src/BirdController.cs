/*
 * A bird that, once touched by the player, plays its fly animation and sound, drifts toward a
 * point 20 units up with a random horizontal offset, and is destroyed 8 seconds later.
 */
using UnityEngine;

public class BirdController : MonoBehaviour
{
    bool flyAway;

    Vector2 destinationPoint;

    public Animator animator;

    // Start is called before the first frame update
    void Start()
    {
         destinationPoint = new Vector2(transform.position.x + Random.Range(5, -5),
            transform.position.y + 20);
    }

    // Update is called once per frame
    void Update()
    {
        if(flyAway)
        {
            // Each frame covers a deltaTime × 0.25 share of the remaining gap, so the bird slows
            // as it nears the point.
            transform.position = Vector2.Lerp(transform.position,
                destinationPoint, Time.deltaTime * 0.25f);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            flyAway = true;

            Destroy(gameObject, 8);

            // sfx
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.birdFly);
            }

            //animator
            animator.SetBool("Fly", true);
        }
    }
}
