/*
 * Applies the inspector sorting order and layer name to the assigned renderer once, at Awake, when
 * one is set.
 */
using UnityEngine;

public class SortingRenderer : MonoBehaviour {

public Renderer renderer;
public int sortingOrder;
public string sortingLayerName = "Default";

	void Awake()
    {
		if(renderer != null)
		{
			renderer.sortingOrder = sortingOrder;
			renderer.sortingLayerName = sortingLayerName;
		}
    }
}
