/*
 * Plays music and sound effects from clip arrays set in the inspector, all through AudioSource
 * components added to this object at runtime. Start creates a reusable source for the turn-ending
 * alert and one for background music, which every music method then uses, so none of them may run
 * before Start. Each one-shot effect gets its own temporary source, which its coroutine destroys
 * once playback finishes. Music fades run as coroutines that change bgmSource.volume by a small
 * amount every frame.
 */
using UnityEngine;
using System.Collections;

public class AudioControllerScript : MonoBehaviour {
    
	// sound effects
	public AudioClip itemPickup, scroll, fusion;

	// audio sources
	AudioSource bgmSource, expSource, turnEndingSource;
	/// <summary>
	/// Target volume for the music. Fade steps are scaled by it, so a fade at deltaTime * bgmVolume
	/// takes about one second from bgmVolume to 0, and the half-rate steps in LoopBGM take about
	/// two.
	/// </summary>
	float bgmVolume = 1f;

	// clips
	public AudioClip[] backgroundMusic;
	public AudioClip[] rockInteractionSounds;
	public AudioClip[] abilitySounds;
	public AudioClip[] buttonSounds;
	public AudioClip[] alertSounds;
	public AudioClip[] pandaroSounds;
	public AudioClip[] gameEndSounds;
	public AudioClip[] expAndLevelUp;

	// check to see if we should play sounds
	// we want to play background music at the start
    bool playSounds;
    /// <summary>
    /// playSounds gates only the effects started through PlaySound and PlaySoundWithVariables. The
    /// turn-ending, EXP and music sources ignore it. playBackgroundMusic is set to false when a
    /// fade starts and back to true when PlayBattle or PlayMenu reaches full volume.
    /// </summary>
    bool playBackgroundMusic;

    // Use this for initialization
    void Start () {
        playSounds = true;
        playBackgroundMusic = true;
		// One source is kept for the turn-ending alert so that StopTurnEnding stops the same
		// source that PlayTurnEnding started.
		turnEndingSource = gameObject.AddComponent<AudioSource> ();
		PlayBackgroundMusicAtGameStart ();
	}

	void PlayBackgroundMusicAtGameStart(){
		bgmSource = gameObject.AddComponent<AudioSource> ();
		// Index 0 is the menu track and index 1 the battle track; FadeMenu and PlayMenu use 0, and
		// FadeBattle and PlayBattle use 1.
		bgmSource.clip = backgroundMusic [0];
		bgmSource.loop = true;
		bgmSource.volume = bgmVolume;
		bgmSource.Play ();
	}

	// only back ground music needs to be coroutined/looped
	IEnumerator LoopBGM(){
		while (true) {
			while (bgmSource.isPlaying) {
				// Fading starts once playback passes 90% of the clip's samples. For a
				// 1,000,000-sample clip, that happens after sample 900,000.
				if (bgmSource.timeSamples > bgmSource.clip.samples * 0.9f) {
					while (bgmSource.volume > 0) {
						bgmSource.volume -= Time.deltaTime * bgmVolume * .5f;
						yield return 0;
					}
				}
				yield return 0;
			}
			// Once the clip has stopped, waits a second, restarts it and fades back up to
			// bgmVolume.
			yield return new WaitForSeconds (1);
			bgmSource.Play ();

			while (bgmSource.volume < bgmVolume) {
				bgmSource.volume += Time.deltaTime * bgmVolume * .5f;
				yield return 0;
			}
			// Snaps to the exact target, because the last per-frame step can go past bgmVolume.
			bgmSource.volume = bgmVolume;
			yield return 0;
		}
	}

	// once menu closed, we want to set playback music to true again
	// fade out the music slowly
	IEnumerator FadeMenu(){
		// Fades only while the menu track is loaded; any other track keeps playing at its current
		// volume.
		if (bgmSource.clip == backgroundMusic [0]) {
			playBackgroundMusic = false;
			while (bgmSource.volume > 0) {
				bgmSource.volume -= Time.deltaTime * bgmVolume;
				yield return 0;
			}
			bgmSource.volume = 0;
		}
		yield return 0;
	}

	IEnumerator FadeBattle(){
		playBackgroundMusic = false;
		if (bgmSource.clip == backgroundMusic [1]) {
			while (bgmSource.volume > 0) {
				bgmSource.volume -= Time.deltaTime * bgmVolume;
				yield return 0;
			}
		}
		yield return 0;
	}

	IEnumerator PlayBattle(){
		bgmSource.clip = backgroundMusic [1];
		// Volume is set to bgmVolume before the loop, so the fade-in condition is already false
		// and the track starts at full volume.
		bgmSource.volume = bgmVolume;
		bgmSource.Play ();
		while (bgmSource.volume < bgmVolume) {
			bgmSource.volume += Time.deltaTime * bgmVolume;
			yield return 0;
		}

		bgmSource.volume = bgmVolume;

		playBackgroundMusic = true;
	}

	IEnumerator PlayMenu(){
		bgmSource.clip = backgroundMusic [0];
		bgmSource.volume = bgmVolume;
		bgmSource.Play ();
		while (bgmSource.volume < bgmVolume) {
			bgmSource.volume += Time.deltaTime * bgmVolume;
			yield return 0;
		}

		bgmSource.volume = bgmVolume;

		playBackgroundMusic = true;
	}

	IEnumerator PlaySoundWithVariables(AudioClip audioToBePlayed, float pitch){
		if (playSounds) {
			// Each call adds its own AudioSource, so overlapping effects do not cut each other
			// off. The coroutine polls once per frame until playback ends, then removes that
			// source.
			AudioSource soundSource = gameObject.AddComponent<AudioSource> ();
			soundSource.clip = audioToBePlayed;
			soundSource.pitch = pitch;

			soundSource.Play ();

			while (soundSource.isPlaying) {
				yield return 0;
			}

			Destroy (soundSource);
		}
	}

	/// <summary>
	/// volume defaults to 1; PlayItemPickupSound passes 0.45 to play quieter.
	/// </summary>
	IEnumerator PlaySound(AudioClip audioToBePlayed, float volume = 1f){
		if (playSounds) {
			AudioSource soundSource = gameObject.AddComponent<AudioSource> ();
			soundSource.clip = audioToBePlayed;
			soundSource.volume = volume;

			soundSource.Play ();

			while (soundSource.isPlaying) {
				yield return 0;
			}

			Destroy (soundSource);
		}
	}

	void PlayTurnEndingSound(){
		// The clip is assigned on every call, and Play restarts it from the beginning.
		turnEndingSource.clip = alertSounds [3];
		turnEndingSource.Play ();

	}

	void EndTurnEndingSound (){
		turnEndingSource.Stop();
		// Rewinding means the next PlayTurnEnding starts at the beginning of the clip.
		turnEndingSource.time = 0;
	}

	// button functions
	// ability
	public void PlayStoneHitSound(){
		StartCoroutine(PlaySound(rockInteractionSounds [0]));
	}

    public void PlayStoneDeathSound()
    {
        StartCoroutine(PlaySound(rockInteractionSounds[1]));
    }

    public void PlayStoneFreeze()
    {
        StartCoroutine(PlaySound(rockInteractionSounds[2]));
    }

    public void PlayPigAbilitySound()
    {
        StartCoroutine(PlaySound(abilitySounds[0]));
    }

    public void PlayPantherAbilitySound()
    {
        StartCoroutine(PlaySound(abilitySounds[1]));
    }

    public void PlayCowAbilitySound()
    {
        StartCoroutine(PlaySound(abilitySounds[2]));
    }

    public void PlayDragonAbilitySound()
    {
        StartCoroutine(PlaySound(abilitySounds[3]));
    }

    public void PlayPenguinAbilitySound()
    {
        StartCoroutine(PlaySound(abilitySounds[4]));
    }

	public void PlayOrcAbilitySound(){
		// A pitch of 1.75 plays the clip faster and higher than recorded.
		StartCoroutine (PlaySoundWithVariables (abilitySounds [5], 1.75f));
	}

	public void PlayMummyAbilitySound(){
		StartCoroutine (PlaySound (abilitySounds [6]));
	}

	public void PlaySkeletonAbilitySound(){
		StartCoroutine (PlaySound (abilitySounds [7]));
	}

    public void PlayGhostAbilitySound()
    {
        StartCoroutine(PlaySound(abilitySounds[8]));
    }

    public void PlayVampireAbilitySound()
    {
        StartCoroutine(PlaySound(abilitySounds[9]));
    }

    public void PlayResourceAbilitySound()
    {
        StartCoroutine(PlaySound(abilitySounds[10]));
    }

    // gen
    public void PlayItemPickupSound(){
		float volume = 0.45f;
		StartCoroutine(PlaySound(itemPickup, volume));
	}

	public void PlayButtonSound(){
		StartCoroutine(PlaySound(buttonSounds [0]));
	}

	public void PlayPopupSound(){
		StartCoroutine(PlaySound(alertSounds [0]));
	}

	public void PlayRewardGainSound(){
		StartCoroutine(PlaySound (alertSounds [1]));
	}

	public void PlayScrollSound(){
		StartCoroutine(PlaySound (scroll));
	}

	// pandaro sounds
	public void PlayPandaroHandUpSound(){
		StartCoroutine(PlaySound (pandaroSounds [0]));
	}

	public void PlayPandaroBounceSound(){
		StartCoroutine(PlaySound (pandaroSounds [1]));
	}

	public void PlayPandaroDoorOpenSound(){
		StartCoroutine(PlaySound (pandaroSounds [2]));
	}

	public void PlayPandaroStoneFlySound(){
		StartCoroutine(PlaySound (pandaroSounds [3]));
	}

	public void PlayPandaroRaritySound(){
		StartCoroutine(PlaySound (pandaroSounds [4]));
	}

	public void PlayPandaroPullLeverSound(){
		StartCoroutine(PlaySound (pandaroSounds [5]));
	}

	// end game
	public void PlayVictorySound(){
		StartCoroutine(PlaySound (gameEndSounds [0]));
	}

	public void PlayDefeatSound(){
		StartCoroutine(PlaySound (gameEndSounds [1]));
	}

	public void PlayTurnEnding(){
		PlayTurnEndingSound ();
	}

	public void StopTurnEnding(){
		EndTurnEndingSound ();
	}

	// random sounds
	public void PlayFusionSound(){
		StartCoroutine(PlaySound (fusion));
	}

	public void PlayNewTutorial(){
		StartCoroutine (PlaySound (alertSounds [2]));
	}

	public void PlayEXPGain(){
		// The EXP source is created on the first call and reused afterward, so StopEXPGain needs
		// PlayEXPGain to have run at least once.
		if (expSource == null) {
			expSource = gameObject.AddComponent<AudioSource> ();
			expSource.clip = expAndLevelUp [0];
			expSource.loop = false;
		}
		expSource.Play ();
	}

	public void StopEXPGain(){
		expSource.Stop ();
	}

	public void PlayLevelUp(){
		StartCoroutine (PlaySound (expAndLevelUp [1]));
	}

	// play the background music
	public void FadeMenuMusic(){
		StartCoroutine (FadeMenu ());
	}

	public void FadeBattleMusic(){
		StartCoroutine (FadeBattle ());
	}

	public void PlayBattleMusic(){
		StartCoroutine (PlayBattle ());
	}

	public void PlayMenuMusic(){
		StartCoroutine (PlayMenu ());
	}

	// sound settings
	public void TurnOnSounds() {
		// The setting is checked only when an effect starts, so effects already playing carry on.
		playSounds = true;
	}

    public void TurnOffSounds()
    {
        playSounds = false;
    }
}
