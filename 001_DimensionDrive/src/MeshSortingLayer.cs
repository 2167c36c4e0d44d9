/*
 * Copies the configured sorting layer name and order onto this object's MeshRenderer once at
 * Start; later edits to these fields are not applied.
 */
using UnityEngine;

using System.Security.Cryptography;


public class MeshSortingLayer : MonoBehaviour
{
    public string sortingLayer = "Default";

    public int orderInLayer;

    MeshRenderer _renderer;

    // Use this for initialization
    void Start()
    {
        _renderer = gameObject.GetComponent<MeshRenderer>();

        _renderer.sortingLayerName = sortingLayer;

        _renderer.sortingOrder = orderInLayer;
    }
}
