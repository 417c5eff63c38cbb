/*
 * Plays music and sounds through AudioSource components that Awake adds to this object: one per
 * music track, one per looping sound, and one shared source for one-shot sounds. Update starts the
 * menu music each time menuScene becomes the loaded level and runs the menu music's fade.
 * LateUpdate copies the mute and volume settings from Globals onto every source each frame. For
 * the turret, boat and helicopter loops, callers add a loudness coefficient during the frame;
 * LateUpdate turns the sum into a volume and then clears it. StopAll(true, …) keeps those loops
 * silent until StartLoopSfx is called.
 */
using UnityEngine;

/// <summary>
/// Plays the music and the sounds through AudioSources on the "Audio Manager" object, which lives
/// for the whole session. Mute and volume are kept in Globals and saved with the settings. The
/// menu music starts by itself when the menu scene loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public AudioClip menuMusic;
	public AudioClip inGameMusic;
	public AudioClip inGameMusic2;

	public AudioClip airplaneLoop;
	public AudioClip fireLoop;
	public AudioClip alarmLoop;
	public AudioClip turretLoop;
	public AudioClip boatLoop;
	public AudioClip helicopterLoop;

	public AudioClip speedClip;
	public AudioClip highScoreClip;
	public AudioClip hitClip;
	public AudioClip explosionClip;
	public AudioClip explosionBigClip;
	public AudioClip buyClip;
	public AudioClip repairClip;
	public AudioClip swoosh1Clip;
	public AudioClip swoosh2Clip;
	public AudioClip coinPickClip;
	public AudioClip gemPickClip;
	public AudioClip fuelPickClip;
	public AudioClip powerUpPickClip;
	public AudioClip shieldOffClip;
	public AudioClip levelUpClip;
	public AudioClip rankUpClip;
	public AudioClip bossKillClip;
	public AudioClip planeAmmoFireClip;
	public AudioClip kamikazeClip;
	public AudioClip flyByClip;

	// Seconds a fade-out of the menu music takes, and the least time between two fly-by sounds.
	public float menuMusicFadeTime = 1f;
	/// <summary>
	/// Example: with the default 1, a FlyByPlay call 0.4 s after the last played one is ignored.
	/// </summary>
	public float flyByInterval = 1f;

	private AudioSource menuMusicSource;
	private AudioSource inGameMusicSource;
	private AudioSource inGameMusic2Source;

	private AudioSource airplaneSource;
	private AudioSource fireSource;
	private AudioSource alarmSource;
	private AudioSource turretSource;
	private AudioSource boatSource;
	private AudioSource helicopterSource;

	private AudioSource sfxSource;

	/// <summary>
	/// Starts true, so the distance-driven loops stay silent until StartLoopSfx is first called.
	/// </summary>
	private bool loopsStopped = true;
	/// <summary>
	/// Unlike the three coefficients below, this value is kept from frame to frame until
	/// FireSetIntensity changes it.
	/// </summary>
	private float fireIntensity;
	private float turretCoeff;
	private float boatCoeff;
	private float helicopterCoeff;

	private bool isMenuMusicFading;
	/// <summary>
	/// Multiplies the menu music volume. It drops from 1 toward 0 while a fade runs.
	/// </summary>
	private float menuMusicFade = 1f;
	/// <summary>
	/// This starts far in the past, so the first FlyByPlay call always plays.
	/// </summary>
	private float lastFlyByTime = -1000f;

	private string lastSceneName = string.Empty;

	public bool MusicMute
	{
		// The setters only write Globals. The sources pick up the change in the next LateUpdate.
		get { return Globals.musicMute; }
		set { Globals.musicMute = value; }
	}

	public bool SfxMute
	{
		get { return Globals.sfxMute; }
		set { Globals.sfxMute = value; }
	}

	public float MusicVolume
	{
		get { return Globals.musicVolume; }
		set { Globals.musicVolume = value; }
	}

	public float SfxVolume
	{
		get { return Globals.sfxVolume; }
		set { Globals.sfxVolume = value; }
	}

	void Awake()
	{
		menuMusicSource = AddSource(menuMusic, true);
		inGameMusicSource = AddSource(inGameMusic, true);
		inGameMusic2Source = AddSource(inGameMusic2, true);

		airplaneSource = AddSource(airplaneLoop, true);
		fireSource = AddSource(fireLoop, true);
		alarmSource = AddSource(alarmLoop, true);
		turretSource = AddSource(turretLoop, true);
		boatSource = AddSource(boatLoop, true);
		helicopterSource = AddSource(helicopterLoop, true);

		// A source with no clip and no looping, used only through PlayOneShot, so several one-shot
		// sounds can overlap on it.
		sfxSource = AddSource(null, false);
	}

	private AudioSource AddSource(AudioClip clip, bool loop)
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = loop;
		// Nothing plays until a Play call, including the menu music, which Update starts.
		source.playOnAwake = false;
		return source;
	}

	void Update()
	{
		// This fires once per level change, not every frame. Returning to menuScene from another
		// scene calls MenuMusicPlay again.
		if (Application.loadedLevelName != lastSceneName)
		{
			lastSceneName = Application.loadedLevelName;
			if (lastSceneName == "menuScene")
			{
				MenuMusicPlay();
			}
		}

		if (isMenuMusicFading)
		{
			// The fade uses unscaled time, so it still runs while Time.timeScale is 0. Example:
			// with a fade time of 1 s at 60 frames per second, it ends after about 60 frames.
			menuMusicFade -= Time.unscaledDeltaTime / menuMusicFadeTime;
			if (menuMusicFade <= 0f)
			{
				MenuMusicStop();
			}
		}
	}

	// The loops that distance drives (turret, boat, helicopter) get their volume from what was
	// added during the frame; a loop nobody added to falls silent.
	void LateUpdate()
	{
		menuMusicSource.volume = Globals.musicVolume * menuMusicFade;
		inGameMusicSource.volume = Globals.musicVolume;
		inGameMusic2Source.volume = Globals.musicVolume;
		menuMusicSource.mute = Globals.musicMute;
		inGameMusicSource.mute = Globals.musicMute;
		inGameMusic2Source.mute = Globals.musicMute;

		airplaneSource.volume = Globals.sfxVolume;
		alarmSource.volume = Globals.sfxVolume;
		sfxSource.volume = Globals.sfxVolume;
		// The fire loop follows its stored intensity rather than a per-frame sum. An intensity of
		// 0 silences it but does not stop it.
		fireSource.volume = Globals.sfxVolume * fireIntensity;
		SetLoopVolume(turretSource, turretCoeff);
		SetLoopVolume(boatSource, boatCoeff);
		SetLoopVolume(helicopterSource, helicopterCoeff);
		// The sums are cleared after use. A distance-driven loop therefore keeps sounding only
		// while something adds to it every frame.
		turretCoeff = 0f;
		boatCoeff = 0f;
		helicopterCoeff = 0f;

		airplaneSource.mute = Globals.sfxMute;
		fireSource.mute = Globals.sfxMute;
		alarmSource.mute = Globals.sfxMute;
		turretSource.mute = Globals.sfxMute;
		boatSource.mute = Globals.sfxMute;
		helicopterSource.mute = Globals.sfxMute;
		sfxSource.mute = Globals.sfxMute;
	}

	private void SetLoopVolume(AudioSource source, float coeff)
	{
		// Example: two turrets adding 0.7 and 0.6 give 1.3, which Clamp01 caps at full volume. A
		// loop plays only when its sum is above 0 and looping sounds are not stopped; otherwise it
		// is stopped.
		source.volume = Globals.sfxVolume * Mathf.Clamp01(coeff);
		if (coeff > 0f && !loopsStopped)
		{
			if (!source.isPlaying)
			{
				source.Play();
			}
		}
		else if (source.isPlaying)
		{
			source.Stop();
		}
	}

	// Music

	public void MenuMusicPlay()
	{
		isMenuMusicFading = false;
		// Cancels any fade in progress and restores full volume. If the track is already playing,
		// it keeps playing without restarting.
		menuMusicFade = 1f;
		if (!menuMusicSource.isPlaying)
		{
			menuMusicSource.Play();
		}
	}

	public void MenuMusicStop()
	{
		isMenuMusicFading = false;
		// The fade level is left as it was; the next MenuMusicPlay resets it to 1.
		menuMusicSource.Stop();
	}

	public void FadeOutMenuMusic()
	{
		isMenuMusicFading = true;
	}

	public void InGameMusicPlay()
	{
		inGameMusicSource.Play();
	}

	public void InGameMusicStop()
	{
		inGameMusicSource.Stop();
	}

	public void InGameMusic2Play()
	{
		inGameMusic2Source.Play();
	}

	public void InGameMusic2Stop()
	{
		inGameMusic2Source.Stop();
	}

	/// <summary>
	/// Stops the looping sounds and/or the music. Looping sounds stay off until StartLoopSfx.
	/// </summary>
	public void StopAll(bool stopLoopSfx, bool stopMusic)
	{
		if (stopLoopSfx)
		{
			// Setting this also makes SetLoopVolume keep the turret, boat and helicopter loops
			// stopped, even if callers keep adding to them.
			loopsStopped = true;
			airplaneSource.Stop();
			fireSource.Stop();
			alarmSource.Stop();
			turretSource.Stop();
			boatSource.Stop();
			helicopterSource.Stop();
		}
		if (stopMusic)
		{
			MenuMusicStop();
			inGameMusicSource.Stop();
			inGameMusic2Source.Stop();
		}
	}

	public void StartLoopSfx()
	{
		loopsStopped = false;
		// Only the airplane loop starts here. The distance-driven loops start in LateUpdate once
		// coefficients arrive, and the fire loop starts in FireSetIntensity.
		airplaneSource.Play();
	}

	// Looping sounds

	public void AirplaneStop()
	{
		airplaneSource.Stop();
	}

	public void FireSetIntensity(float intensity)
	{
		fireIntensity = intensity;
		// This starts the fire loop whenever the intensity is positive, whether or not looping
		// sounds are stopped.
		if (fireIntensity > 0f && !fireSource.isPlaying)
		{
			fireSource.Play();
		}
	}

	public void AlarmStop()
	{
		alarmSource.Stop();
	}

	public void TurretAddCoeff(float coeff)
	{
		// Negative inputs count as 0. Calls made within the same frame add up until LateUpdate
		// clears the sum.
		turretCoeff += Mathf.Max(0f, coeff);
	}

	public void TurretStop()
	{
		// This also discards anything added earlier in the same frame, so the loop does not
		// restart in the next LateUpdate unless something adds again.
		turretCoeff = 0f;
		turretSource.Stop();
	}

	public void BoatAddCoeff(float coeff)
	{
		boatCoeff += Mathf.Max(0f, coeff);
	}

	public void BoatStop()
	{
		boatCoeff = 0f;
		boatSource.Stop();
	}

	public void HelicopterLoopAddCoeff(float coeff)
	{
		helicopterCoeff += Mathf.Max(0f, coeff);
	}

	public void HelicopterLoopStop()
	{
		helicopterCoeff = 0f;
		helicopterSource.Stop();
	}

	// One-shot sounds

	private void PlaySfx(AudioClip clip)
	{
		// PlayOneShot with a null clip field plays nothing.
		sfxSource.PlayOneShot(clip);
	}

	public void SpeedPlay() { PlaySfx(speedClip); }
	public void HighScorePlay() { PlaySfx(highScoreClip); }
	public void HitPlay() { PlaySfx(hitClip); }
	public void ExplosionPlay() { PlaySfx(explosionClip); }
	public void ExplosionBigPlay() { PlaySfx(explosionBigClip); }
	public void BuyPlay() { PlaySfx(buyClip); }
	public void RepairPlay() { PlaySfx(repairClip); }
	public void Swoosh1Play() { PlaySfx(swoosh1Clip); }
	public void Swoosh2Play() { PlaySfx(swoosh2Clip); }
	public void CoinPickPlay() { PlaySfx(coinPickClip); }
	public void GemPickPlay() { PlaySfx(gemPickClip); }
	public void FuelPickPlay() { PlaySfx(fuelPickClip); }
	public void PowerUpPickPlay() { PlaySfx(powerUpPickClip); }
	public void ShieldOffPlay() { PlaySfx(shieldOffClip); }
	public void LevelUpPlay() { PlaySfx(levelUpClip); }
	public void RankUpPlay() { PlaySfx(rankUpClip); }
	public void BossKillPlay() { PlaySfx(bossKillClip); }
	public void PlaneAmmoFirePlay() { PlaySfx(planeAmmoFireClip); }
	public void KamikazePlay() { PlaySfx(kamikazeClip); }

	// Called every frame a shell passes close by, so it plays at most once per flyByInterval.
	public void FlyByPlay()
	{
		// Example: after a play at Time.time 10 with an interval of 1, calls up to 11 are ignored
		// and the first call at or after 11 plays. Time.time is scaled, so this gap does not
		// advance while the game is paused.
		if (Time.time - lastFlyByTime >= flyByInterval)
		{
			lastFlyByTime = Time.time;
			PlaySfx(flyByClip);
		}
	}
}
