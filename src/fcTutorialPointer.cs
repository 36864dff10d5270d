/*
 * Animates a finger pointer by switching its sprite between two images every 0.3 seconds.
 */
using UnityEngine;

public class fcTutorialPointer : MonoBehaviour
{
    float _play_time = 0.0f;
    UISprite _spr_this;

    int _spr_img = 0;

    float _change_time = 0.3f;

	void Awake ()
    {
        _spr_this = GetComponent<UISprite>();
	}
	
	/// <summary>
	/// _spr_img counts 1 then 2 and wraps to 0. At 0.3 s the sprite becomes image 1, at 0.6 s image
	/// 2, and at 0.9 s image 1 again. Resetting _play_time to 0 drops any frame overshoot.
	/// </summary>
	void Update ()
    {
        _play_time += Time.deltaTime;

        if (_play_time >= _change_time)
        {
            _play_time = 0.0f;

            _spr_img += 1;

            if (_spr_img == 1)
            {
                _spr_this.spriteName = "UIG_Finger_1";
            }
            else if (_spr_img == 2)
            {
                _spr_this.spriteName = "UIG_Finger_2";
                _spr_img = 0;
            }
        }
	}
}
