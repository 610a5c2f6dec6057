/*
 * Pulls a nearby player body toward the bed and snaps it onto the bed on contact. Update copies
 * the energy level from the EnergyBar into the static playerEnergy every frame, and the trigger
 * handler uses it to choose how hard to pull. On collision with the Player, boxCollider is
 * disabled, and it is enabled again when any collider leaves the trigger.
 */
using UnityEngine;

public class BedScript : MonoBehaviour
{
    public float gravitationalForce = 100;
    public BoxCollider2D boxCollider;
    public static float playerEnergy;
    private void Start()
    {
        
    }
    void Update()
    {
        playerEnergy = FindObjectOfType<EnergyBar>().currentFillAmount;
    }



    private void OnTriggerStay2D(Collider2D collision)
    {
        Rigidbody2D playerRigidbody2D = collision.GetComponent<Rigidbody2D>();
        if (playerRigidbody2D != null)
        {
            Vector2 direction = this.transform.position - playerRigidbody2D.transform.position;
            // The force falls off as 1/distance; e.g. 100 at distance 2 gives 50.
            float distance = direction.magnitude;

            if (distance > 0)
            {
                // Below 25 energy the pull is stronger: at distance 3 the force is 100/3 ≈ 33.3,
                // against 75/3 = 25 at 25 energy or more.
                if (playerEnergy < 25)
                 {
                    gravitationalForce = 100f;
                    Vector2 force = direction.normalized * gravitationalForce / distance;
                    playerRigidbody2D.AddForce(force,ForceMode2D.Force);
                 }
                else
                {
                    gravitationalForce = 75f;
                    Vector2 force = direction.normalized * gravitationalForce / distance;
                    playerRigidbody2D.AddForce(force,ForceMode2D.Force);
                }

            }


        }

    }




    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Moves the player to the bed's own position; PlayerScript handles the same collision
            // by freezing its Rigidbody2D and recording the bed's Popout point.
            collision.rigidbody.transform.position = this.transform.position;
            boxCollider.enabled = false;
            gravitationalForce = 0;
        }

    }





    private void OnTriggerExit2D(Collider2D collision)
    {
        boxCollider.enabled = true;
        gravitationalForce = 100;

    }


}
