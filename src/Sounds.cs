/*
 * Plays UI sound effects and turns music on or off through static methods. These go through the
 * last Sounds object to run Awake, so they need one to exist. Start reads the music setting from
 * SecurePrefs and setMusic writes it. The mixer's exposed Volume is set to 0 dB when music is on
 * and to -80 dB, effectively silent, when it is off.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Sounds : MonoBehaviour {
	
	public AudioMixer musicMixer;
	public AudioSource Button, BuySellSucess, BuySellFailed;
	private static Sounds s;
	private float nightVolume;
	private bool isMusic;
	
	void Awake () {
		s = this;
	}
	
	// Use this for initialization
	void Start () {
		isMusic = SecurePrefs.instance.getInt ("Music", 1) == 1;
		musicMixer.SetFloat ("Volume", isMusic ? 0 : -80);
	}
	
	public static void PlayButton() {
		s.Button.Play ();
	}
	
	public static void PlayBuySellSucess() {
		s.BuySellSucess.Play ();
	}
	
	public static void PlayBuySellFailed() {
		s.BuySellFailed.Play ();
	}
	
	public static void setMusic(bool m) {
		s.isMusic = m;
		SecurePrefs.instance.set ("Music", m ? 1 : 0);
		s.musicMixer.SetFloat ("Volume", s.isMusic ? 0 : -80);
		Analytics.LogEvent ("Options ", "Music " + (m ? "on" : "off"), 1);
	}
	
	public static bool getMusic() {
		return s.isMusic;
	}
}
