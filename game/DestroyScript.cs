/*
 * Destroys its game object once lifeSpan seconds have passed since Start recorded the time.
 */
using UnityEngine;

[System.Serializable]
public class DestroyScript : MonoBehaviour
{
    private float Alive;
    public float lifeSpan;

    public DestroyScript()
    {
        lifeSpan = 1;
    }

    public virtual void  Start ()
    {
        Alive = Time.time;
    }

    public virtual void  Update ()
    {
        // With Start at 2.0 and lifeSpan 1, the first frame past 3.0 destroys it.
        if(Time.time > Alive + lifeSpan)
            Destroy(gameObject);
    }

    public virtual void  Main (){}
}
