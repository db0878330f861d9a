/*
 * A spinning coin that adds one to the coin score and plays a sound when the player touches it.
 * Entering the magnet range makes it home in on the player.
 */
using UnityEngine;

public class CoinController : MonoBehaviour
{
    public GameObject coinSprite;

    private Transform coinSpriteTransform; // changed from gameobject to transform due to performance

    bool translateToPlayer;

    Transform player;

    

    /// <summary>
    /// Replaced in Start by an integer from 180 to 199, which varies each coin's spin rate in
    /// degrees per second.
    /// </summary>
    int rotationAngle = 180;

    public float translationSpeed = 20;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerController>().gameObject.transform;

        coinSprite = transform.GetChild(0).gameObject;

     

        coinSpriteTransform = coinSprite.transform;

        // random speed

        rotationAngle = Random.Range(180, 200);
    }

    // Update is called once per frame
    void Update()
    {
        coinSpriteTransform.RotateAround(coinSpriteTransform.position, Vector3.up, rotationAngle * Time.deltaTime);



        if (translateToPlayer == true)
        {
            // translationSpeed grows by one every frame, so the pull speeds up. For example, at 60
            // fps, 20 gives a factor of 0.33, and once it reaches 60 the factor is 1 and the coin
            // lands on the player.
            transform.position = Vector3.Lerp(transform.position, player.position, translationSpeed++ * Time.deltaTime);
        }
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            ScoreManager.instance.IncrementCoinScore(1);

            //sfx
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.coin);
            }

            Destroy(this.gameObject);
        }
        if (collision.gameObject.tag == "MagnetRange")
        {
            translateToPlayer = true;
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
    }
}
