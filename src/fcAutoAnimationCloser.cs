using UnityEngine;
using System;

/// <summary>
/// 애니매이션 종료 확인후 애니매이션 오브젝트 를 자동으로 끄도록 한다.
/// </summary>
public class fcAutoAnimationCloser : MonoBehaviour
{
    /// <summary>
    /// 종료시킬 애니매이션
    /// </summary>
    private Animation _animation;
    /// <summary>
    /// Callback run each time the animation is found stopped. It is kept after use.
    /// </summary>
    private System.Action _end_call_back;
    public void SetCloseCallBack(System.Action end_callback)
    {
        this._end_call_back = end_callback;
    }
    void Awake()
    {
        // Needs an Animation component on this object or a child; without one Update throws.
        _animation = GetComponentInChildren<Animation>();
    }
    void Update()
    {
        // The object disables itself on the first frame the animation is not playing. That stops
        // Update, so the callback runs once per activation.
        if (_animation.isPlaying == false)
        {
            gameObject.SetActive(false);

            if (_end_call_back != null)
                _end_call_back();
        }
    }
}
