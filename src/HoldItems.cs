/*
 * Stores the collected salon key, master key and light switch as static flags, so they persist
 * across scene loads; the instance methods only set them to true or read them. PlayerScript sets
 * and reads them, and turnLightsOnIfGood reads the switch.
 */
using UnityEngine;

public class HoldItems : MonoBehaviour
{
    public static bool hasSalonKey;
    public static bool hasMasterKey;
    public static bool switchOn;

    // Start is called before the first frame update
    void Start()
    {

    }
    public void ChangeHasSalonKey()
    {
            hasSalonKey = true;
    
    }
    public bool GetHasSalonKey()
    {
        return hasSalonKey;
    }
    public void ChangeHasMasterKey()
    {
            hasMasterKey = true;
        
    }
    public bool GetHasMasterKey()
    {
        return hasMasterKey;
    }
    public void ChangeHasSwitch()
    {
            switchOn =  true;
        
    }
    public bool GetHasSwicth()
    {
        return switchOn;
    }











    // Update is called once per frame
    void Update()
    {
    }
}
