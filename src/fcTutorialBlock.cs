/*
 * Drives a full-screen tutorial overlay material. Zoom aims a spotlight at a target's viewport
 * position and tweens its gradient and distance, HideFocusing and Off reset both to zero, and
 * SetAlpha sets transparency. The material is fetched lazily from the MeshRenderer, and every
 * third FixedUpdate its render queue is kept one below the dummy sprite's draw call.
 */
using UnityEngine;

public class fcTutorialBlock : UIWidget
{
    private Material _mat_block;
    private BoxCollider _bc;
    private UISprite _rq_dummy;
    int frame_cnt = 0;

    public void HideFocusing()
    {
        _mat_block.SetFloat("_RCGradientStart", 0.0f);
        _mat_block.SetFloat("_RCDistance", 0.0f);
    }

    public void Off()
    {
        if (_mat_block == null)
            _mat_block = GetComponent<MeshRenderer>().materials[0];

        _mat_block.SetFloat("_RCGradientStart", 0.0f);
        _mat_block.SetFloat("_RCDistance", 0.0f);
    }

    public void SetRQDummy(UISprite dummy)
    {
        if (_mat_block == null)
            _mat_block = GetComponent<MeshRenderer>().materials[0];

        _rq_dummy = dummy;
    }

    void FixedUpdate()
    {
        if (frame_cnt == 3)
        {
            frame_cnt = 0;

            if (_rq_dummy != null)
            {
                // One below the dummy's final queue, so the overlay draws just before that sprite.
                _mat_block.renderQueue = _rq_dummy.drawCall.finalRenderQueue - 1;
            }
        }

        frame_cnt++;
    }

    public void SetAlpha(float arg)
    {
        if (_bc == null)
        {
            _bc = GetComponent<BoxCollider>();
        }

        if (_mat_block == null)
            _mat_block = GetComponent<MeshRenderer>().materials[0];

        _mat_block.SetFloat("_Alpha", arg);
    }

    public void Zoom(GameObject target, Camera cam)
    {
        if (_mat_block == null)
            _mat_block = GetComponent<MeshRenderer>().materials[0];

        float zoom = 0.9f;

        Vector2 center_position = cam.WorldToViewportPoint(target.transform.position);

        _mat_block.SetFloat("_Center_X", center_position.x);
        _mat_block.SetFloat("_Center_Y", center_position.y);

        // Tweens arg from 1 to 0 over 0.9 s, taking the gradient start from 0 to 0.8 and the
        // distance from 1000 down to 200, with ease-out-back overshoot.
        LeanTween.value(gameObject, (float arg) =>
        {
            _mat_block.SetFloat("_RCGradientStart", Mathf.Lerp(0.8f, 0.0f, arg));
            _mat_block.SetFloat("_RCDistance", Mathf.Lerp(200f, 1000f, arg));
        }, 1.0f, 0.0f, zoom).setEase(LeanTweenType.easeOutBack);
    }

    protected override void OnAnchor()
    {
        base.OnAnchor();
        SetResoultion(width, height);
    }

    void SetResoultion(int new_x, int new_y)
    {
        // Uses sharedMaterials, unlike the other lazy fetches, so whichever method runs first
        // decides whether the field holds the shared asset or a per-renderer instance.
        if (_mat_block == null)
            _mat_block = GetComponent<MeshRenderer>().sharedMaterials[0];

        // Scales the quad to the widget's size and gives the same size to the shader.
        transform.localScale = new Vector3(new_x, new_y, 1);
        _mat_block.SetFloat("_Screen_Width", new_x);
        _mat_block.SetFloat("_Screen_Heigth", new_y);
    }
}
