/*
 * Instantiates the canvas prefab on Awake only when no object tagged Canvas exists, so no second
 * copy is added.
 */
using Unity.VisualScripting;
using UnityEngine;

public class InitializeCanvas : MonoBehaviour
{
    public GameObject canvas;
    void Awake()
    {
        Debug.Log("Awake");
        if (GameObject.FindGameObjectsWithTag("Canvas").Length == 0)
        { 
            Instantiate(canvas);
            Debug.Log("Canvas");
        }
    }

}
