using UnityEngine;

/// <summary>
/// Only quits the application.
/// </summary>
public class WinScreen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ExitButton()
    {
        Application.Quit();
        
    }
}
