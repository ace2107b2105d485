/*
 * Applies sortOrder to the TextMesh's renderer in Awake, setting where the text draws among other
 * renderers.
 */
using UnityEngine;

public class TextMeshSortOrder : MonoBehaviour
{
	public int sortOrder;
	TextMesh _textMesh;
	MeshRenderer _meshRenderer;

	private void Awake()
	{
		_textMesh = GetComponent<TextMesh>();
		_meshRenderer = _textMesh.GetComponent<MeshRenderer>();

		_meshRenderer.sortingOrder = sortOrder;
	}
}
