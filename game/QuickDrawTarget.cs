using System;
using UnityEngine;

[System.Serializable]
public class QuickDrawTarget : MonoBehaviour
{
    public Transform[] Targets;
    public int TotalTurn = 6;
    public int[] ToTurn;
    public bool flip;
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
        if (flip)
        {
            flip = false;
            FindTurn();
            // Each chosen target is reset to y 0 and marked on, so its QuickDrawTargets flips when
            // hit.
            for (int a = 0; a < ToTurn.Length; a++)
            {
                Vector3 angles = Targets[ToTurn[a]].transform.eulerAngles;
                angles.y = 0;
                Targets[ToTurn[a]].transform.eulerAngles = angles;
                ((QuickDrawTargets)Targets[ToTurn[a]].transform.GetComponent(typeof(QuickDrawTargets))).on = true;
            }
        }
    }
    /// <summary>
    /// Fills the first TotalTurn ToTurn slots with distinct target indices, so ToTurn must hold at
    /// least TotalTurn entries and Targets at least TotalTurn transforms, or this loop never ends.
    /// </summary>
    public virtual void FindTurn()
    {
        for (int a = 0; a < TotalTurn;)
        {
            int turn = UnityEngine.Random.Range(0, Targets.Length);
            bool dupe = false;
            // Compares only against the slots already filled this round, so neither the array's
            // starting zeros nor last round's picks are rejected.
            for (int c = 0; c < a; c++)
                if (ToTurn[c] == turn)
                    dupe = true;
            if (!dupe)
            {
                ToTurn[a] = turn;
                ++a;
            }
        }
    }
    public virtual void Main()
    {
    }
}
