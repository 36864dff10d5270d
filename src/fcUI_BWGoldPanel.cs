/*
 * A MonoBehaviour whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;


public class fcUI_BWGoldPanel : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
