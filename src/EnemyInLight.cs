/*
 * Doubles the enemy's light radius and the scale of its detection object while it stands in a
 * trigger tagged Light, and halves both again when it leaves. isInLight pairs each doubling with
 * exactly one halving. lightChangeCD counts down only while the enemy is out of the light and
 * blocks a new doubling for 1 s after the last one.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class EnemyInLight : MonoBehaviour
{
    private Light2D light;
    private GameObject detectionLightChange;
    private bool isInLight = false;
    private float lightChangeCD = 0;
    // Start is called before the first frame update
    void Start()
    {
        light = gameObject.transform.GetChild(0).GetChild(0).GetComponent<Light2D>();
        detectionLightChange = gameObject.transform.GetChild(0).gameObject;

    }

    // Update is called once per frame
    void Update()
    {
        if (!isInLight)
        {
            if(lightChangeCD >= 0)
            lightChangeCD -= Time.deltaTime;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        bool isLight = collision.tag == "Light";

        // Example: leaving a light and re-entering 0.4 s later leaves 0.6 s on the cooldown, so
        // the doubling happens on a later stay call once the cooldown reaches zero.
        if (isLight&& (isInLight==false) && (lightChangeCD <= 0))
        {
            
            light.pointLightOuterRadius *= 2;
            detectionLightChange.transform.localScale *= 2;

            isInLight = true;
            lightChangeCD = 1;

        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Light")
        {
            if (isInLight)
            { 
                light.pointLightOuterRadius /= 2;
                detectionLightChange.transform.localScale /= 2;
                isInLight = false;
            }
        }
    }
}
