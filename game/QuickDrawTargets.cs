using System;
using UnityEngine;

[System.Serializable]
public class QuickDrawTargets : MonoBehaviour
{
    public bool on;
    public bool hit;
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
        if (hit)
        {
            // Spins the face round y at 500 degrees a second until it reaches 180, then clamps it
            // there.
            if (!(((UnityEngine.Component)this).transform.eulerAngles.y >= 180))
            {
                float a = ((UnityEngine.Component)this).transform.eulerAngles.y + UnityEngine.Time.deltaTime * 500;
                UnityEngine.Vector3 _ = ((UnityEngine.Component)this).transform.eulerAngles;
                _.y = a;
                UnityEngine.Vector3 _b;
                ((UnityEngine.Component)this).transform.eulerAngles = _b = _;
            }
            else
            {
                // Pinning to exactly 180 keeps the face still once the spin overshoots.
                int x = 180;
                UnityEngine.Vector3 _ = ((UnityEngine.Component)this).transform.eulerAngles;
                _.y = x;
                UnityEngine.Vector3 _b;
                ((UnityEngine.Component)this).transform.eulerAngles = _b = _;
            }
        }
    }
    public virtual void Main()
    {
    }
}
