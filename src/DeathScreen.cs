/*
 * Handles the death screen buttons: restart tops up the EnergyBar, sets its audio volume and
 * reloads MAIN, while exit quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathScreen : MonoBehaviour
{
    public static float energy = 100;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void RestartButton()
    {
        //restarts
        EnergyBar energyBar = FindObjectOfType<EnergyBar>();
        // Adds 100 on top of whatever remains; EnergyBar clamps the total to maxFillAmount on its
        // next Update.
        energyBar.currentFillAmount += energy;
        energyBar.audioSource.volume = (0.08f);
        SceneManager.LoadScene("MAIN");
    }

    public void ExitButton()
    {
        //quites
        Application.Quit();
    }
}
