/*
 * Plays a two-part intro: intro1 shows for 4 s, then intro2 shows for 5 s with the audio volume
 * raised to 0.2, and MAIN loads 9 s after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroScript : MonoBehaviour
{
    [SerializeField]
    private GameObject intro1;
    [SerializeField]
    private GameObject intro2;
    [SerializeField]
    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        intro1.SetActive(true);
        intro2.SetActive(false);
        StartCoroutine(Intro());
    }
    IEnumerator Intro()
    {
        yield return new WaitForSeconds(4);
        intro1.SetActive(false);
        intro2.SetActive(true);
        audioSource.volume = (0.2f);
        yield return new WaitForSeconds(5f);
        SceneManager.LoadScene("MAIN");



    }
}
