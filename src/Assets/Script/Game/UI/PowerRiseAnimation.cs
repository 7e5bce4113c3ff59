/*
 * Relays every animation event upward as OnPowerRiseFinished, whatever the event's name.
 */
using UnityEngine;

public class PowerRiseAnimation : MonoBehaviour
{
    public void OnAnimEvent(string name) {
        SendMessageUpwards("OnPowerRiseFinished");
    }
}
