using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform m_Target;  // Target to follow
    public float m_XOffset;     // X Offset
    public float m_YOffset;     // Y Offset
    public float m_DampTime = 10.0f; // Time before reaches the target
    public float margin = 0.1f; // For not moving immediately
    Vector3 targetDistance ;    // The distance between the objects

    // Use this for initialization
    void Start()
    {
        // Finding the target to the target to follow
        if (m_Target == null){
            m_Target = GameObject.FindGameObjectWithTag("Player").transform;
        }
        targetDistance = m_Target.transform.position - transform.position;
    }

    // Update is called once per frame
    void Update()
    {
  


    }

    void FixedUpdate()
    {

    }

    void LateUpdate()
    {
        // We have a reference to the target, so we must follow it
        transform.position = Vector3.Lerp(transform.position , m_Target.transform.position - targetDistance, 1f);
    }
}
