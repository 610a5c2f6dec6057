/*
 * Cycles a light object through on, flicker and off phases forever, from one coroutine that Start
 * launches after an initial delay of offSet seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlickingLight : MonoBehaviour
{
    [SerializeField]
    private GameObject testLight;
    [SerializeField]
    private float offSet = 2;
    [SerializeField]
    private float onTime = 2;
    [SerializeField]
    private float offTiem = 2;
    [SerializeField]
    private float amountOfFlicker = 5;
    [SerializeField]
    private float minWaitTime = 0.05f;
    [SerializeField]
    private float maxWaitTime = 0.30f;


    bool initalOffSet;


    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("start");
        StartCoroutine(Flashing());

    }
    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator Flashing()
    {
        yield return new WaitForSeconds(offSet);
        while (true)
        {
            testLight.SetActive(true);
            yield return new WaitForSeconds(onTime);
            // Each pass toggles the light and waits a random time between minWaitTime and
            // maxWaitTime. With the defaults one cycle takes 2 + 5 × (0.05 to 0.30) + 2, between
            // 4.25 and 5.5 s.
            for (int i = 0; i < amountOfFlicker; i++)
            {
                testLight.SetActive(!testLight.activeSelf);
                yield return new WaitForSeconds(Random.Range(minWaitTime,maxWaitTime));
            }
            // Forces the off state whatever state the flicker count left the light in.
            testLight.SetActive(false);
            yield return new WaitForSeconds(offTiem);

        }
    }
    

}
