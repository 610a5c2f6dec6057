/*
 * Caches HoldItems from the ItemHolder object at Start, then each frame turns masterLights on once
 * the static switch flag is set, even when the switch was taken in another scene.
 */
using Unity.VisualScripting;
using UnityEngine;

public class turnLightsOnIfGood : MonoBehaviour
{
    [SerializeField]
    private GameObject masterLights;
    private HoldItems holdItemScript;
    void Start()
    {

        GameObject itemObject = GameObject.Find("ItemHolder");

        holdItemScript = itemObject.GetComponent<HoldItems>();


        
    }

    // Update is called once per frame
    void Update()
    {
    
        if(holdItemScript.GetHasSwicth() && !masterLights.activeSelf)
        {
            masterLights.SetActive(true);
        }
    }
}
