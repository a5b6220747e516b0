/*
 * Steers a projectile transform toward a fixed world point along a curved path, advancing one step
 * per frame in a coroutine. The component lives on its own GameObject, which StartShoot parents
 * under the projectile, so it travels with the projectile and is destroyed when the flight ends.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 飞向最终位置的改良版本，这个可以飞到任意点，speed：控制偏移速度
/// </summary>
public class CurveTool : MonoBehaviour
{
    private static GameObject selfInstance = null;

    private static CurveTool instance;

    private float distanceToTarget;
    private bool move = true;

    private float offsetAngle = 30f;
    private float maxOffsetAngle = 90f;

    public static CurveTool Instance
    {
        get
        {
            // Each read builds a fresh GameObject and component and overwrites both statics, so
            // AtkFrie must be called on the instance just read.
            selfInstance = new GameObject("" + typeof(CurveTool) + "(Instance)");
            instance = selfInstance.AddComponent<CurveTool>();
            return instance;
        }
    }

    public void AtkFrie(Transform selfTran,Vector3 endPos, float speed)
    {
        move = true;
        distanceToTarget = Vector3.Distance(selfTran.position, endPos);
        StartCoroutine(StartShoot(selfTran, endPos, speed));
    }
    private IEnumerator StartShoot(Transform startTran, Vector3 endPos, float speed)
    {
        selfInstance.transform.SetParent(startTran);

        while (move)
        {
            Vector3 targetPos = endPos;
            if (startTran != null)
            {
                startTran.LookAt(targetPos);

                //控制偏移  
                float t_offset = Mathf.Min(1, Vector3.Distance(startTran.position, targetPos) / distanceToTarget) * offsetAngle;
                startTran.rotation = startTran.rotation * Quaternion.Euler(Mathf.Clamp(-t_offset, -maxOffsetAngle, maxOffsetAngle), 0, 0);
                //终点判断
                float t_distanceToTarget = Vector3.Distance(startTran.position, endPos);
                if (t_distanceToTarget < 0.05f)
                {
                    move = false;
                }
                //移动子弹  
                startTran.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, t_distanceToTarget));
            }
                yield return null;
        }
        Destroy(this.gameObject, 0.2f);
    }
}
