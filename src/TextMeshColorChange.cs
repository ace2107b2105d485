/*
 * Alternates a TextMesh between two colours every switchTime seconds while isSwitching is set,
 * then makes it fully transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextMeshColorChange : MonoBehaviour 
{
	public Color firstColor;
	public Color secondColor;
	public float switchTime = 1f;
	public bool isSwitching = false;
	TextMesh _textMesh = null;

	private void Start()
	{
		_textMesh = GetComponent<TextMesh>();
	}

	public void StartSwitching()
	{
		isSwitching = true;
		StartCoroutine(SwitchColors());
	}

	public void StopSwitching() 
	{
		isSwitching = false;
	}

	IEnumerator SwitchColors()
	{
		// StopSwitching only clears the flag, so the loop ends after its current pair of waits, up
		// to two switchTime periods later.
		while (isSwitching) 
		{
			yield return new WaitForSeconds(switchTime);

			_textMesh.color = secondColor;

			yield return new WaitForSeconds(switchTime);

			_textMesh.color = firstColor;
		}

		_textMesh.color = Color.clear;
	}
}
