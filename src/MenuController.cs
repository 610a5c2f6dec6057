/*
 * Drives the main menu: Start shows the main panel and hides options, the option and back buttons
 * swap the two panels, play loads Introscene, and exit quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    [SerializeField]
    private GameObject mainMenu;
    [SerializeField]
    private GameObject optionsMenu;
    void Start()
    {
        mainMenu.SetActive(true);
        optionsMenu.SetActive(false);
    }
    public void PlayButton()
    {
        SceneManager.LoadScene("Introscene");

    }
    public void OptionButton()
    {
        mainMenu.SetActive(false);
        optionsMenu.SetActive(true);

    }
    public void ExitButton()
    {
        // Application.Quit has no effect when running inside the editor.
        Application.Quit();
    }
    public void BackButton()
    {
        optionsMenu.SetActive(false);
        mainMenu.SetActive(true);
    }

}
