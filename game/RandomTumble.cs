/*
 * Spawns NumberofTumble tumbleweeds at random points in a fixed box at height 0.5, all given one
 * randomly chosen direction, 1 or -1.
 */
using UnityEngine;

[System.Serializable]
public class RandomTumble : MonoBehaviour {
    public int direction= 1;
    public int NumberofTumble= 6;
    public Transform TumbleWeedPrefab;

    #region Start
    public virtual void  Start (){
        // The integer Random.Range returns 0 or 1, an even chance.
        if(Random.Range(0, 2)== 1)
            direction= -1;
        for(int i= 0; i < NumberofTumble; i++){
            Transform tum= (Transform)Instantiate(TumbleWeedPrefab, new Vector3(Random.Range(-35f, 35f), .5f, Random.Range(-10f, 20f)), Quaternion.identity);
            ((Tumbling)tum.transform.GetComponent(typeof(Tumbling))).direction= direction;
        }
    }
    #endregion

    public virtual void  Update (){
    }
}
