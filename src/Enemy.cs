/*
 * Moves an enemy body either back and forth between two patrol points or straight at the player,
 * and turns a light child to face the direction of travel. PlayerScript switches chasing on and
 * off through ChangeIsChasing as the player enters, stays in and leaves the detection cone.
 * ThrowPickup calls AddStun when a thrown object hits the body. isChasingPlayer is static, so
 * every Enemy shares one value. chaseCD holds the enemy still after a chase or stun before
 * patrolling resumes.
 */
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Enemy : MonoBehaviour
{
    [SerializeField] private float Speed;
    [SerializeField] private GameObject pointA;
    [SerializeField] private GameObject pointB;
    [SerializeField] private GameObject EnemyBody;
    private GameObject lightObject;
    public static bool isChasingPlayer;
    // Start is called before the first frame update
    void Start()
    {
        lightObject = EnemyBody.transform.Find("LightDirection").gameObject;

    }

    // Update is called once per frame
    void Update()
    {
        if (isChasingPlayer)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            // Each step is Speed squared times deltaTime, unlike the patrol's Speed times
            // deltaTime: with Speed 3 the chase covers 9 units per second and the patrol 3.
            EnemyBody.transform.position = Vector3.MoveTowards(EnemyBody.transform.position, player.transform.position, Speed*Time.deltaTime*Speed);
            Vector3 difference = player.transform.position - EnemyBody.transform.position;
            LookingDirecation(difference);
            // Held at 1 while chasing, so once the chase ends the enemy stands still for 1 s
            // before patrolling again.
            chaseCD = 1;



        }
        else
        {
        if(chaseCD <=0)
            {
                RoutineMovement();
            }
        else
            {
                chaseCD -= Time.deltaTime;
                GameObject visionCone = gameObject.transform.GetChild(0).
                        transform.GetChild(0).transform.GetChild(1).gameObject;
                // Re-enables the cone that a stun turned off, once the cooldown has run out.
                if (chaseCD <= 0)
                {
                    visionCone.GetComponent<PolygonCollider2D>().enabled = true;
                }


            }

        }





    }
    private bool goingPointA = true;
    /// <summary>
    /// Starts at 2, so a new enemy waits 2 s before its first patrol step.
    /// </summary>
    private float chaseCD = 2;
    private void RoutineMovement()
    {

        if (goingPointA)
        { 
            EnemyBody.transform.position = Vector3.MoveTowards(EnemyBody.transform.position, pointA.transform.position, Speed * Time.deltaTime);
            Vector3 difference = pointA.transform.position - EnemyBody.transform.position;
            LookingDirecation(difference);


            // MoveTowards lands exactly on the target once the remaining distance is shorter than
            // one step, so this equality is reached and the direction flips.
            if (pointA.transform.position == EnemyBody.transform.position)
            {
                goingPointA=false;
            }
        }
        else
        {
            EnemyBody.transform.position = Vector3.MoveTowards(EnemyBody.transform.position, pointB.transform.position, Speed * Time.deltaTime);
            Vector3 difference = pointB.transform.position - EnemyBody.transform.position;
            LookingDirecation(difference);

            if (pointB.transform.position == EnemyBody.transform.position)
            {
                goingPointA=true;
            }
        }


    }



    private void LookingDirecation(Vector3 difference)
    {
        // Picks the dominant axis. A tie goes to the horizontal branch, and a zero difference ends
        // up facing left.
        if (Mathf.Abs(difference.x) < Mathf.Abs(difference.y))
        {
            
            if (difference.y > 0)
            {
                
                //up
                lightObject.transform.eulerAngles = new Vector3(0, 0, 0);


            }
            else
            {

                lightObject.transform.eulerAngles = new Vector3(0, 0, 180);
            }

        }
        else
        {
            Debug.Log(gameObject.transform.GetChild(0));

            if (difference.x > 0)
            {
                //right

                lightObject.transform.eulerAngles = new Vector3(0, 0, 270);
                // Mirrors the first child horizontally to face right; the left branch sets its x
                // scale to -1.
                gameObject.transform.GetChild(0).transform.localScale = new Vector3(1,1,1);



            }
            else
            {
                //left

                lightObject.transform.eulerAngles = new Vector3(0, 0, 90);
                gameObject.transform.GetChild(0).transform.localScale = new Vector3(-1, 1, 1);


            }


        }



    }

    public void ChangeIsChasing(bool isChasing)
    {
        isChasingPlayer = isChasing;



    }

    public void AddStun(GameObject vision)
    {
        vision.GetComponent<PolygonCollider2D>().enabled = false;
        isChasingPlayer = false;
        // Adds to any remaining cooldown: a stun during a chase gives 1 + 2 = 3 s of standing
        // still before patrolling resumes.
        chaseCD += 2;


    }
}
