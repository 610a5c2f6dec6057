/*
 * Moves its object through the Pos waypoints in order at moveSpeed, wrapping from the last back to
 * the first. Pos must hold at least one entry, since Start reads index 0.
 */
using UnityEngine;

public class MoveLight : MonoBehaviour
{
    [SerializeField]
    private float moveSpeed = 1;

    [SerializeField] private Transform[] Pos;
    private int nextPosIndex;
    private Transform NextPos;


    void Start()

    {
        NextPos = Pos[nextPosIndex];

    }
    void Update()

    {
        MoveingLight();

    }
    private void MoveingLight()
    {
        // On the arrival frame only the target advances; movement resumes on the next frame.
        if (transform.position == NextPos.position)
        {
            nextPosIndex++;
            if(nextPosIndex >= Pos.Length)
            {
                nextPosIndex = 0;
            }
            NextPos = Pos[nextPosIndex];

        }
        else
        {

        transform.position = Vector3.MoveTowards(transform.position, NextPos.position, moveSpeed * Time.deltaTime);
        }
    }




}
