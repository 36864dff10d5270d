using UnityEngine;

/// <summary>
/// Has only an empty Start, so attaching it changes no behaviour.
/// </summary>
public class Test : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }
}
