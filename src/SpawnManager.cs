/*
 * Builds an endless course ahead of the player from prefabs. When the last spawn point is within
 * spawnDistance ahead, one platform is placed a fixed offset past it, and PlatformSpawnAlgorithm
 * chooses which one. Its index doubles as a Platforms value, so the platforms list must follow
 * that enum's order. A cave platform repeats, and its first piece gets a boost, a warning and
 * reward pickups.
 */
using System.Collections.Generic;
using UnityEngine;


public class SpawnManager : MonoBehaviour
{
    public List<GameObject> platforms = new List<GameObject>();
    public List<GameObject> hills = new List<GameObject>();

    public Vector2 platformSpawnPosition;
    public Vector2 spwanPositionDeteminator;
    public Vector2 previousPlatformSpawnPoint;
    Transform player;
    Platforms lastPlatform;
    public float spawnDistance=30f;
    public int totalCavePlatforms=3;
    int currentCavePlatforms;

    public GameObject speedBoost;
    public GameObject warning;
    public GameObject caveReward;
    public GameObject caveRewardApple;
    
    void Awake()
    {
        currentCavePlatforms = totalCavePlatforms;
        // The step between platforms is computed once. For example, a previous point of (10,0) and
        // a determinator of (0,5) give (10,-5), so platforms go at (20,-5), (30,-10) and so on.
        platformSpawnPosition = previousPlatformSpawnPoint - spwanPositionDeteminator ;
        player = FindObjectOfType<PlayerController>().gameObject.transform;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update() 
    {
        // At most one platform is spawned per frame.
        if(previousPlatformSpawnPoint.x-player.position.x<=spawnDistance)
        {
           SpawnPlatform();
        }
    }

    public void SpawnPlatform()
    {
        var item=Instantiate(platforms[PlatformSpawnAlgorithm()]);
        item.transform.position = previousPlatformSpawnPoint + platformSpawnPosition;
        // Converting from Vector3 drops z, so the next offset builds on x and y only.
        previousPlatformSpawnPoint = item.transform.position;

        if (lastPlatform == Platforms.PLATFORM_ICE_BREAKING_CAVE||lastPlatform==Platforms.PLATFORM_ICE_SPIKE_CAVE)
        {
            // The counter still equals totalCavePlatforms only for the first piece of a cave, so
            // the extras are spawned once per cave.
            if (currentCavePlatforms > totalCavePlatforms - 1)
            {
                var speedBost=Instantiate(speedBoost);
                var w=Instantiate(warning);
                var rewardCoins= Instantiate(caveReward);
                var rewardApples= Instantiate(caveRewardApple);
                // Offsets are relative to the new platform. Subtracting (20,-15) puts the boost 20
                // left and 15 up.
                speedBost.transform.position = item.transform.position-new Vector3(20f,-15f);
                w.transform.position = item.transform.position-new Vector3(27f,-25f);
                rewardCoins.transform.position = item.transform.position + new Vector3(28f,-10);
                rewardApples.transform.position = item.transform.position + new Vector3(70,-32);
            }
       
        }
    }


    /// <summary>
    /// Returns the platforms index to spawn next and updates lastPlatform and the cave counter.
    /// </summary>
    int PlatformSpawnAlgorithm()
    {
        if (lastPlatform == Platforms.PLATFORM_INIT)
        {
            // Random.Range with ints excludes the upper bound, so this picks a value from 1 to 12.
            lastPlatform = (Platforms) Random.Range(1, 13);
        }
        else
        {
            if (lastPlatform == Platforms.PLATFORM_ICE_BREAKING_CAVE||lastPlatform==Platforms.PLATFORM_ICE_SPIKE_CAVE)
            {
                // With totalCavePlatforms 3, the same cave comes back while the counter drops 3 to
                // 2 to 1 to 0, which is four pieces in all. A resting platform follows, and the
                // counter is reset for the next cave.
                if (currentCavePlatforms == 0)
                {
                    lastPlatform = Platforms.PLATFORM_RESTING;
                    currentCavePlatforms = totalCavePlatforms;
                }
                else
                {
                    currentCavePlatforms--;
                }

                return (int) lastPlatform;
            }
            
            // Random and resting platforms alternate, so two non-resting picks never come in a
            // row.
            lastPlatform = lastPlatform == Platforms.PLATFORM_RESTING ? (Platforms) Random.Range(1, 13) : Platforms.PLATFORM_RESTING; // after every surface platform there should be a resting platform
            
        }
        
        
        return (int) lastPlatform;
        
    }

}
