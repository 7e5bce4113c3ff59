/*
 * Sets the material render queue of this object's renderer, and of all descendants when
 * effectInChildren is set, on Start or from the inspector's Execute context menu.
 */
using UnityEngine;

//这个脚本是用于控制粒子的，粒子所在的游戏对象必须是在一个Panel之下，这个脚本类型
//UIpanel的屏幕裁剪功能，即不在该panel遮罩之内的部位是看不到的
public class ParticleController : MonoBehaviour
{
    public bool effectInChildren = false;
    public int renderQueue = 3150;

    // Use this for initialization
    void Start()
    {
        setRenderQueue(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }

    [ContextMenu("Execute")]
    public void Execute()
    {
        setRenderQueue(this.gameObject);
    }

    public void setRenderQueue(GameObject go)
    {
        // Objects without a renderer are skipped, but their children are still visited when
        // effectInChildren is set.
        if (go.GetComponent<Renderer>() != null && go.GetComponent<Renderer>().material != null)
        {
            go.GetComponent<Renderer>().material.renderQueue = renderQueue; 
        }

        if (effectInChildren)
        {
            foreach (Transform child in go.transform)
            {
                setRenderQueue(child.gameObject);
            }
        }
    }
}
