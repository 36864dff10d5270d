/*
 * On Start, builds two Vector2 values, (0.5, 0.5) and (1, 1), inside a nested block.
 */
using UnityEngine;

public class TestGameManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        {
            Vector2 v2 = new Vector2(0.5f, 0.5f);
            Vector2 v3 = new Vector2(1, 1);
           

        }
    }

}
