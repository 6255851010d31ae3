/*
 * Plays music and sound effects, each through an AudioSource on a named child ("music", "Win",
 * "Click" and others) that is looked up on every call, so a missing child or source silently skips
 * the call. Effects are gated by GameStateManager.PlayAudio and music by
 * GameStateManager.PlayMusic. Update polls that music flag every frame and stops or restarts the
 * loop to match it. PlayWin pauses the music and sets continueAfterWinSound, and Update resumes
 * the music once the win source stops.
 */
using UnityEngine;
using System;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// The clip PlayMusic loads. The Switch methods set it even when music is disallowed, so a
	/// later restart from Update uses the latest choice.
	/// </summary>
	private AudioClip audioCurrentMusic = null;
	/// <summary>
	/// Set by PlayWin and cleared by Update once the "Win" source has finished.
	/// </summary>
	public bool continueAfterWinSound = false;

	/// <summary>
	/// The first AudioManager to wake keeps this slot; later ones are neither stored nor destroyed.
	/// </summary>
	public static AudioManager instance = null;

	public AudioClip audioClick = null;
	public AudioClip audioClickBack = null;
	public AudioClip audioReload = null;
	public AudioClip audioStar1 = null;
	public AudioClip audioStar2 = null;
	public AudioClip audioStar3 = null;
	public AudioClip audioFlash1 = null;
	public AudioClip audioFlash2 = null;
	public AudioClip audioStartSwipe = null;
	public AudioClip audioShortSwipe = null;
	public AudioClip audioMediumSwipe = null;
	public AudioClip audioCantStartThere = null;
	public AudioClip audioWinLevel = null;
	public AudioClip audioGameMusic = null;
	public AudioClip audioStartMusic = null;

	public static AudioManager GetInstance()
	{
		return instance;
	}

	public void Awake()
	{
		if (instance == null)
		{ 
			instance = this;
		}
	}

	public void Start()
	{
		audioCurrentMusic = audioStartMusic;
		PlayMusic();
	}

	public void Update()
	{
		if (continueAfterWinSound)
		{
			Transform transformWin = transform.Find("Win");
			if (transformWin)
			{
				AudioSource audioSourceWin = transformWin.GetComponent<AudioSource>();
				if (audioSourceWin)
				{
					if (!audioSourceWin.isPlaying)
					{
						UnpauseGameMusic();
						continueAfterWinSound = false;
					}
				}
			}	
		}

		GameStateManager gameStateManager = GameStateManager.GetInstance();

		if (gameStateManager != null)
		{
			// StopMusic discards the position, so re-enabling music restarts the current clip from
			// its beginning through the branch below.
			if (!gameStateManager.PlayMusic)
			{
				if (IsMusicPlaying())
				{
					StopMusic();
				}
			}
			else
			{
				if (!IsMusicPlaying())
				{
					// A paused source reports isPlaying as false, so without this check PlayMusic
					// would restart the track during the win sound instead of letting it resume.
					if (!continueAfterWinSound)
					{
						PlayMusic();
					}
				}
			}
		}
	}




	/// <summary>
	/// Returns true when no GameStateManager exists, so effects still play; AllowPlayMusic follows
	/// the same rule for music.
	/// </summary>
	public bool AllowPlayEffects()
	{
		GameStateManager gameStateManager = GameStateManager.GetInstance();

		if (gameStateManager != null)
		{
			return gameStateManager.PlayAudio;
		}

		return true;
	}

	public bool AllowPlayMusic()
	{
		GameStateManager gameStateManager = GameStateManager.GetInstance();

		if (gameStateManager != null)
		{
			return gameStateManager.PlayMusic;
		}

		return true;
	}

	public void PlayClick()
	{
		if (!AllowPlayEffects())
		{
			return;
		}

		Transform transfomGrid = transform.Find("Click");

		if (transfomGrid)
		{
			AudioSource audioSource = transfomGrid.GetComponent<AudioSource>();

			if (audioSource)
			{
				audioSource.PlayOneShot(audioClick);
			}
		}
	}

	public void PlayWin()
	{
		if (!AllowPlayEffects())
		{
			return;
		}

		Transform transfomGrid = transform.Find("Win");

		if (transfomGrid)
		{
			AudioSource audioSource = transfomGrid.GetComponent<AudioSource>();
			
			if (audioSource)
			{
				// Pausing keeps the music position for UnpauseGameMusic; when effects are
				// disallowed the method returns earlier and the music is not paused.
				PauseGameMusic();
				audioSource.PlayOneShot(audioWinLevel);
				continueAfterWinSound = true;
			}
		}
	}

	public void PlayReload()
	{
		if (!AllowPlayEffects())
		{
			return;
		}

		Transform transfomGrid = transform.Find("Reload");
		
		if (transfomGrid)
		{
			AudioSource audioSource = transfomGrid.GetComponent<AudioSource>();
			
			if (audioSource)
			{
				audioSource.PlayOneShot(audioReload);
			}
		}
	}

	public void PlayClickBack()
	{
		if (!AllowPlayEffects())
		{
			return;
		}

		Transform transfomGrid = transform.Find("ClickBack");
		
		if (transfomGrid)
		{
			AudioSource audioSource = transfomGrid.GetComponent<AudioSource>();
			
			if (audioSource)
			{
				audioSource.PlayOneShot(audioClickBack);
			}
		}
	}

	public void PlayFlashWallOne()
	{
		if (!AllowPlayEffects())
		{
			return;
		}

		Transform transfomGrid = transform.Find("flashOne");
		
		if (transfomGrid)
		{
			AudioSource audioSource = transfomGrid.GetComponent<AudioSource>();
			
			if (audioSource)
			{
				audioSource.PlayOneShot(audioFlash1);
			}
		}
	}

	public void PlayRandomSwipe()
	{
		if (!AllowPlayEffects())
		{
			return;
		}

		Transform transfomGrid = transform.Find("swipe");
		
		if (transfomGrid)
		{
			AudioSource audioSource = transfomGrid.GetComponent<AudioSource>();
			
			if (audioSource)
			{
				// The int overload excludes the upper bound, so rand is 0 or 1 and each clip is
				// picked about half the time.
				int rand = UnityEngine.Random.Range(0, 2);
				if (rand == 1)
				{
					audioSource.PlayOneShot(audioShortSwipe);
				}
				else
				{
					audioSource.PlayOneShot(audioMediumSwipe);
				}
			}
		}
	}

	public void PlayStartSwipe()
	{
		if (!AllowPlayEffects())
		{
			return;
		}

		Transform transfomGrid = transform.Find("startSwipe");
		
		if (transfomGrid)
		{
			AudioSource audioSource = transfomGrid.GetComponent<AudioSource>();
			
			if (audioSource)
			{
				audioSource.PlayOneShot(audioStartSwipe);
			}
		}
	}

	/// <summary>
	/// id is compared with the StarType values 26 and 27; any other id, such as 28 for Gold or an
	/// unrelated 0, plays audioStar3.
	/// </summary>
	public void PlayStar(int id)
	{
		if (!AllowPlayEffects())
		{
			return;
		}

		Transform transfomGrid = transform.Find("star");
		
		if (transfomGrid)
		{
			AudioSource audioSource = transfomGrid.GetComponent<AudioSource>();
			
			if (audioSource)
			{
				// bronze
				if (id == (int)SceneStarManager.StarType.Bronze)
				{
					audioSource.PlayOneShot(audioStar1);
				}
				// silver
				else if (id == (int)SceneStarManager.StarType.Silver)
				{
					audioSource.PlayOneShot(audioStar2);
				}
				// gold
				else
				{
					audioSource.PlayOneShot(audioStar3);
				}
			}
		}
	}

	public void SwitchToGameMusic()
	{
		// Switch to new clip
		audioCurrentMusic = audioGameMusic;

		// Play it
		PlayMusic();
	}

	public void SwitchToStartMusic()
	{
		// Switch to new clip
		audioCurrentMusic = audioStartMusic;
		
		// Play it
		PlayMusic();
	}

	/// <summary>
	/// Stops the source, swaps in audioCurrentMusic and plays from the start with looping on, so
	/// calling it while the same clip plays restarts that clip.
	/// </summary>
	public void PlayMusic()
	{
		if (!AllowPlayMusic())
		{
			return;
		}

		Transform transfomGrid = transform.Find("music");
		
		if (transfomGrid)
		{
			AudioSource audioSource = transfomGrid.GetComponent<AudioSource>();
			
			if (audioSource)
			{
				// Stop an audio loop from playing, if there is one already
				if (audioSource.isPlaying)
				{
					audioSource.Stop();
				}
				
				// Set audiosource clip with the current music clip
				audioSource.clip = audioCurrentMusic;
				
				// Play the current music clip
				audioSource.Play();
				
				// Enable audiosource loop
				audioSource.loop = true;
			}
		}
	}

	/// <summary>
	/// This method and the next three do not check the PlayAudio or PlayMusic flags.
	/// </summary>
	public void PauseGameMusic()
	{
		Transform transformMusic = transform.Find("music");
		if (transformMusic)
		{
			AudioSource audioSourceMusic = transformMusic.GetComponent<AudioSource>();
			if (audioSourceMusic)
			{
				audioSourceMusic.Pause();
			}
		}		
	}

	/// <summary>
	/// Returns false when the "music" child or its source is missing; Update then calls PlayMusic
	/// each frame, which finds nothing to play.
	/// </summary>
	public bool IsMusicPlaying()
	{
		Transform transformMusic = transform.Find("music");
		if (transformMusic)
		{
			AudioSource audioSourceMusic = transformMusic.GetComponent<AudioSource>();
			if (audioSourceMusic)
			{
				return audioSourceMusic.isPlaying;
			}
		}		

		return false;
	}

	public void StopMusic()
	{
		Transform transformMusic = transform.Find("music");
		if (transformMusic)
		{
			AudioSource audioSourceMusic = transformMusic.GetComponent<AudioSource>();
			if (audioSourceMusic)
			{
				audioSourceMusic.Stop();
			}
		}
	}

	public void UnpauseGameMusic()
	{
		Transform transformMusic = transform.Find("music");
		if (transformMusic)
		{
			AudioSource audioSourceMusic = transformMusic.GetComponent<AudioSource>();
			if (audioSourceMusic)
			{
				audioSourceMusic.UnPause();
			}
		}
	}

	public void PlayCantStartThere()
	{
		if (!AllowPlayEffects())
		{
			return;
		}

		Transform transfomGrid = transform.Find("cantStartThere");
		
		if (transfomGrid)
		{
			AudioSource audioSource = transfomGrid.GetComponent<AudioSource>();
			
			if (audioSource)
			{
				// Already Playing??
				if (audioSource.isPlaying)
				{
					return;
				}

				audioSource.PlayOneShot(audioCantStartThere);
				audioSource.loop = false;
			}
		}
	}
}
