[System.Serializable]
public class Tumbling : UnityEngine.MonoBehaviour
{
    public int direction = 1;
    /// <summary>
    /// Scales uniformly by a random factor of 20 to 38, and pushes along x by 0.2 to 2 times
    /// direction, so direction sets which way the prop tumbles.
    /// </summary>
    public virtual void Start()
    {
        ((UnityEngine.Component)this).transform.localScale = new UnityEngine.Vector3((float)1, (float)1, (float)1) * UnityEngine.Random.Range(20f, 38f);
        ((UnityEngine.ConstantForce)(object)((UnityEngine.Component)((UnityEngine.Component)this).transform).GetComponent(typeof(UnityEngine.ConstantForce))).force = new UnityEngine.Vector3(UnityEngine.Random.Range(0.2f, 2f), (float)0, UnityEngine.Random.Range(-0.1f, 0.1f)) * (float)direction;
    }
    public virtual void Update()
    {
    }
    public virtual void Main()
    {
    }
}
