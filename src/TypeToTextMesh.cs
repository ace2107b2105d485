/*
 * Types the strings in textToType into this object's TextMesh one letter at a time after a start
 * delay, pausing after each string and then clearing the mesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TypeToTextMesh : MonoBehaviour
{
    [TextArea]
	public List<string> textToType;

	public float timeToStart = 2;
	public float secondsPerLetter = .1f;
	public float waitTimeBetweenText = 1f;
	public bool typeOnStart = false;
	
	private TextMesh _textMesh;

	void Start ()
	{
		GetTextMesh();
		if (typeOnStart)
		{
			StartCoroutine(TypeToMesh());
		}
	}

	TextMesh GetTextMesh()
	{
		if (_textMesh) 
		{
			return _textMesh;
		}
		_textMesh = GetComponent<TextMesh>();
		return _textMesh;
	}

	public void StartTypingToMesh()
	{
		StartCoroutine(TypeToMesh());
	}

	public void StartTypingToMesh(string textToAdd)
	{
		// The string stays in the list, so every later typing pass retypes all earlier strings
		// before it.
		textToType.Add(textToAdd);
		StartCoroutine(TypeToMesh());
	}

	IEnumerator TypeToMesh()
	{
        yield return new WaitForSeconds(timeToStart);

		// A copy, so a string appended meanwhile does not break this typing.
		foreach (string s in textToType.ToArray())
		{
			foreach (char c in s.ToCharArray())
			{
				AppendTextToMesh(c);
				yield return new WaitForSeconds(secondsPerLetter);
			}
			yield return new WaitForSeconds(waitTimeBetweenText);
			ClearMesh();
		}
	}

	void AppendTextToMesh(char c)
	{
		// Appends rather than replaces, so the text builds up letter by letter until ClearMesh.
		GetTextMesh().text += c.ToString();
	}

	void ClearMesh()
	{
		GetTextMesh().text = "";
	}
}
