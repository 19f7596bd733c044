/*
 * Actor base whose Kill hook is empty until a subclass overrides it.
 */
using UnityEngine;

public class Hazard : Actor
{

    
    public virtual void Kill()
    {
    }



}
