/*
 * Decides what a thrown beer does on hitting something. On layer 6 the beer is simply removed.
 * Objects named Fire or DestroyableDoor are destroyed along with the beer. An EnemyBody is stunned
 * through Enemy.AddStun with its vision cone. The checks are independent, and Destroy takes effect
 * at the end of the frame, so later checks still run.
 */
using UnityEngine;

public class ThrowPickup : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(collision.gameObject.name);
        if(collision.gameObject.layer == 6)
        {
            Destroy(gameObject);
        }
        if ((collision.name == "Fire")|| (collision.name == "DestroyableDoor"))
        {
            Destroy(collision.gameObject);
            Destroy(gameObject);
        }


        if (collision.name == "EnemyBody")
        {
            Enemy enemyScript = collision.transform.GetComponentInParent<Enemy>();
            GameObject visionCone = collision.gameObject.transform.GetChild(0).
                    gameObject.transform.GetChild(1).gameObject;

            enemyScript.AddStun(visionCone);
            Destroy(gameObject);
        }
    }
}
