/*
 * Makes the Text on this object blink forever: Flash hides it after one second, shows it after
 * another, then starts itself again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Blink : MonoBehaviour
{

	Text text;

	void Start () {

		text = GetComponent<Text>();

		StartCoroutine("Flash");
	}

	IEnumerator Flash() {
		yield return new WaitForSeconds(1f);
		text.enabled = false;
		yield return new WaitForSeconds(1f);
		text.enabled = true;
		StartCoroutine("Flash");

	}

	void Update () {
		
	}
}
