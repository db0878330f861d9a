using UnityEngine;
using UnityEngine.UI;

public class ShieldUiController : MonoBehaviour
{
    public Image remainingAmount;
    PlayerController player;
    public float remainingTime = 1.0f;
    public float reduceRate = 0.25f;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        remainingAmount.fillAmount -= reduceRate * Time.deltaTime;

        if (remainingAmount.fillAmount <= 0)
        {
            remainingAmount.fillAmount = 1f;
            player.DisableShield();
            gameObject.SetActive(false);
        }
    }
}
