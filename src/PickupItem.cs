using UnityEngine;

/// <summary>
/// Adds energy on any trigger contact, plays the gulp through the main camera's source, and removes
/// itself.
/// </summary>
public class PickupItem : MonoBehaviour
{
    [SerializeField]
    private float energy = 20;
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip audioGulp;

    // Start is called before the first frame update
    void Start()
    {
        audioSource =GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        FindObjectOfType<EnergyBar>().currentFillAmount += energy;
        audioSource.PlayOneShot(audioGulp);
        Destroy(gameObject);
    }


}
