/*
 * Pages through a set of tutorial panels and shows only the current one. Enabling resets to the
 * first panel, and NextItem and PreviousItem step forward and back. They play a click when SFX are
 * on and stop at the ends without wrapping.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public GameObject[] tutorialItems;
    int currentTutItem;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Each time the tutorial opens it starts again at the first panel.
    /// </summary>
    void OnEnable()
    {
        currentTutItem = 0;
        for (int i = 0; i < tutorialItems.Length; i++)
        {
            if (currentTutItem == i)
            {
                tutorialItems[i].SetActive(true);
            }
            else
            {
                tutorialItems[i].SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void NextItem()
    {
        // On the last panel there is no sound and no advance, but the panels are still refreshed
        // below.
        if (currentTutItem != tutorialItems.Length-1)
        {
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }

            currentTutItem++;
        }
        
        if (currentTutItem<=tutorialItems.Length-1)
        {
            for (int i = 0; i < tutorialItems.Length; i++)
            {
                if (currentTutItem == i)
                {
                    tutorialItems[i].SetActive(true);
                }
                else
                {
                    tutorialItems[i].SetActive(false);
                }
            }
        }
    }
    
    public void PreviousItem()
    {
        // On the first panel the index stays at 0, so pressing back only shows the same panel
        // again.
        if (currentTutItem != 0)
        {
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }

            currentTutItem--;
        }
        if (currentTutItem>=0)
        {
            for (int i = 0; i < tutorialItems.Length; i++)
            {
                if (currentTutItem == i)
                {
                    tutorialItems[i].SetActive(true);
                }
                else
                {
                    tutorialItems[i].SetActive(false);
                }
            }
        }
    }
}
