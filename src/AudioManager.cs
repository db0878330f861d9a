/*
 * Holds the music and sound-effect switches, keeps them in a small binary file, and plays the
 * game's clips. The first Start claims the static instance, loads or creates the file, and copies
 * the flags onto MenuManager's toggles. It then plays background music if enabled and saves. Other
 * scripts check audioData.isSFXOn before calling PlaySFX, which spawns a short-lived AudioSource
 * per sound.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    /// <summary>
    /// The file stores these two flags as one byte each, music first and then SFX. SaveLocalMethod
    /// and LoadLocalMethod must keep that order.
    /// </summary>
    public AudioData audioData = new AudioData(true, true);


    // variables
    public AudioClip backgroundMusic;
    public AudioClip skiSoundEffect;

    public AudioClip click, yeppie, wooCool, warm, vitamin, citrus, protein, crashLanding, coin, landing, ouch, shield, birdFly, iceBreaking;

    public AudioClip yeppie_female, woo_cool_female, warm_female, citrus_female, vitamin_female, protein_female,
                     ouch_female, shield_female;

    public AudioSource backgroundSource;
    public AudioSource skiSoundSource;


    // start called before first frame update.
    void Start()
    {
        if (instance == null)
        {
            instance = this;

            audioData.isMusicOn = true;
            audioData.isSFXOn = true;

            // Both flags are forced to true just before this call. As a result, a newly created
            // file stores true, true, while an existing file overwrites them with the saved
            // values.
            FileSetup();

            MenuManager.instance.musicToggle.isOn = audioData.isMusicOn;
            MenuManager.instance.soundsToggle.isOn = audioData.isSFXOn;

            // Reads the values back from the toggles just set, so audioData matches what the menu
            // shows.
            audioData.isMusicOn = MenuManager.instance.musicToggle.isOn;
            audioData.isSFXOn = MenuManager.instance.soundsToggle.isOn;

            // Assign Background music to music source;
            backgroundSource.clip = backgroundMusic;
            skiSoundSource.clip = skiSoundEffect;

            if (audioData.isMusicOn)
            {
                backgroundSource.Play();
            }
            SaveLocalMethod();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    // Method to play audio file
    //sound sfx, which sound to play from the inspector.
    public void PlaySFX(AudioClip clip, float volume = 1f)
    {
        // A temporary object per sound lets several clips overlap. It is destroyed after 2
        // seconds, which cuts off any longer clip.
        GameObject sfx = new GameObject();


        sfx.AddComponent<AudioSource>();
        sfx.GetComponent<AudioSource>().PlayOneShot(clip, volume);
        Destroy(sfx, 2f);
    }

    public void ChangeMusicStatus(Toggle toggle)
    {
        // The flag is flipped rather than copied from the toggle, while playback follows
        // toggle.isOn. The two stay in step only if each call matches exactly one change of the
        // toggle.
        audioData.isMusicOn = !audioData.isMusicOn;


        if (toggle.isOn)
        {
            backgroundSource.Play();
        }
        else
        {
            backgroundSource.Stop();
        }
        SaveLocalMethod();
    }

    public void ChangeSFXStatus(Toggle toggle)
    {
        audioData.isSFXOn = !audioData.isSFXOn;

        SaveLocalMethod();
    }

    public void FileSetup()
    {
        if (!System.IO.File.Exists(DataPath()))
        {
            FileStream f = System.IO.File.Create(DataPath());

            BinaryWriter writer = new BinaryWriter(f);
            writer.Write(audioData.isMusicOn);
            writer.Write(audioData.isSFXOn);
            writer.Flush();

            f.Close();
        }
        else if (System.IO.File.Exists(DataPath()))
        {
            LoadLocalMethod();
        }

    }


    static string DataPath()
    {
        return Application.persistentDataPath + "/ski-racer-audio-data";
    }

    public void SaveLocalMethod()
    {
        // OpenOrCreate writes from the start of the file. Since the file is always two bytes, the
        // old values are fully overwritten.
        FileStream f = File.Open(DataPath(), FileMode.OpenOrCreate);

        BinaryWriter writer = new BinaryWriter(f);
        writer.Write(audioData.isMusicOn);
        writer.Write(audioData.isSFXOn);
        writer.Flush();

        f.Close();
    }

    public void LoadLocalMethod()
    {
        FileStream f = File.Open(DataPath(), FileMode.Open);

        BinaryReader reader = new BinaryReader(f);

        bool music = reader.ReadBoolean();
        bool sfx = reader.ReadBoolean();
        audioData = new AudioData(music, sfx);

        f.Close();
    }

    private void OnApplicationQuit()
    {
        SaveLocalMethod();
    }

    [System.Serializable]
    public struct AudioData
    {
        public bool isMusicOn;
        public bool isSFXOn;

        public AudioData(bool music = true, bool sfx = true)
        {
            this.isMusicOn = music;
            this.isSFXOn = sfx;
        }
    }
}
