/*
 * Holds the music and sound-effect sources in arrays indexed by the CsDefines enums. The On and
 * Off methods toggle a whole group by volume, and the Play and Stop methods act on the one source
 * for an enum value.
 */
using UnityEngine;

public class CsAudioManager : MonoBehaviour {
	/// <summary>
	/// Slot i must hold the source for enum member i, with COUNT setting the length; an empty slot
	/// makes the toggles and plays throw.
	/// </summary>
	public AudioSource[]	_musics					= new AudioSource[(int)CsDefines.MusicList.COUNT];
	public AudioSource[]	_sfxs					= new AudioSource[(int)CsDefines.SFXList.COUNT];

	/// <summary>
	/// Muting only changes volume, so a source that is playing keeps running silently.
	/// </summary>
	public void MusicOn() {
		foreach(AudioSource source in _musics)
			source.volume = 1.0f;
	}
	public void MusicOff() {
		foreach(AudioSource source in _musics)
			source.volume = 0;
	}
	public void SFXOn() {
		foreach(AudioSource source in _sfxs)
			source.volume = 1.0f;
	}
	public void SFXOff() {
		foreach(AudioSource source in _sfxs)
			source.volume = 0;
	}

	public void PlayMusic(CsDefines.MusicList name) {
		_musics[(int)name].Play();
	}
	public void PlaySFX(CsDefines.SFXList name) {
		_sfxs[(int)name].Play();
	}

	public void StopSFX(CsDefines.SFXList name) {
		_sfxs[(int)name].Stop();
	}
}
