/*
 * Declares a MonoBehaviour with an OnGUI callback for Unity's GUI pass.
 */
using UnityEngine;

public class TestKong : MonoBehaviour {

    void OnGUI()
    {
    }
}
