/*
 * Plays named sounds through one AudioSource per configured Sound. Each source is created at Start
 * on a child of this persistent singleton and set up from that Sound's clip, volume, pitch, loop
 * and mixer group. Effects go through playSound, gated by the SFX setting, while background music
 * is switched by playStopBgMusic against its own setting. The volume and snapshot methods act on
 * the mixer directly.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound{
	private AudioSource audioSource;
	public AudioMixerGroup audioMixerGroup;
	public string clipName;
	public AudioClip audioClip;
	[Range(0,1)]
	public float volume;
	[Range(0,3)]
	public float pitch;
	public bool loop;
	public bool playOnAwake;
	
	/// <summary>
	/// Must run before play or Stop, which use the source stored here.
	/// </summary>
	public void setSource(AudioSource _audioSource)
	{
		audioSource = _audioSource;
		audioSource.clip = audioClip;
		audioSource.pitch = pitch;
		audioSource.volume = volume;
		audioSource.loop = loop;
		audioSource.playOnAwake = playOnAwake;
		audioSource.outputAudioMixerGroup = audioMixerGroup;
	}
	
	public void play()
	{	
		audioSource.Play();
	}
	public void Stop()
	{
		audioSource.Stop();
	}
}

public class ManagerSound : MonoBehaviour
{
	public static readonly string button_click = "button_click";
	public static readonly string game_win 	 = "game_win";
	public static readonly string game_lose = "game_lose";
	public static readonly string firework_gift = "firework_gift";
	public static readonly string camera_click = "camera_click";
	public static readonly string collect_item = "collect_item";
	public static readonly string player_step = "player_step";
	public static readonly string player_success = "player_success";

    public static ManagerSound instance;
	public static bool isGameSFXEnable;
	
	public AudioMixer audioMixter;
	public AudioMixerSnapshot startSnapshot;
    public AudioMixerSnapshot playerDieSnapshot;

	[SerializeField]
	private Sound[] sounds;
	
	/// <summary>
	/// The name must match a parameter exposed on the mixer, where volumes are in decibels.
	/// </summary>
	public void setMasterVol(float _masterVol)
	{
		audioMixter.SetFloat("MasterVolume", _masterVol);
	}
	public void setBgMusicVol(float _bgMusicVol)
	{
		audioMixter.SetFloat("BGMusicVolume", _bgMusicVol);
	}
	public void setSFXVol(float _sfxVol)
	{
		audioMixter.SetFloat("SFXVolume", _sfxVol);
	}
	public void SnapshotGameStart(float timeToRech)
	{
		startSnapshot.TransitionTo(timeToRech);
	}
	public void SnapshotGameOver(float timeToRech)
	{
		playerDieSnapshot.TransitionTo(timeToRech);
	}
	
	void Awake() 
	{   // first load
		if (!instance) {
			instance = this;
		} else {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		isGameSFXEnable = DataPreferance.isSFXEnable();
		for (int i = 0; i < sounds.Length; i++)
		{
			GameObject _go = new GameObject("sound_" + i + "_" + sounds[i].clipName);
			_go.transform.SetParent(this.transform);
			sounds[i].setSource(_go.AddComponent<AudioSource>());
		}
		playStopBgMusic(true);
	}
	
	/// <summary>
	/// Plays the first Sound whose clipName matches; an unknown name does nothing.
	/// </summary>
	private void playTrack(string _name)
	{
		for (int i = 0; i < sounds.Length; i++)
		{
			if(sounds[i].clipName == _name)
			{
				sounds[i].play();
				return;
			}
		}

	}
	public void stopSound(string _name)
	{
		for (int i = 0; i < sounds.Length; i++)
		{
			if(sounds[i].clipName == _name)
			{
				sounds[i].Stop();
				return;
			}
		}
	}

	public void playSound(string sName) {
		// isGameSFXEnable is read from preferences only in Start, so later calls use that stored
		// value.
		if(isGameSFXEnable)
			playTrack(sName);
	}
	
	public void playStopBgMusic(bool playOrStop) {
		if (playOrStop && DataPreferance.isBGMusicEnable()) {
			playTrack("bg_music_1");
		}
		else {
			stopSound("bg_music_1");
		}
	}

}
