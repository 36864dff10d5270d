/*
 * Extension that switches a Rigidbody between simulated with collisions and kinematic without
 * collision detection, changing both flags together.
 */
using UnityEngine;

public static class ExRigidbody
{
    public static void SetEnable(this Rigidbody go, bool enable)
    {
        if(enable)
        {
            go.isKinematic = false;
            go.detectCollisions = true;
        }
        else
        {
            go.isKinematic = true;
            go.detectCollisions = false;
        }
    }
}
