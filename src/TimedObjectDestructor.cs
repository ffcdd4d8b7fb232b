/*
 * Destroys its GameObject timeOut seconds after Awake, first detaching children when
 * detachChildren is set so they survive.
 */
using System;
using UnityEngine;

[Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
    public float timeOut = 1f;
    public bool detachChildren;
    public virtual void Awake()
    {
        // Invoke finds the method by its name string.
        Invoke("DestroyNow", timeOut);
    }

    public virtual void DestroyNow()
    {
        if (detachChildren)
        {
            transform.DetachChildren();
        }

        UnityEngine.Object.DestroyObject(gameObject);
    }

    public virtual void Main()
    {
    }
}
