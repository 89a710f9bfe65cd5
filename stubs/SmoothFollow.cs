// Stand-in for the engine's standard camera script SmoothFollow: the camera moves smoothly to the target it
// is given, position and angles; disabled, it holds still.
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
    public Transform target;
    public float damping = 8;

    void LateUpdate() {
        if (!target) return;
        float t = Mathf.Abs(damping * Time.deltaTime);
        if (t > 1) t = 1;
        transform.position = transform.position + (target.position - transform.position) * t;
        Vector3 from = transform.eulerAngles, to = target.eulerAngles;
        transform.eulerAngles = new Vector3(Mathf.LerpAngle(from.x, to.x, t), Mathf.LerpAngle(from.y, to.y, t), Mathf.LerpAngle(from.z, to.z, t));
    }
}
