/// <summary>
/// Runs a swinging target as a four-stage cycle driven by Update. Stage 0 sways the object side to
/// side. A hit sends it to stage 1, where it tips over about its x axis. Stage 2 holds it down for
/// a random time, and stage 3 tips it back and returns to stage 0. While it is down its colliders
/// are off and the indicator uses IndMats[1]; on return both are restored. The shared
/// Aiming.PauseObjects flag freezes the sway and lengthens the wait.
/// </summary>
[System.Serializable]
public class TargetMovement : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform Indicator;
    public UnityEngine.Material[] IndMats;
    public float offset;
    public float start;
    public float range = 2f;
    private float speed;
    public UnityEngine.Vector2 speedRange;
    private int stage;
    private float timer;
    private float DownTime;
    public bool hit;
    public bool Up = true;
    public int Direction = 1;
    public UnityEngine.Transform[] Colliders;
    public bool tut;
    public virtual void Start()
    {
        // A random phase of 0 to 10 radians keeps several targets from swinging in step.
        offset = UnityEngine.Random.Range((float)0, 10f);
        start = this.transform.position.x;
        speed = UnityEngine.Random.Range(speedRange.x, speedRange.y);
    }
    public virtual void Update()
    {
        if (stage == 0)
        {
            //if not paused, move 
            if (!(Aiming.PauseObjects))
            {
                offset += (UnityEngine.Time.deltaTime * speed);
                UnityEngine.Vector3 position = transform.position;
                // Position follows a sine of the running phase, so with range 2 the x stays
                // between start minus 2 and start plus 2; the phase only advances in stage 0, so
                // the sway resumes where it stopped.
                position.x = start + (UnityEngine.Mathf.Sin(offset) * range);
                transform.position = position;
            }
        }
        //take note of time paused for 
        if (Aiming.PauseObjects)
            DownTime += UnityEngine.Time.deltaTime;
        if (hit)
        {
            hit = false;
            Up = false;
            // A new hit at any stage restarts the fall and picks a fresh wait of 2 to 8 seconds.
            DownTime = UnityEngine.Random.Range(2f, 8f);
            stage = 1;
            this.Indicator.renderer.material = this.IndMats[1];
            for (int a = 0; a < Colliders.Length; a++)
                ((UnityEngine.Collider)this.Colliders[a].collider).enabled = false;
        }
        if (stage == 1)
            if (Direction == 1)
            {
                if (!(transform.eulerAngles.x >= 90))
                {
                    UnityEngine.Vector3 angles = transform.eulerAngles;
                    angles.x += UnityEngine.Time.deltaTime * 360;
                    transform.eulerAngles = angles;
                }
                else
                {
                    UnityEngine.Vector3 angles = transform.eulerAngles;
                    angles.x = 90;
                    transform.eulerAngles = angles;
                    stage = 2;
                    timer = UnityEngine.Time.time;
                }
            }
            else if ((transform.eulerAngles.x > 270) || (transform.eulerAngles.x == 0))
            {
                // Read-back Euler angles lie in 0 to 360, so the backward fall from 0 first reads
                // about 359, which passes the over-270 test, and it keeps turning until the angle
                // drops to 270, where -90 is written.
                UnityEngine.Vector3 angles = transform.eulerAngles;
                angles.x -= UnityEngine.Time.deltaTime * 360;
                transform.eulerAngles = angles;
            }
            else
            {
                UnityEngine.Vector3 angles = transform.eulerAngles;
                angles.x = -90;
                transform.eulerAngles = angles;
                stage = 2;
                timer = UnityEngine.Time.time;
            }
        if (((stage == 2)) && (UnityEngine.Time.time > (timer + DownTime)))
            stage = 3;
        if (stage == 3)
            if (Direction == 1)
            {
                // Rising from 90 at 180 degrees a second, x passes 0 and wraps to near 359, so
                // reading 300 or more means the target has come back past upright and is snapped
                // to 0.
                if (!(transform.eulerAngles.x >= 300))
                {
                    UnityEngine.Vector3 angles = transform.eulerAngles;
                    angles.x -= UnityEngine.Time.deltaTime * 180;
                    transform.eulerAngles = angles;
                }
                else
                {
                    UnityEngine.Vector3 angles = transform.eulerAngles;
                    angles.x = 0;
                    transform.eulerAngles = angles;
                    stage = 0;
                    // The new speed comes from speedRange, as in Start and the other branch.
                    speed = UnityEngine.Random.Range(speedRange.x, speedRange.y);
                    for (int a = 0; a < Colliders.Length; a++)
                        ((UnityEngine.Collider)this.Colliders[a].collider).enabled = true;
                    this.Indicator.renderer.material = this.IndMats[0];
                }
            }
            else if (!(transform.eulerAngles.x <= 180))
            {
                UnityEngine.Vector3 angles = transform.eulerAngles;
                angles.x += UnityEngine.Time.deltaTime * 180;
                transform.eulerAngles = angles;
            }
            else
            {
                UnityEngine.Vector3 angles = transform.eulerAngles;
                angles.x = 0;
                transform.eulerAngles = angles;
                stage = 0;
                speed = UnityEngine.Random.Range(speedRange.x, speedRange.y);
                for (int a = 0; a < Colliders.Length; a++)
                    this.Colliders[a].collider.enabled = true;
                this.Indicator.renderer.material = this.IndMats[0];
            }
    }
    public virtual void Main()
    {
    }
}
