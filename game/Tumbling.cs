/*
 * Gives the object a uniform random scale of 20 to 38 and a ConstantForce pushing mostly along x,
 * with direction flipping its sign.
 */
using UnityEngine;

[System.Serializable]
public class Tumbling : MonoBehaviour
{
    public int direction = 1;
    public virtual void Start()
    {
        transform.localScale = new Vector3(1, 1, 1) * Random.Range(20f, 38f);
        ((ConstantForce)transform.GetComponent(typeof(ConstantForce))).force = new Vector3(Random.Range(0.2f, 2f), 0, Random.Range(-0.1f, 0.1f)) * direction;
    }
    public virtual void Update()
    {
    }
    public virtual void Main()
    {
    }
}
