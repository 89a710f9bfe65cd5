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
            if (!(transform.eulerAngles.y >= 180))
            {
                Vector3 angles = transform.eulerAngles;
                angles.y += Time.deltaTime * 500;
                transform.eulerAngles = angles;
            }
            else
            {
                // Pinning to exactly 180 keeps the face still once the spin overshoots.
                Vector3 angles = transform.eulerAngles;
                angles.y = 180;
                transform.eulerAngles = angles;
            }
        }
    }
    public virtual void Main()
    {
    }
}
