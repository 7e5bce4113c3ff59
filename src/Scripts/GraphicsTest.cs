using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class GraphicsTest : MonoBehaviour
{
    public GameObject[] targets;

    // Use this for initialization
    void Start()
    {
        foreach (GameObject i in targets)
        {
            GameHelper.DisableParticleSystem(i);
        }

    }

}
