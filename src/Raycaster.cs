/*
 * Keeps a skateboard tilted to match the ground below it. Each frame a 2D ray is cast downward in
 * local space, and unless the player is airborne the board's z rotation eases toward the slope of
 * the surface that was hit.
 */
using UnityEngine;

public class Raycaster : MonoBehaviour {
    public GameObject skateBoard;
    public PlayerController playerController;

    void Awake () {
        // Looked up once here because Update reads the player's state every frame.
        playerController = FindObjectOfType<PlayerController>();
    }

    void Start () { }

    // Update is called once per frame
    void Update () {
        RaycastHit2D hit = Physics2D.Raycast (transform.position,
        transform.TransformDirection (Vector2.down), 1000f);

        if (playerController.currentPlayerState != PlayerStates.PLAYER_JUMPING_ON_AIR) {
            if (hit) {
                // Vector2.Angle has no sign, so the sign of cross.z picks which way to tilt. For
                // example, a level board over a 10 degree hit with cross.z at or below zero turns
                // to about 2 degrees this frame, 20 percent of the way.
                float angle = Vector2.Angle (hit.normal, transform.up);
                Vector3 cross = Vector3.Cross (hit.normal, transform.up);
                if (cross.z <= 0) {
                    skateBoard.transform.rotation = Quaternion.Lerp (Quaternion.Euler (0, 0, skateBoard.transform.rotation.eulerAngles.z),
                        Quaternion.Euler (0, 0, angle),
                        0.2f);

                } else if (cross.z > 0) {
                    skateBoard.transform.rotation = Quaternion.Lerp (Quaternion.Euler (0, 0, skateBoard.transform.rotation.eulerAngles.z),
                        Quaternion.Euler (0, 0, -angle),
                        0.2f);
                }

                // Green and red rays show in the Scene view whether the cast hit anything.
                Debug.DrawRay (transform.position, transform.TransformDirection (Vector2.down) * 1000,
                    Color.green);
            } else {
                Debug.DrawRay (transform.position, transform.TransformDirection (Vector2.down) * 1000, Color.red);
            }
        }
    }
}
