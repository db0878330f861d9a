/*
 * Scrolls an endless near parallax strip and shifts both layer holders in depth. The near holder
 * slides left at speed every frame unless the player has died. Once the player gets spawnDistance
 * past the last near layer, a copy of nearLayer is placed one spacing beyond it and the first is
 * destroyed, so only two tracked layers rotate. Depth eases toward base plus 10 while jumping and
 * back to base while running; other states leave it unchanged.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    PlayerController player;

    public float speed = 2f;//the speed

    public float spawnDistance = 50f;//the point for respawn

    public GameObject nearLayersHolder;
    public GameObject farthestLayersHolder;
    public float nearLayerZ;
    public float farthestLayerZ;



    public GameObject firstNearLayer;
    public GameObject lastNearLayer;
    public float nearLayerDistance;
    public GameObject nearLayer;

    Transform playerTransform;


    // Start is called before the first frame update
    void Start()
    {
        // Expects to be a child of the object carrying PlayerController.
        player = transform.parent.GetComponent<PlayerController>();
        nearLayerZ = nearLayersHolder.transform.position.z;
        farthestLayerZ = farthestLayersHolder.transform.position.z;

        // Spacing between generated layers. For example, with the first layer at x 0 and the last
        // at x 40, the next one is placed at x 80.
        nearLayerDistance = lastNearLayer.transform.position.x - firstNearLayer.transform.position.x;

        playerTransform = player.gameObject.transform;

    }

    // Update is called once per frame
    void Update()
    {
        if (playerTransform.position.x - lastNearLayer.transform.position.x >= spawnDistance) // when distance exceeds gernerate layer
        {
            // Setting parent afterwards keeps this world position, so the new layer then scrolls
            // with the holder.
            GameObject newNearLayer = Instantiate(nearLayer, new Vector3(lastNearLayer.transform.position.x + nearLayerDistance, lastNearLayer.transform.position.y, lastNearLayer.transform.position.z), Quaternion.identity);

            // set the parrent of the generated parallex
            newNearLayer.transform.parent = nearLayersHolder.transform;


            // remove the first layer as well and plus change variables as well for next generation.
            Destroy(firstNearLayer);
            // The old last layer becomes the first one, the next to be destroyed.
            firstNearLayer = lastNearLayer;
            lastNearLayer = newNearLayer;

        }

        if(player.currentPlayerState != PlayerStates.PLAYER_DIED)
        {
            nearLayersHolder.transform.position -= Vector3.right * Time.deltaTime * speed;
        }

        if (player.currentPlayerState == PlayerStates.PLAYER_JUMPING_ON_AIR)
        {
            JumpParallexEffect(nearLayersHolder, nearLayerZ + 10);
            JumpParallexEffect(farthestLayersHolder, farthestLayerZ + 10);
        }
        else if(player.currentPlayerState == PlayerStates.PLAYER_RUNNING)
        {
            JumpParallexEffect(nearLayersHolder, nearLayerZ);
            JumpParallexEffect(farthestLayersHolder, farthestLayerZ);
        }
        
    }

    public void JumpParallexEffect(GameObject obj, float targetDistance)
    {
        // Moves 1% of the remaining depth gap per frame. For example, from z 0 toward 10 it moves
        // 0.1 first, then 0.099.
        obj.transform.position = new Vector3(
            obj.transform.position.x,
            obj.transform.position.y,
            Mathf.Lerp(obj.transform.position.z, targetDistance, 0.01f)
        );
    }
}
