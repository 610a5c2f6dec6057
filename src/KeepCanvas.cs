/*
 * Marks its object to survive scene loads through DontDestroyOnLoad.
 */
using UnityEngine;

public class KeepCanvas : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
