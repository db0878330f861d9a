using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour
{

    public float runningSpeed = 10;
    public float boostRunningSpeed = 25;
    public float runningSpeedIncrement;
    public float jumpSpeed = 5;
    public float deathAngleStart = 30;
    public float deathAngleEnd = 330;

    public Rigidbody2D _rigidbody;

    public GameObject playerSprites;
    public bool hasShield;
    public float playerRotationSpeed = 5;

    bool canFlip;
    bool repositionPlayer;
    bool hasSpeedBoost;
    bool hasEnteredCave;

    bool isGrounded;

    public List<ParticleSystem> trailParticles = new List<ParticleSystem>();
    int trailParticleEmissionRate = 100;

    public GameObject skateBoard;

    public GameObject trailParticle;
    public GameObject flipCompletionTextEffect;
    public GameObject flipCompletionImageEffect;
    public GameObject magnetRange;
    public GameObject magnetUI;
    public GameObject shieldUI;
    public GameObject shieldImage;
    public GameObject lifeUI;


    public PlayerStates currentPlayerState = PlayerStates.PLAYER_RUNNING;

    bool flipCompletionScoreUpdated;

    public bool deathPitRespawn;

    Vector2 deathPitRespawnPosition;

    float initialRunningSpeed;

    public Animator animator;
    public Animator boyAnimator;
    public Animator girlAnimator;
    // Start is called before the first frame update
    private void Awake()
    {
        initialRunningSpeed = runningSpeed;//Getting the initail running speed from the inspector when the player awakes
        _rigidbody = GetComponent<Rigidbody2D>();
 
        GetAllTrailParticles();//storing all the particle effects in the trailParticles list
    }
    void Update()
    {

        GameInput();//calling the input function

        if(repositionPlayer)
        {
            PlayerReposition();//if the player has flipped and the input is no longer taken, then we reposition the player so that it comes onto the ground
        }

        if(deathPitRespawn)
        {
            DeathPitActions();//when the player lands at the death pit,it slowly acendes to the position where the player has landed to give the effect that the player has landed on ground
        }

    }

    private void FixedUpdate()
    {

        PlayerActions();//all the player translation and rotation handling
    }

    private void OnCollisionEnter2D(Collision2D collision)//any code that should execute once per collision goed here
    {
        if (collision.gameObject.tag == "Ground")
        {
            isGrounded = true;
        }

        if (collision.gameObject.tag == "Ground" && currentPlayerState != PlayerStates.PLAYER_IDLE)//deactivate the player idle and running animation
        {
            AnimationSetBool(false, true, false);
        }

        if (collision.gameObject.tag == "Ground" && currentPlayerState == PlayerStates.PLAYER_IDLE)//activate the landing animation on land
        {
            AnimationSetBool(true, false, false);
        }


        if (collision.gameObject.tag == "Ground" && currentPlayerState != PlayerStates.PLAYER_IDLE)//when a landing occurs and the player is not in idle state, the rotation of the player's sprite is set to 0 and flip completition calculation is performed
        {
            currentPlayerState = PlayerStates.PLAYER_RUNNING;//setting player states to PLAYER_RUNNING
            if (playerSprites.transform.rotation.eulerAngles.z >= deathAngleStart && playerSprites.transform.rotation.eulerAngles.z <= deathAngleEnd)//checks if the angle of the player sprite is within the death angle range, if so then calls for death
            {
                currentPlayerState = PlayerStates.PLAYER_IDLE;

                GameManager.instance.DeathInitiation("Bad Landing!");

                if (AudioManager.instance.audioData.isSFXOn)
                {
                    if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_BOY)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.ouch, 1);
                    }
                    else if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_GIRL)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.ouch_female, 1);
                    }
                }


                playerSprites.transform.rotation = Quaternion.Euler(0, 0, 0);


            }
            else
            {
                playerSprites.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            playerRotationSpeed = 0;//reset the speed for rotation of the player
            repositionPlayer = false;//set the repositionPlayer to false to stop the player rotation animation
            if (GameManager.currentGameState == GameStates.CONTINUE_PLAYING)
            {
                EnableParticle();
            }
        }


        if (collision.gameObject.tag == "Ground" && hasEnteredCave == true && hasSpeedBoost == false)
        {
            IgnoreCollision(collision);//when entering a cave, the player passes through the ice as the collision is ignored
            StartCoroutine(AcknowledgeCollision(collision));//after .5 seconds collision resumed back
        }

        if (collision.gameObject.tag == "Wire")
        {
            if (playerSprites.transform.rotation.eulerAngles.z >= deathAngleStart && playerSprites.transform.rotation.eulerAngles.z <= deathAngleEnd)
            {
                IgnoreCollision(collision);//if the player landed on wire on the right side, then ignore the collision only
            }
            else
            {
                currentPlayerState = PlayerStates.PLAYER_RUNNING;
            }


        }

        if (collision.gameObject.tag == "Rock" && hasShield == false)//if the player has no shield and collides with the rocks, then call for the deathinitiation
        {
            if (currentPlayerState == PlayerStates.PLAYER_RUNNING)
            {
                currentPlayerState = PlayerStates.PLAYER_IDLE;

                GameManager.instance.DeathInitiation("Avoid Rocks!");

                if (AudioManager.instance.audioData.isSFXOn)
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.crashLanding, 1);
                }

                collision.gameObject.GetComponent<RockDestructor>().BreakRocks();
            }
            else if (currentPlayerState == PlayerStates.PLAYER_JUMPING_ON_AIR)
            {
                _rigidbody.AddForce(Vector2.one * 20, ForceMode2D.Impulse);
            }
        }
        else if (collision.gameObject.tag == "Rock" && hasShield == true)
        {
            collision.gameObject.GetComponent<RockDestructor>().BreakRocks();//if the player has shield, then break the rocks
        }



    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (hasSpeedBoost == true && collision.gameObject.tag == "IceUnit")//if the boost to the ice is already given, then carry out the next function of the ice falling to the ground
        {
            collision.gameObject.GetComponent<Rigidbody2D>().gravityScale = 10;

            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.iceBreaking, .4f);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)//any code that should execute once per collision goed here
    {
        if (collision.gameObject.tag == "TrailDisabler")//trail disabler at the cave entrance which stops the emmision of the particle dust emitter
        {
            DisableParticle();
        }


        if(currentPlayerState != PlayerStates.PLAYER_IDLE)
        {
            if (collision.gameObject.tag == "Magnet")
            {
                Destroy(collision.gameObject);

                magnetRange.SetActive(true);

                if (magnetUI.activeInHierarchy)
                {
                    magnetUI.GetComponent<PowerupUIController>().remainingAmount.fillAmount = 1;
                }
                else
                {
                    magnetUI.SetActive(true);
                }
            }

            if (collision.gameObject.tag == "Shield")
            {
                hasShield = true;

                Destroy(collision.gameObject);//destroy the shield

                shieldImage.SetActive(true);//show the image on the player for the shield


                if (shieldUI.activeInHierarchy)
                {
                    shieldUI.GetComponent<PowerupUIController>().remainingAmount.fillAmount = 1;
                }
                else
                {
                    shieldUI.SetActive(true);
                }

                if (AudioManager.instance.audioData.isSFXOn)
                {
                    if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_BOY)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.shield, 1);
                    }
                    else if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_GIRL)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.shield_female, 1);
                    }
                }
            }

            if (collision.gameObject.tag == "WarmClothes" || collision.gameObject.tag == "SkiHat")
            {
                LifeGained(collision, "Feeling Warm !!");

                if (AudioManager.instance.audioData.isSFXOn)
                {
                    if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_BOY)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.warm, 1);
                    }
                    else if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_GIRL)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.warm_female, 1);
                    }
                }
            }

            if (collision.gameObject.tag == "Lemon")
            {
                LifeGained(collision, "Citrused !!");

                if (AudioManager.instance.audioData.isSFXOn)
                {
                    if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_BOY)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.citrus, 1);
                    }
                    else if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_GIRL)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.citrus_female, 1);
                    }
                }
            }

            if (collision.gameObject.tag == "Apple")
            {
                LifeGained(collision, "Vitamin !!");

                if (AudioManager.instance.audioData.isSFXOn)
                {
                    if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_BOY)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.vitamin, 1);
                    }
                    else if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_GIRL)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.vitamin_female, 1);
                    }
                }
            }

            if (collision.gameObject.tag == "Meat")
            {
                LifeGained(collision, "Proteined !!");

                if (AudioManager.instance.audioData.isSFXOn)
                {
                    if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_BOY)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.protein, 1);
                    }
                    else if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_GIRL)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.protein_female, 1);
                    }
                }
            }

            if (collision.gameObject.tag == "DeathPit")
            {

                
                currentPlayerState = PlayerStates.PLAYER_IDLE;

                GameManager.instance.DeathInitiation("Avoid Pits!");

                deathPitRespawnPosition = collision.gameObject.transform.GetChild(0).gameObject.transform.position;

                GameManager.currentGameState = GameStates.GAMEOVER_MENU;

                DisableParticle();



                deathPitRespawn = true;


            }

            if (collision.gameObject.tag == "IceUnit" && hasSpeedBoost == false)
            {
                collision.gameObject.GetComponent<Rigidbody2D>().gravityScale = 10;
                hasEnteredCave = true;
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.iceBreaking, .4f);
                }

            }


            if (collision.gameObject.tag == "CaveDisabler")
            {
                runningSpeed = initialRunningSpeed;
                hasEnteredCave = false;
                hasSpeedBoost = false;
            }

            if (collision.gameObject.tag == "IceSpikeDeath")
            {
                if (hasSpeedBoost == true)
                {
                    if (hasShield == false)
                    {
                        GameManager.instance.DeathInitiation("Stay On The Ground To Avoid Spikes!");

                        GameManager.currentGameState = GameStates.GAMEOVER_MENU;

                        currentPlayerState = PlayerStates.PLAYER_IDLE;

                        DisableParticle();



                        GiveSpeedBoost();
                    }
                }
                else
                {
                    if (hasShield == false)
                    {
                        GameManager.instance.DeathInitiation("Get Speed Boost To Avoid Ice Spikes!");

                        GameManager.currentGameState = GameStates.GAMEOVER_MENU;

                        currentPlayerState = PlayerStates.PLAYER_IDLE;

                        DisableParticle();



                        GiveSpeedBoost();
                    }
                }

            }

            if (collision.gameObject.tag == "IceSpike")
            {
                collision.gameObject.transform.parent.GetComponent<Rigidbody2D>().gravityScale = 10;
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.iceBreaking, .4f);
                }
            }


            if (collision.gameObject.tag == "SpeedBoost")
            {
                GiveSpeedBoost();

                Destroy(collision.gameObject);


                if (AudioManager.instance.audioData.isSFXOn)
                {
                    if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_BOY)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.yeppie, 1);
                    }
                    else if (GameDataManager.instance.gameData.currentAvatar == Avatars.REGULAR_GIRL)
                    {
                        AudioManager.instance.PlaySFX(AudioManager.instance.yeppie_female, 1);
                    }
                }


            }

            if (collision.gameObject.tag == "BrokenPlatformSpike")
            {
                GameManager.instance.DeathInitiation("Get Speed Boost To Outrun Fragile Ice!");

                GameManager.currentGameState = GameStates.GAMEOVER_MENU;

                currentPlayerState = PlayerStates.PLAYER_IDLE;

                DisableParticle();



                deathPitRespawn = true;
                deathPitRespawnPosition = new Vector2(transform.position.x + 2, transform.position.y + 3);

                GiveSpeedBoost();
            }

        }

        if (collision.gameObject.tag == "DeathPit")
        {

            currentPlayerState = PlayerStates.PLAYER_IDLE;

            deathPitRespawnPosition = collision.gameObject.transform.GetChild(0).gameObject.transform.position;

            GameManager.currentGameState = GameStates.GAMEOVER_MENU;

            DisableParticle();



            deathPitRespawn = true;


        }

    }

    void LifeGained(Collider2D collision, string message)
    {
        Destroy(collision.gameObject);//remove the body

        lifeUI.GetComponent<PowerupUIController>().remainingAmount.fillAmount = 1;

        GameManager.instance.PowerUp(message);
    }

    void GiveSpeedBoost()//boosts the speed of the player
    {
        hasSpeedBoost = true;
        runningSpeed = boostRunningSpeed;
    }

    private void OnCollisionStay2D(Collision2D collision)//any code that should execute every frame when in collision goes here
    {
        if(collision.gameObject.tag == "DeathPit")
        {
            DisableParticle();
        }

        if (collision.gameObject.tag == "Ground" && currentPlayerState == PlayerStates.PLAYER_IDLE)//if the player is idle and the player's rigidbody is still and collided with the ground, then stop its velocity and continue
        {
            _rigidbody.velocity = Vector2.zero;
        }
    }

    IEnumerator AcknowledgeCollision(Collision2D collision)//detect the collision between the player and the ground after waiting for .5 seconds
    {
        yield return new WaitForSeconds(.5f);
        IgnoreCollision(collision, false);
    }

    void IgnoreCollision(Collision2D collision, bool ignore = true)//function that handles the ignorance of collision during a 
    {

        Collider2D other = collision.gameObject.GetComponent<Collider2D>();//other is initialized with the collider of the gameobject which collides with the player

        Physics2D.IgnoreCollision(other, GetComponent<CircleCollider2D> (),ignore);//ignore the collision between the player's circle collider and the box collider of the ice
        Physics2D.IgnoreCollision(other, GetComponent<BoxCollider2D>(), ignore);//ignore the collision between the player's box collider and the box collider of the ice
    }

    void GetAllTrailParticles()
    {
        trailParticles.Add(trailParticle.GetComponent<ParticleSystem>());
        trailParticles.Add(trailParticle.transform.GetChild(0).GetComponent<ParticleSystem>());

    }




    public void PlayerDeath(string deathCause)
    {



        currentPlayerState = PlayerStates.PLAYER_IDLE;

        GameManager.instance.DeathInitiation(deathCause);
    }



    void CheckForPit()
    {
        Vector2[] rayDirection = new Vector2[8]
        {
            Vector2.up,
            Vector2.down,
            Vector2.left,
            Vector2.right,
            (Vector3.up + Vector3.right).normalized,
            (Vector3.up + Vector3.left).normalized,
            (Vector3.down + Vector3.right).normalized,
            (Vector3.down + Vector3.left).normalized

        };

        for (int i = 0; i < 8; i++)
        {
            try
            {
                RaycastHit2D ray = Physics2D.Raycast(transform.position, rayDirection[i]);

                if (ray.collider.gameObject.tag == "DeathPitBed")//turns the rotation of the player smoothly
                {
                    Vector3 objectScale = ray.collider.gameObject.transform.localScale;

                    objectScale = Vector3.Lerp(objectScale, new Vector3(objectScale.x, -.22f, objectScale.z), 1f);

                    ray.collider.gameObject.transform.localScale = objectScale;

                    Debug.Log("death pit bed found!");
                }
            }
            catch
            {
                Debug.Log("No Collider Found");
            }



        }
    }

    public void DisableShield()
    {
        hasShield = false;
        shieldImage.SetActive(false);
    }

    void PlayerActions()
    {
        switch (currentPlayerState)
        {
            case PlayerStates.PLAYER_IDLE:

                if(isGrounded == true)
                {
                   _rigidbody.velocity = Vector2.zero;
                }
                else
                {
                    _rigidbody.velocity = Vector2.down * 10;//if the player is idle and not grounded, then add a velocity downwards
                }

                DisableParticle();
                break;

            case PlayerStates.PLAYER_RUNNING:
                _rigidbody.velocity = new Vector2(runningSpeed, _rigidbody.velocity.y);
                break;

            case PlayerStates.PLAYER_JUMPING_ON_AIR:
                _rigidbody.velocity = new Vector2(runningSpeed, _rigidbody.velocity.y);
                break;

            default:
                break;
        }
    }

    public void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);//loads the current scene again
    }

    void GameInput()//when the user clicks on the screen, the boy jumps
    {
        if (Input.GetMouseButtonUp(0) && !IsPointerOverUIObject() && !GameManager.instance.isGamePaused)//this code is used in android to allow running again after the player missed/cancelled the flip and was in air
        {
            runningSpeedIncrement = 0;
            repositionPlayer = true;
            AnimationSetBool(true, false, false);
        }

        if (currentPlayerState != PlayerStates.PLAYER_JUMPING_ON_AIR && currentPlayerState != PlayerStates.PLAYER_IDLE && Input.GetMouseButtonDown(0) && !IsPointerOverUIObject() && !GameManager.instance.isGamePaused)//if the player state is not on air or Idle and the user clicked on the screen then the player jumps and gets ready for flip
        {
            currentPlayerState = PlayerStates.PLAYER_JUMPING_ON_AIR;

            isGrounded = false;


            DisableParticle();
            repositionPlayer = false;
            _rigidbody.AddForce(new Vector2(0, jumpSpeed), ForceMode2D.Impulse);


            AnimationSetBool(false, false, true);

        }

        if (currentPlayerState == PlayerStates.PLAYER_JUMPING_ON_AIR && currentPlayerState != PlayerStates.PLAYER_IDLE && Input.GetMouseButton(0) && !IsPointerOverUIObject() && !GameManager.instance.isGamePaused)//if the player is in the air and after the player jumps, the user is holding the left mouse then the flip happens
        {
            playerSprites.transform.rotation = Quaternion.Euler(0, 0, playerRotationSpeed);

            if(flipCompletionScoreUpdated == false)
            {
                FlipCompletion();
                flipCompletionScoreUpdated = true;
            }

            if(playerSprites.transform.rotation.eulerAngles.z >= 30)
            {
                flipCompletionScoreUpdated = false;
            }


            playerRotationSpeed += 5f;
        }
    }



    void DisableParticle()//sets the rate over time of the particles to zero and disables the particle effects of the trail
    {
        foreach (ParticleSystem P in trailParticles)
        {
            ParticleSystem.EmissionModule e = P.emission;
            e.rateOverTime = 0;
        }

        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.skiSoundSource.Stop();
        }



    }

    void EnableParticle()//sets the rate over time of the particles to back to 100 and enables the trail particle effect
    {
        foreach (ParticleSystem P in trailParticles)
        {
            ParticleSystem.EmissionModule e = P.emission;
            e.rateOverTime = trailParticleEmissionRate;
        }

        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.skiSoundSource.Play();
        }
    }

    void FlipCompletion()
    {
        if (playerSprites.transform.rotation.eulerAngles.z >= 330)
        {
            Invoke("DisableFlipCompletionEffects", .5f);
        }
    }

    void PlayerReposition()
    {
        playerSprites.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, playerSprites.transform.rotation.eulerAngles.z), Quaternion.Euler(0, 0, 0), .05f);//turns the rotation of the player towards the ground smoothly
        skateBoard.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, skateBoard.transform.rotation.eulerAngles.z), Quaternion.Euler(0, 0, 0), .05f);//turns the rotation of the player towards the ground smoothly

        FlipCompletion();




    }

    void DisableFlipCompletionEffects()
    {
    }

    bool IsPointerOverUIObject()//check if the click was made on the UI elements or not
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    void DeathPitActions()//when the player falls on death pit
    {
        if (GameManager.currentGameState == GameStates.CONTINUE_PLAYING)
        {
            transform.position = Vector2.Lerp(transform.position, deathPitRespawnPosition, .1f);
        }

    }

    public void AnimationSetBool(bool idle, bool run, bool jump)
    {
        animator.SetBool("idle", idle);
        animator.SetBool("run", run);
        animator.SetBool("jump", jump);
    }

}
