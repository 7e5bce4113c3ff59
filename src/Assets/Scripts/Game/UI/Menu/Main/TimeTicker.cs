/*
 * Accumulates seconds of frame time since Awake in a public field.
 */
using UnityEngine;

public class TimeTicker : MonoBehaviour
{
    public float timePassed;

    public void Awake()
    {
        timePassed = 0f;
    }

    void Update()
    {
        timePassed += Time.deltaTime;
    }
}
