/*
 * Central player for UI sounds, positional effects and a rotating music playlist, with volumes
 * kept in PlayerPrefs. Each play call spawns a prefab from Resources and scales its AudioSource by
 * the matching volume and scale fields, doing nothing without a main camera, while disabled or
 * once quitting begins. Music lives on one AudioSource under the camera; PlayMusic must be called
 * repeatedly, since it replaces a finished track with the next one and eases the volume on each
 * call. Awake picks a random starting track and loads the saved volumes.
 */
using UnityEngine;

public class SFXScript : MonoBehaviour {
	public Camera mainCamera;
	
	bool isShuttingDown;
	
	public AudioSource music;
	
	public float musicVolume = 0.5f;
	public float musicVolumeScale = 0.5f;
	
	public float sfxVolume = 0.5f;
	public float sfxVolumeScale = 0.5f;
	
	public float uiVolume = 0.5f;
	public float uiVolumeScale = 0.5f;
	
	float musicStartVolume;
	
	public bool muteAll;
	
	#region Music Tracks
	string[] tracks = new string[]{	"Ursa",
									"Evolving",
									"Arch",
									"TheDust",
									"Ghost",
									"Ember"};

	int trackIndex;
	bool trackIsPlaying;
	#endregion
	
	// Use this for initialization
	void Awake () {
		// The int overload of Random.Range gives 0 to Length-1; the clamp keeps trackIndex a valid
		// index either way.
		trackIndex = Mathf.RoundToInt(Random.Range(0,tracks.Length));
		if(trackIndex>=tracks.Length){
			trackIndex = tracks.Length-1;
		}
		
		Load();
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	internal void PlayGUI(string s, float scale=1.0f)
	{
		if(mainCamera == null)
			return;
		
		if(isShuttingDown || !enabled)
			return;
		
		Vector3 pos = mainCamera.transform.position;
		
		GameObject sfxObj = (GameObject)Instantiate(Resources.Load("AudioGUI/"+s), pos, mainCamera.transform.rotation);
		// Parented to the camera so UI sounds follow the view.
		sfxObj.transform.parent = mainCamera.transform;
		AudioSource sfxSource = sfxObj.GetComponent<AudioSource>();
		sfxSource.volume *= uiVolumeScale*uiVolume;
		sfxSource.dopplerLevel = 0;
		if(!muteAll){
			sfxSource.Play();
		}
		// Each sound object is destroyed after 4 seconds, so longer clips stop there.
		Destroy(sfxObj, 4);
	}
	
	internal void Play(string s, Vector3 pos)
	{
		if(mainCamera == null)
			return;
		
		if(isShuttingDown || !enabled || s.Length == 0)
			return;
		
		Vector3 pos2 = pos;
		// Only x and z come from the caller; the height is matched to the camera.
		pos2.y = mainCamera.transform.position.y;
		
		GameObject sfxObj = (GameObject)Instantiate(Resources.Load("Audio/"+s), pos2, mainCamera.transform.rotation);
		AudioSource sfxSource = sfxObj.GetComponent<AudioSource>();
		sfxSource.volume *= sfxVolumeScale*sfxVolume;
		sfxSource.dopplerLevel = 0;
		if(!muteAll){
			sfxSource.Play();
		}
		
		Destroy(sfxObj, 4);
	}
	
	internal void PlayMusic(int forceIndex=-1, float forceVolume = 0)
	{
		if(mainCamera == null)
			return;
		
		if(isShuttingDown || !enabled)
			return;
		
		// A track that was started and has since finished is removed so a new one is created
		// below.
		if(music && trackIsPlaying && !music.isPlaying)
		{
			trackIsPlaying = false;
			Destroy(music.gameObject);
		}
		
		// A nonzero forceVolume replaces musicVolume itself, so it persists and is written by
		// Save.
		if(forceVolume!=0){
			musicVolume = forceVolume;
		}
		
		if(music == null)
		{
			Vector3 pos = mainCamera.transform.position;
			if(forceIndex!=-1){
				trackIndex = forceIndex;	
			}
			GameObject musicObj = (GameObject)Instantiate(Resources.Load("Music/"+tracks[trackIndex]), pos, mainCamera.transform.rotation);
			music = musicObj.GetComponent<AudioSource>();
			music.transform.parent = mainCamera.transform;
			music.priority = 0;
			// trackIndex now names the next track, wrapping from 5 back to 0.
			trackIndex++;
			if(trackIndex>= tracks.Length){
				trackIndex = 0;
			}
		}
		
		
		if(music)
		{
			if(musicVolume==0){
				music.volume = 0;
			} else {
				// Eases 0.3*deltaTime of the gap per call; with scale 0.5 and volume 0.8 the
				// target is 0.4.
				music.volume = Mathf.Lerp(music.volume, musicVolumeScale*musicVolume, (0.3f)*Time.deltaTime);
			}
			
			if(!music.isPlaying)
			{
				if(!muteAll)
				{
					if(music.enabled)
					{
						music.Play();
						trackIsPlaying = true;
					}
				}
				
					// A source not yet playing is reset to silent, so each new track fades in from
					// zero.
					music.volume = 0;
			}
		}
	}
	
	void OnApplicationQuit()
	{
		isShuttingDown = true;
	}
	
	internal void Save()
	{
		// Volumes are stored as whole tenths, e.g. 0.5 is saved as 5.
		PlayerPrefs.SetInt("VolumeSFX", Mathf.RoundToInt(sfxVolume*10));
		PlayerPrefs.SetInt("VolumeUI", Mathf.RoundToInt(uiVolume*10));
		PlayerPrefs.SetInt("VolumeMusic", Mathf.RoundToInt(musicVolume*10));
		
		PlayerPrefs.Save();
	}
	
	internal void Load()
	{
		if(PlayerPrefs.HasKey("VolumeSFX"))
		{
			// Dividing by 10 undoes Save, so 5 becomes 0.5; a missing key keeps the current value.
			sfxVolume = PlayerPrefs.GetInt("VolumeSFX")/10.0f;
		}
		
		if(PlayerPrefs.HasKey("VolumeUI"))
		{
			uiVolume = PlayerPrefs.GetInt("VolumeUI")/10.0f;
		}
		
		if(PlayerPrefs.HasKey("VolumeMusic"))
		{
			musicVolume = PlayerPrefs.GetInt("VolumeMusic")/10.0f;
		}
	}
}
