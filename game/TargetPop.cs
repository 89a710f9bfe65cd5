/// <summary>
/// Moves a pop-down target along its local position in a staged cycle: a hit lowers it along
/// -Direction, it waits down for a random time, then it rises back to where it was in Start. While
/// down its colliders are off and the indicator shows IndMats[1]; both are restored when it returns
/// to stage 0.
/// </summary>
[System.Serializable]
public class TargetPop : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform Indicator;
    public UnityEngine.Material[] IndMats;
    public UnityEngine.Vector3 start;
    public UnityEngine.Vector3 Direction = new UnityEngine.Vector3(0, 1, 0);
    public UnityEngine.Vector3 Translate = new UnityEngine.Vector3(0, -0.65f, 0);
    public int stage;
    private float timer;
    private float DownTime;
    public bool hit;
    public bool Up = true;
    public UnityEngine.Transform[] Colliders;
    public virtual void Start() => start = transform.localPosition;
    public virtual void Update()
    {
        // Time spent paused is added to the wait, so the target stays down that much longer once
        // play resumes.
        if (Aiming.PauseObjects)
            DownTime += UnityEngine.Time.deltaTime;
        if (hit)
        {
            hit = false;
            Up = false;
            DownTime = UnityEngine.Random.Range(2f, 8f);
            stage = 1;
            this.Indicator.renderer.material = this.IndMats[1];
            for (int a = 0; a < Colliders.Length; a++)
                ((UnityEngine.Collider)this.Colliders[a].collider).enabled = false;
        }
        // The fall ends on length from the local origin, not on distance travelled: once the
        // position's magnitude reaches start's plus Translate's, it snaps to start + Translate.
        if (stage == 1)
            if (!(transform.localPosition.magnitude >= (start.magnitude + Translate.magnitude)))
                transform.localPosition = (transform.localPosition - (Direction * UnityEngine.Time.deltaTime));
            else
            {
                transform.localPosition = (start + Translate);
                stage = 2;
                timer = UnityEngine.Time.time;
            }
        if (((stage == 2)) && (UnityEngine.Time.time > (timer + DownTime)))
            stage = 3;
        // With a negative Direction.x the rise also stops once x falls to start's x, besides the
        // magnitude test; either branch snaps exactly back to start.
        if (stage == 3)
            if (!(Direction.x < 0))
                if (!(transform.localPosition.magnitude >= start.magnitude))
                    transform.localPosition = (transform.localPosition + (UnityEngine.Time.deltaTime * Direction));
                else
                {
                    transform.localPosition = start;
                    stage = 0;
                    for (int a = 0; a < Colliders.Length; a++)
                        this.Colliders[a].collider.enabled = true;
                    this.Indicator.renderer.material = this.IndMats[0];
                }
            else if ((transform.localPosition.magnitude <= start.magnitude) || (transform.localPosition.x <= start.x))
            {
                transform.localPosition = start;
                stage = 0;
                for (int a = 0; a < Colliders.Length; a++)
                    this.Colliders[a].collider.enabled = true;
                this.Indicator.renderer.material = this.IndMats[0];
            }
            else
                transform.localPosition = (transform.localPosition + (UnityEngine.Time.deltaTime * Direction));
    }
    public virtual void Main()
    {
    }
}
