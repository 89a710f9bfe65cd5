/*
 * Shows a floating "+ value" label in translucent red that drifts diagonally away from where it
 * spawned, then deletes its own object one second after Start.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ScoreDisplay : MonoBehaviour
{
    public int value;
    public float alive;
    public int direction = 1;
    public int dir = 1;
    public virtual void Start()
    {
        renderer.material.color = Color.red;
        Color color = renderer.material.color;
        color.a = 0.6f;
        renderer.material.color = color;
        ((TextMesh)transform.GetComponent(typeof(TextMesh))).text = "+ " + value;
        alive = Time.time;
        // Labels spawned right of x 3 drift left, and those above y 3 drift down, so the text
        // heads back toward the middle; past x 3.5 it is also shifted 1 unit left first.
        if (!(transform.position.x <= 3)) direction = -1;
        if (!(transform.position.x <= 3.5f))
        {
            Vector3 position = transform.position;
            position.x -= 1;
            transform.position = position;
        }
        if (!(transform.position.y <= 3)) dir = -1;
    }
    public virtual void Update()
    {
        Vector3 position = transform.position;
        position.y += Time.deltaTime * 0.5f * dir;
        transform.position = position;
        position = transform.position;
        position.x += Time.deltaTime * 0.5f * direction;
        transform.position = position;
        if (!(Time.time <= alive + 1)) Destroy(gameObject);
    }
    public virtual void Main()
    {
    }
}
