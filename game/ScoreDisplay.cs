using System;
using UnityEngine;

[System.Serializable]
public class ScoreDisplay : MonoBehaviour
{
    public int value;
    public float alive;
    public int direction = 1;
    public int dir = 1;
    public virtual void Start()
    {
        ((UnityEngine.Component)this).renderer.material.color = Color.red;
        float _ = 0.6f;
        UnityEngine.Color __ = ((UnityEngine.Component)this).renderer.material.color;
        __.a = _;
        UnityEngine.Color __b;
        ((UnityEngine.Component)this).renderer.material.color = __b = __;
        ((UnityEngine.TextMesh)(object)((UnityEngine.Component)((UnityEngine.Component)this).transform).GetComponent(typeof(UnityEngine.TextMesh))).text = "+ " + value;
        alive = UnityEngine.Time.time;
        // Labels to the right of x 3 drift left, and beyond 3.5 they also shift 1 unit left,
        // keeping them on screen.
        if (!(((UnityEngine.Component)this).transform.position.x <= 3)) direction = -1;
        if (!(((UnityEngine.Component)this).transform.position.x <= 3.5f))
        {
            float _b = ((UnityEngine.Component)this).transform.position.x - 1;
            UnityEngine.Vector3 __p = ((UnityEngine.Component)this).transform.position;
            __p.x = _b;
            UnityEngine.Vector3 __b2;
            ((UnityEngine.Component)this).transform.position = __b2 = __p;
        }
        // Labels above y 3 sink instead of rising.
        if (!(((UnityEngine.Component)this).transform.position.y <= 3)) dir = -1;
    }
    public virtual void Update()
    {
        // Moves half a unit a second on each axis, so over its one second of life a label travels
        // about 0.5 up or down and 0.5 sideways.
        float _ = ((UnityEngine.Component)this).transform.position.y + UnityEngine.Time.deltaTime * 0.5f * dir;
        UnityEngine.Vector3 __ = ((UnityEngine.Component)this).transform.position;
        __.y = _;
        UnityEngine.Vector3 __b;
        ((UnityEngine.Component)this).transform.position = __b = __;
        {
            float _b = ((UnityEngine.Component)this).transform.position.x + UnityEngine.Time.deltaTime * 0.5f * direction;
            UnityEngine.Vector3 __b2 = ((UnityEngine.Component)this).transform.position;
            __b2.x = _b;
            UnityEngine.Vector3 __b3;
            ((UnityEngine.Component)this).transform.position = __b3 = __b2;
        }
        // The label is destroyed once more than one second has passed since Start.
        if (!(UnityEngine.Time.time <= alive + 1)) UnityEngine.Object.Destroy(((UnityEngine.Component)this).gameObject);
    }
    public virtual void Main()
    {
    }
}
