/// <summary>
/// Spins a carrier about z and runs two independent flip targets on it, A as Targets[0] and B as
/// Targets[1], each with its own hit flag, stage, timer, wait, indicator and collider. Each follows
/// the same cycle: a hit turns the face down about its local y to 0, it waits 2 to 8 seconds, then
/// it turns back to 180, re-enables its collider and restores IndMats[0] on its indicator.
/// Aiming.PauseObjects halts the spin and extends both waits.
/// </summary>
[System.Serializable]
public class TargetRotate : UnityEngine.MonoBehaviour
{
    public bool hitA;
    public bool hitB;
    public int scoreWorth = 250;
    public float DownTime;
    public float DownTimeB;
    public UnityEngine.Transform[] Targets;
    public float speed = 1f;
    public float timer;
    public float timerB;
    public int stage;
    public int stageB;
    public UnityEngine.Transform[] Indicator;
    public UnityEngine.Material[] IndMats;
    public UnityEngine.Transform[] Colliders;
    public virtual void Start()
    {
        // Speed 0.6 to 1.3 times 45 gives a spin of 27 to 58.5 degrees a second; the integer Range
        // call starts z at a whole degree from 0 to 359.
        speed = UnityEngine.Random.Range(0.6f, 1.3f);
        UnityEngine.Vector3 angles = transform.eulerAngles;
        angles.z = UnityEngine.Random.Range(0, 360);
        transform.eulerAngles = angles;
    }
    public virtual void Update()
    {
        // Pausing stops the spin but adds the frame time to both waits, so neither face comes back
        // up during a pause.
        if (Aiming.PauseObjects)
        {
            DownTime += UnityEngine.Time.deltaTime;
            DownTimeB += UnityEngine.Time.deltaTime;
        }
        else
        {
            UnityEngine.Vector3 angles = transform.eulerAngles;
            angles.z += UnityEngine.Time.deltaTime * (speed * 45);
            transform.eulerAngles = angles;
        }
        if (hitA)
        {
            hitA = false;
            DownTime = UnityEngine.Random.Range(2f, 8f);
            stage = 1;
            this.Indicator[0].renderer.material = this.IndMats[1];
            ((UnityEngine.Collider)this.Colliders[0].collider).enabled = false;
        }
        if (stage == 1)
        {
            UnityEngine.Debug.Log(this.Targets[0].transform.localEulerAngles.y);
            // Turning down at 360 degrees a second from 180 takes about half a second; the y angle
            // reads in 0 to 360, so stepping past 0 shows up as a value near 359, which the 270
            // test catches before the snap to 0.
            if (!(this.Targets[0].transform.localEulerAngles.y <= 0) && !(this.Targets[0].transform.localEulerAngles.y >= 270))
            {
                UnityEngine.Vector3 angles = this.Targets[0].transform.localEulerAngles;
                angles.y -= UnityEngine.Time.deltaTime * 360;
                this.Targets[0].transform.localEulerAngles = angles;
            }
            else
            {
                UnityEngine.Vector3 angles = this.Targets[0].transform.localEulerAngles;
                angles.y = 0;
                this.Targets[0].transform.localEulerAngles = angles;
                stage = 2;
                timer = UnityEngine.Time.time;
            }
        }
        // The wait counts from the moment the face snapped to 0, using the DownTime rolled on the
        // hit plus any paused time.
        if (((stage == 2)) && (UnityEngine.Time.time > (timer + DownTime)))
            stage = 3;
        // Turning back up runs until y reaches 180, the face-up rest angle, which is where the
        // collider and indicator are restored.
        if (stage == 3)
            if (!(this.Targets[0].transform.localEulerAngles.y >= 180))
            {
                UnityEngine.Vector3 angles = this.Targets[0].transform.localEulerAngles;
                angles.y += UnityEngine.Time.deltaTime * 360;
                this.Targets[0].transform.localEulerAngles = angles;
            }
            else
            {
                UnityEngine.Vector3 angles = this.Targets[0].transform.localEulerAngles;
                angles.y = 180;
                this.Targets[0].transform.localEulerAngles = angles;
                stage = 0;
                ((UnityEngine.Collider)this.Colliders[0].collider).enabled = true;
                this.Indicator[0].renderer.material = this.IndMats[0];
            }
        if (hitB)
        {
            hitB = false;
            DownTimeB = UnityEngine.Random.Range(2f, 8f);
            stageB = 1;
            this.Indicator[1].renderer.material = this.IndMats[1];
            ((UnityEngine.Collider)this.Colliders[1].collider).enabled = false;
        }
        // B repeats A's stages with its own fields, so one face can be down while the other is up.
        if (stageB == 1)
        {
            if (!(this.Targets[1].transform.localEulerAngles.y <= 0) && !(this.Targets[1].transform.localEulerAngles.y >= 270))
            {
                UnityEngine.Vector3 angles = this.Targets[1].transform.localEulerAngles;
                angles.y -= UnityEngine.Time.deltaTime * 360;
                this.Targets[1].transform.localEulerAngles = angles;
            }
            else
            {
                UnityEngine.Vector3 angles = this.Targets[1].transform.localEulerAngles;
                angles.y = 0;
                this.Targets[1].transform.localEulerAngles = angles;
                stageB = 2;
                timerB = UnityEngine.Time.time;
            }
        }
        if (((stageB == 2)) && (UnityEngine.Time.time > (timerB + DownTimeB)))
            stageB = 3;
        if (stageB == 3)
            if (!(this.Targets[1].transform.localEulerAngles.y >= 180))
            {
                UnityEngine.Vector3 angles = this.Targets[1].transform.localEulerAngles;
                angles.y += UnityEngine.Time.deltaTime * 360;
                this.Targets[1].transform.localEulerAngles = angles;
            }
            else
            {
                UnityEngine.Vector3 angles = this.Targets[1].transform.localEulerAngles;
                angles.y = 180;
                this.Targets[1].transform.localEulerAngles = angles;
                stageB = 0;
                ((UnityEngine.Collider)this.Colliders[1].collider).enabled = true;
                this.Indicator[1].renderer.material = this.IndMats[0];
            }
    }
    public virtual void Main()
    {
    }
}
