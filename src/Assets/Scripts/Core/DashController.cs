/*
 * While a dash is active, moves the object right at speed each frame and ends the dash once it has
 * moved at least the dash distance from its start. Separately, GetNearestPoint picks the closest
 * configured safe point to a given position.
 */
using UnityEngine;

/// <summary>
/// 冲刺控制器: 记录冲刺的起点和距离, 以speed向前冲, 冲够距离后结束冲刺; 找到离玩家最近的安全落脚点(复活, 浮空时使用)
/// </summary>
public class DashController : MonoBehaviour
{
    public float speed = 30f;

    // 关卡中的安全落脚点
    public Transform[] safePoints;

    private bool enabledFlag;
    private float startX;
    private float distance;

    public bool EnabledFlag
    {
        get { return enabledFlag; }
    }

    public void StartDash(float dashDistance)
    {
        enabledFlag = true;
        distance = dashDistance;
        startX = transform.position.x;
    }

    public void EndDash()
    {
        enabledFlag = false;
    }

    void Update()
    {
        if (!enabledFlag)
        {
            return;
        }
        transform.position += Vector3.right * speed * Time.deltaTime;
        // Only progress along x counts. At speed 30 a 6-unit dash takes about 0.2 s, and the last
        // frame can overshoot the distance by up to one frame's movement.
        if (transform.position.x - startX >= distance)
        {
            EndDash();
        }
    }

    public Vector3 GetNearestPoint(Vector3 position)
    {
        // With no safe points, or an empty array, the given position itself is returned.
        Vector3 nearest = position;
        float minDistance = float.MaxValue;

        if (safePoints != null)
        {
            foreach (Transform point in safePoints)
            {
                float d = Vector3.Distance(point.position, position);
                if (d < minDistance)
                {
                    minDistance = d;
                    nearest = point.position;
                }
            }
        }
        return nearest;
    }
}
