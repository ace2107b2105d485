/*
 * Plays a timed boss alert. DisplayBossWarning enables the glitch effect, starts typing the
 * warning and the alarm, and raises the glitch randomly over 2.5 s. After a 1 s pause it switches
 * the text colours while holding a mild glitch, then fades the alarm and eases the glitch to zero
 * before disabling it and stopping the colour switch. The other public methods show the boss name
 * for 2 s, type an encounter warning, or show "WAVE n" for 3.5 s, each independent of the alert.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossWarning : MonoBehaviour
{
	public Kino.AnalogGlitch analogGlitch;
	public TypeToTextMesh typeToTextMesh;
	public TextMeshColorChange textMeshColorChange;
	public TextMesh bossName;
	public TypeToTextMesh encounterWarning;
	public TextMesh waveWarning;
	private float alarmVolume = .2f;
	AudioSource _audioSource = null;

	void Start ()
	{
		// Falls back to the first AnalogGlitch in the scene when none is assigned.
		if (analogGlitch == null) 
		{
			analogGlitch = FindObjectOfType<Kino.AnalogGlitch>();
		}

		_audioSource = GetComponent<AudioSource>();
	}

	public void StartBossWarning()
	{
		StartCoroutine(DisplayBossWarning());
	}

	IEnumerator FadeOutAudio()
	{
		// Starting from the 0.2 alarm volume, steps of 0.01 every 0.2 s take about 20 steps,
		// roughly 4 s, and this keeps running after DisplayBossWarning has finished.
		while (_audioSource.volume > 0) 
		{
			_audioSource.volume -= .01f;

			yield return new WaitForSeconds(.2f);
		}
		_audioSource.Stop();
	}

	IEnumerator DisplayBossWarning()
	{
		analogGlitch.enabled = true;
		analogGlitch.scanLineJitter = 0f;
		analogGlitch.verticalJump = 0f;
		analogGlitch.horizontalShake = 0f;
		analogGlitch.colorDrift = 0f;

		typeToTextMesh.StartTypingToMesh();
		_audioSource.Play();
		_audioSource.volume = alarmVolume;

		for (int i = 0; i < 5; i++) 
		{
			yield return new WaitForSeconds(.5f);

			// f runs 0, 0.01 … 0.04, and each field gets f times a random 1–5.05, so the strongest
			// step is about 0.2.
			float f = .01f * i;

			analogGlitch.scanLineJitter = f * UnityEngine.Random.Range(1f, 5.05f);
			analogGlitch.verticalJump = f * UnityEngine.Random.Range(1f, 5.05f);
			analogGlitch.horizontalShake = f * UnityEngine.Random.Range(1f, 5.05f);
			analogGlitch.colorDrift = f * UnityEngine.Random.Range(1f, 5.05f);
		}

		yield return new WaitForSeconds(1f);

		textMeshColorChange.StartSwitching();

		for (int i = 5; i < 10; i++) 
		{
			yield return new WaitForSeconds(.5f);

			float f = .0025f * i;

			analogGlitch.scanLineJitter = f;
			analogGlitch.verticalJump = f;
			analogGlitch.horizontalShake = f;
			analogGlitch.colorDrift = f;
		}

		StartCoroutine(FadeOutAudio());

		for (int i = 10; i >= 0; i--) 
		{
			yield return new WaitForSeconds(.05f);

			float f = .005f * i;

			analogGlitch.scanLineJitter = f;
			analogGlitch.verticalJump = f;
			analogGlitch.horizontalShake = f;
			analogGlitch.colorDrift = f;
		}

		analogGlitch.scanLineJitter = 0f;
		analogGlitch.verticalJump = 0f;
		analogGlitch.horizontalShake = 0f;
		analogGlitch.colorDrift = 0f;
		analogGlitch.enabled = false;
		textMeshColorChange.StopSwitching();

	}

	public void StartDisplayBossName(string bossName)
	{
		StartCoroutine(DisplayBossName(bossName));
	}

	IEnumerator DisplayBossName(string bossName)
	{
		this.bossName.text = bossName;
		yield return new WaitForSeconds(2);
		this.bossName.text = "";
	}

	public void StartDisplayEncounterWarning(string warning)
	{
		encounterWarning.StartTypingToMesh(warning);
	}

	public void StartWaveWarning(int waveNumber)
	{
		StartCoroutine(DisplayEncounterWarning("WAVE " + waveNumber.ToString()));
	}

	IEnumerator DisplayEncounterWarning(string wave)
	{
		this.waveWarning.text = wave;
		yield return new WaitForSeconds(3.5f);
		this.waveWarning.text = "";
	}
}
