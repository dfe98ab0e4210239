/*
 * Plays sound effects through a single AudioSource. Start stores the instance in the static sound,
 * so other scripts reach Play through Sound_.sound only after the first frame's Start has run;
 * until then that field is null.
 */
using UnityEngine;

[System.Serializable]
public class SoundList {
	public AudioClip _sound_Sfx_ballgen;
	public AudioClip _sound_Sfx_hitball;
	/// <summary>
	/// One clip per combo level, at least CONTROLLER_.ballcount.
	/// </summary>
	public AudioClip[] _sound_Sfx_hitballMatch;
	public AudioClip _sound_Sfx_hitballPerfect;
	public AudioClip _sound_Sfx_hitice;
	public AudioClip _sound_Sfx_hitobs;
	public AudioClip _sound_Sfx_hititem;
	public AudioClip _sound_Sfx_DropFill;
	public AudioClip _sound_Sfx_End;
	public AudioClip _sound_Sfx_MissionFinish;
}

public class Sound_ : MonoBehaviour {

	static public Sound_ sound;

	public SoundList _list = new SoundList();
	public AudioSource _source;

	/// <summary>
	/// Runs in the first Host.Frame after the scene is built, not when the component is added.
	/// </summary>
	void Start () {
		sound = this;
	}

	public void Play( AudioClip clip ){
		_source.PlayOneShot( clip );
	}
}
