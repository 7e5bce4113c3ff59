/*
 * Hides its GameObject after duration seconds and refills the timer, so each activation by TopView
 * shows the spark for about that long.
 */
using UnityEngine;
using OvSDKUtilFunc;


public class TopViewSparkControl : MonoBehaviour
{
    float _duration = 0;
    public float duration = 0.5f;

    private void Start()
    {
        _duration = duration;
    }

    private void Update()
    {
        _duration -= Time.deltaTime;

        if (_duration < 0)
        {
            gameObject.SetActive(false);
            _duration = duration;
        }
    }
}
