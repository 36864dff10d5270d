/*
 * Moves the battle camera between its default and card-picking views by playing Animation clips,
 * fades a black background alongside, and shakes the camera on demand. MoveBattleCam stores the
 * callback and keeps the state at Tweening until the clip's length has passed; AniDone can also
 * invoke that stored callback. The instance is set in Start, so GetInst returns null before then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fcCameraMgr : MonoBehaviour
{
    static fcCameraMgr _instance = null;
    public enum CamState
    {
        Tweening,
        CardPicking,
        Default,
    };

    public const float p_cam_move_time = 0.5f;
    public CamState _camera_state = CamState.Default;

    public Camera _battle_camera;
    public MeshRenderer _black_bg;

    Animation _cam_ani;
    System.Action _move_end_cb;

    LTDescr _punch;
    public static fcCameraMgr GetInst()
    {
        return _instance;
    }


    public void MoveBattleCam(CamState new_state, Vector3 world_pos, Vector3 rotate, System.Action end_callback, float duration)
    {
        LeanTween.cancel(_battle_camera.gameObject);

        // Any other target state plays no clip and schedules nothing, so the state stays Tweening.
        _camera_state = CamState.Tweening;
        _move_end_cb = end_callback;

        if (new_state == CamState.CardPicking)
        {
            _cam_ani.Play("CamAni_Expandpos_in", PlayMode.StopAll);
            // Cancels an earlier move's pending completion and any fade still running on this
            // object before the new ones are queued.
            LeanTween.cancel(gameObject);
            LeanTween.delayedCall(gameObject, _cam_ani["CamAni_Expandpos_in"].length, () =>
            {
                _camera_state = new_state;
                if (end_callback != null)
                    end_callback();
            });
        }
        else if (new_state == CamState.Default)
        {
            _cam_ani.Play("CamAni_Expandpos_out", PlayMode.StopAll);
            LeanTween.cancel(gameObject);
            LeanTween.delayedCall(gameObject, _cam_ani["CamAni_Expandpos_out"].length, () =>
            {
                _camera_state = new_state;
                if (end_callback != null)
                    end_callback();
            });
        }


        if (new_state == CamState.CardPicking)
        {
            // Alpha rises from 0 to 0.6 over 0.5 s when entering card picking and falls back when
            // returning to default.
            LeanTween.value(gameObject, (float arg) =>
            {
                _black_bg.materials[0].SetColor("_Color", new Color(0, 0, 0, arg));
            }, 0, 0.6f, 0.5f);
        }
        else if (new_state == CamState.Default)
        {
            LeanTween.value(gameObject, (float arg) =>
            {
                _black_bg.materials[0].SetColor("_Color", new Color(0, 0, 0, arg));
            }, 0.6f, 0, 0.5f);
        }
    }


    public void MoveBattleCam(CamState new_state, Vector3 world_pos, Vector3 rotate, System.Action end_callback)
    {
        MoveBattleCam(new_state, world_pos, rotate, end_callback, p_cam_move_time);
    }


    public float GetDefaultFOV()
    {
        float ratio = (float)Screen.width / (float)Screen.height;

        if(ratio < 1.333f)
        {
            ratio = 1.333f;
        }
        else if(ratio > 1.777f)
        {
            ratio = 1.777f;
        }
        // The aspect ratio is clamped to 4:3..16:9 and mapped linearly to 32..24 degrees; e.g.
        // 1.555 sits halfway and gives 28.
        return Mathf.Lerp(32.0f, 24.0f, Mathf.InverseLerp(1.333f, 1.777f, ratio));
    }

    public float GetCardSelectFOV()
    {
        return 11;
    }

    private void SetBattleCamFov(float arg)
    {
        _battle_camera.fieldOfView = arg;
    }


    public void PunchCamera(float shakeAmt)
    {
        // Stops any earlier shake on the camera before a new one starts.
        LeanTween.cancel(_battle_camera.gameObject);

        float speedShake = 0.1f;
        float speedReduction = 0.5f;

        // tween-rotation
        LTDescr shakeTween = LeanTween.rotateAroundLocal(_battle_camera.gameObject, Vector3.right, shakeAmt, speedShake).setEase(LeanTweenType.easeShake).setLoopClamp().setRepeat(-1);

        // tween-reduction
        _punch = LeanTween.value(_battle_camera.gameObject, shakeAmt, 0.0f, speedReduction).setOnUpdate((float val) => {
            // Shrinks the looping shake's rotation target as the reduction tween eases from
            // shakeAmt to 0 over 0.5 s.
            shakeTween.setTo(Vector3.right * val);
        }).setEase(LeanTweenType.easeOutQuad);
    }

    public bool IsPlayingTween()
    {
        // Tracks only the reduction tween, so this is false before the first punch.
        if (_punch == null)
            return false;

        return LeanTween.isTweening(_punch.uniqueId);
    }


    IEnumerator Start()
    {
        _instance = this;
        _cam_ani = _battle_camera.GetComponent<Animation>();
        _battle_camera.clearStencilAfterLightingPass = true;
        _camera_state = CamState.Tweening;
        yield return null;

        // Holds the coroutine until the loading screen finishes, then waits another 0.5 s.
        while (fcLoadingScreen.GetInst().IsPlaying())
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
    }

    public void AniDone()
    {
        if(_move_end_cb != null)
            _move_end_cb();
    }

    private void Update()
    {
    }
}
