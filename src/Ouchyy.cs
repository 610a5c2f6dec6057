using UnityEngine;
/// <summary>
/// Tells the energy bar whether this object is overlapping a Light-tagged trigger.
/// </summary>
public class Ouchyy : MonoBehaviour
{

    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Light")
        {
            FindObjectOfType<EnergyBar>().SetIsInLight(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Light")
        {
            // Leaving any one light marks the player as out, even if another light still overlaps.
            FindObjectOfType<EnergyBar>().SetIsInLight(false);

        }
    }



}
