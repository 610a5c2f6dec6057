/*
 * Controls the player each frame: movement from the input axes, sprite flipping, beer throwing,
 * escaping a bed, and death once the EnergyBar reaches zero. Update reads energy from the
 * EnergyBar; at zero it freezes the body, and DeathScreen loads 2 s later. Collisions and triggers
 * handle beds, locked doors, the finish, enemy contact, detection cones and pickups, whose flags
 * live in HoldItems. The static playerAreaExiting carries the name of the scene just left across a
 * load, so Start can place the player by the door that leads back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PlayerScript : MonoBehaviour
{
    [SerializeField]
    public float moveSpeed =6f;

    [SerializeField] private GameObject beerPrefab;
    /// <summary>
    /// Set by DoorScript through RoomChange before a scene load and read by SpawnAtDoor in the next
    /// scene; it is static, so it outlives the load.
    /// </summary>
    public static string playerAreaExiting;
    private float horizontal;
    private float vertical;

    [SerializeField]
    private float throwSpeed = 5;

    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private AudioSource audioMove;
    [SerializeField]
    private AudioClip audioThrow;

    [SerializeField]
    private AudioClip audioLightSwitch;
    [SerializeField]
    private AudioClip audioKey;

    bool isStuck = false;
    /// <summary>
    /// Number of E presses needed to escape a bed.
    /// </summary>
    int counter = 5;
    public static float playerEnergy;
    public static bool hasSalonKey;
    public bool isDead =false;
    int beerCount = 0;
    Animator animator;
    private Rigidbody2D rb2d;
    private Vector3 popoutLocation;

    void Awake()
    {
        
        rb2d = GetComponent<Rigidbody2D>();
        animator=GetComponent<Animator>();


    }

    private void Start()
    {
        SpawnAtDoor(playerAreaExiting);
        animator = GetComponent<Animator>();

        
    }

    void Update()
    {
        Move();
        Flip();
        
        playerEnergy = FindObjectOfType<EnergyBar>().currentFillAmount;
        

        if (isStuck)
        {
            // Each press lowers counter by one. After five presses it reaches 0, and the next
            // frame runs the release branch, so five presses free the player.
            if ((Input.GetKeyDown(KeyCode.E)) && counter >= 0)
            {
                counter--;
            }
            else if (counter <= 0)
            {
                    // Keeps only rotation frozen, which undoes the FreezeAll set by the bed
                    // collision, and moves the player to the Popout point recorded then.
                    rb2d.constraints = RigidbodyConstraints2D.FreezeRotation;
                    rb2d.transform.position = popoutLocation;
                counter = 5;
                    isStuck = false;
                    
            }
        }
        // An enemy touch sets energy to 0, so death follows on the next Update.
        if (playerEnergy <= 0)
        {
            animator.SetBool("isDead", true);
            isDead = true;

        }
        if (isDead)
        {
            rb2d.constraints = RigidbodyConstraints2D.FreezeAll;
            // This branch runs every frame while dead and starts a coroutine each time; the
            // earliest one loads DeathScreen 2 s after death.
            StartCoroutine(TimeDeathScreen());

        }
        if(isStuck)
        {
            // Runs after Move, so the Speed value Move sent is overwritten with 0 while stuck.
            animator.SetFloat("Speed", 0);
        }



        ShootBeer();



    }

    private void ShootBeer()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            GameObject beerImage = GameObject.Find("BeerImage");
            // The enabled state of the BeerImage UI element serves as the held-beer flag: throwing
            // disables it and picking up a Throwable enables it again.
            if (beerImage.GetComponent<Image>().enabled)
            {
                beerImage.GetComponent<Image>().enabled = false;
                Vector3 mousePosition = Input.mousePosition;
                // With the camera at z = -10 this gives a depth of 10, so the point lands on the z
                // = 0 plane.
                mousePosition.z = -Camera.main.transform.position.z; // Convert screen space to world space
                Vector3 worldMousePosition = Camera.main.ScreenToWorldPoint(mousePosition);

                Debug.Log(worldMousePosition.x - transform.position.x);

                float offset = 0;

                // Spawns the beer 1.5 units toward the cursor's side: a cursor at the player's x +
                // 4 gives an offset of +1.5.
                if (worldMousePosition.x - transform.position.x > 0)
                {
                    offset = 1.5f;

                }
                else
                {
                    offset = -1.5f;
                }

                GameObject beer = Instantiate(beerPrefab, transform.position+new Vector3(offset,0,0), Quaternion.identity);
                //this is so the beer doest hit player after spawn
                beer.transform.Translate(  Vector2.right * 3 * Time.deltaTime,Space.Self );
                beer.AddComponent<Rigidbody2D>();
                // The Rigidbody2D is added at runtime and sent toward the cursor at throwSpeed, 5
                // units per second by default. The beer is destroyed after 5 s unless something
                // removes it first.
                beer.GetComponent<Rigidbody2D>().velocity = (worldMousePosition - transform.position).normalized * throwSpeed;
                audioSource.PlayOneShot(audioThrow);

                Destroy(beer, 5);

            }
        }
    }

    private void Move()
    {
        
        
        // Horizontal speed uses the raw axis, which is -1, 0 or 1 for keys, while vertical uses
        // the smoothed axis, which ramps up.
        float horizontalMovement = Input.GetAxisRaw("Horizontal");
        float verticalMovement = Input.GetAxis("Vertical");
        
        
        
        // Each velocity component is written only while its axis is non-zero; with no input the
        // Rigidbody2D keeps its current velocity.
        if    (Input.GetAxis("Horizontal") != 0)
        {
            rb2d.velocity = new Vector2(horizontalMovement * moveSpeed, rb2d.velocity.y);
            if (!audioMove.isPlaying)
            {
                audioMove.Play();
            }
        }

        if (Input.GetAxis("Vertical") != 0){
            rb2d.velocity = new Vector2(rb2d.velocity.x, verticalMovement * moveSpeed);
            if (!audioMove.isPlaying)
            {
                audioMove.Play();
            }
        }


        animator.SetFloat("Speed", Mathf.Abs(rb2d.velocity.x));
        animator.SetFloat("SpeedY", Mathf.Abs(rb2d.velocity.y));

        
    }
    
    private void Flip()
    {
        // Flips when the facing sign and horizontal velocity disagree by more than 0.2: a scale x
        // of 1 with velocity -0.5 gives -0.5 and flips, while a velocity of -0.1 does not.
        if (transform.localScale.x*rb2d.velocity.x< -0.2)
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

       
        }else if (transform.localScale.x * rb2d.velocity.x > 0)
        {
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);


        }
        

    }

    public void RoomChange(string roomName)
    {
        playerAreaExiting = roomName;

    }

    /// <summary>
    /// Maps the scene just left to a door object in this scene and places the player on that door's
    /// first child. Any other name, including null before any door has been used, leaves the player
    /// where the scene put them.
    /// </summary>
    private void SpawnAtDoor(string doorName)
    {
        GameObject targetDoor=null;


        if (doorName == "MAIN")
        {

            targetDoor = GameObject.Find("DoorPrefab") ;


        }else if (doorName == "Kitchen")
        {

            targetDoor = GameObject.Find("KitchenDoor") ;


        }else if (doorName == "Salon")
        {

            targetDoor = GameObject.Find("SalonDoor") ;


        }
        else if (doorName == "BottomRoom")
        {

            targetDoor = GameObject.Find("BottomDoor");


        }
        else if (doorName == "TopRoom")
        {

            targetDoor = GameObject.Find("TopDoor") ;


        }
        else
        {
            return;
        }
        gameObject.transform.position= targetDoor.transform.GetChild(0).gameObject.transform.position;


    }


    private void OnCollisionEnter2D(Collision2D collision)
    {


        if (collision.gameObject.tag == "Bed")
        {
            // FreezeAll holds the player on the bed until the E-press escape in Update lifts it.
            isStuck = true;
            rb2d.constraints = RigidbodyConstraints2D.FreezeAll;

            popoutLocation = collision.gameObject.transform.Find("Popout").gameObject.transform.position;
        }
        if (collision.gameObject.name == "DoorBlockedSalon")

        {
            // A locked door is removed only once the matching key flag in HoldItems is set;
            // otherwise the collision just blocks the player.
            if (GameObject.Find("ItemHolder").GetComponent<HoldItems>().GetHasSalonKey())
            { 
                Destroy(collision.gameObject);
            }

        }
        if (collision.gameObject.name == "DoorBlockedMaster")

        {
            if (GameObject.Find("ItemHolder").GetComponent<HoldItems>().GetHasMasterKey())
            {
                Destroy(collision.gameObject);
            }

        }
        if (collision.gameObject.tag == "Finish")
        {
            // Silences the EnergyBar's audio before switching to WinScreen.
            FindObjectOfType<EnergyBar>().audioSource.volume = (0);
            SceneManager.LoadScene("WinScreen");

        }


    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "EnemyBody")
        {
            Debug.Log("Hitting enemy");
            FindObjectOfType<EnergyBar>().currentFillAmount = 0;

        }
        // Searches upward from the cone's parent for the Enemy. Because isChasingPlayer is static,
        // this starts every enemy chasing.
        if (collision.gameObject.name == "TriangleDetection")
        {
            collision.gameObject.transform.parent.GetComponentInParent<Enemy>().ChangeIsChasing(true);

        }


        // Picks up a thrown beer only when none is held, so a second one lying nearby stays in
        // place.
        if (collision.tag=="Throwable")
        {
            GameObject beerImage = GameObject.Find("BeerImage");
            if (!beerImage.GetComponent<Image>().enabled)
            {
                Destroy(collision.gameObject);
                beerImage.GetComponent<Image>().enabled = true;
            }



        }
        else if (collision.tag == "SalonKey")
        {
            audioSource.PlayOneShot(audioKey);
            Destroy(collision.gameObject);
            GameObject.Find("ItemHolder").GetComponent<HoldItems>().ChangeHasSalonKey();
        }
        else if (collision.tag == "MasterKey")
        {
            audioSource.PlayOneShot(audioKey);
            Destroy(collision.gameObject);
            GameObject.Find("ItemHolder").GetComponent<HoldItems>().ChangeHasMasterKey();
        }
        else if (collision.tag == "switch")
        {
            audioSource.PlayOneShot(audioLightSwitch);
            Destroy(collision.gameObject);
            GameObject.Find("ItemHolder").GetComponent<HoldItems>().ChangeHasSwitch();
        }



    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "TriangleDetection")
        {
            collision.gameObject.transform.parent.GetComponentInParent<Enemy>().ChangeIsChasing(false);

        }
    }
    /// <summary>
    /// Sets chasing again every frame inside the cone, so it stays on while the player remains
    /// inside, even after another enemy's cone exit clears the shared flag.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.name == "TriangleDetection")
        {
            collision.gameObject.transform.parent.GetComponentInParent<Enemy>().ChangeIsChasing(true);

        }
    }


    /// <summary>
    /// Finds the EnergyBar before waiting, then after 2 s mutes its audio and loads DeathScreen.
    /// </summary>
    private IEnumerator TimeDeathScreen()
    {
        EnergyBar energyBar = FindObjectOfType<EnergyBar>();
        yield return new WaitForSeconds(2);
        energyBar.audioSource.volume = (0);
        SceneManager.LoadScene("DeathScreen");
        
    }




}
