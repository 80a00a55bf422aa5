/*
 * A singleton that persists across scenes and plays looping background music from an inspector
 * clip array, through one AudioSource it adds to itself.
 */
using UnityEngine;

public class MyBgmManager : MySingletonMonoBehaviour<MyBgmManager>
{
    private AudioSource audioSource;

    [SerializeField]
	private AudioClip[] bgmSound = new AudioClip[1];

	public void Awake()
	{
        // Extra copies remove only this component and stop here, so only the singleton instance
        // sets up audio.
        if(this != MyBgmManager.Instance){
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(gameObject);

		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.loop = true;
		audioSource.volume = 0.5f;
	}

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }

    public void PlayBgmSound(int index)
    {
        // Requesting the clip already assigned does nothing, so the music carries on. An empty
        // slot stops playback.
        if(audioSource.clip == bgmSound[index])
        {
            return;
        }

        audioSource.Stop();
        audioSource.clip = bgmSound[index];

        if(bgmSound[index] != null)
        {
            audioSource.Play();
        }
    }
}
