/*
 * Sets _renderer's first material render queue to the target sprite's draw-call queue plus
 * _rivision_rq, for example 3000 + 2 = 3002. Nothing happens until the sprite has a draw call.
 */
using UnityEngine;

public class fcRenderQSetter : MonoBehaviour {
    public UISprite _target_spr;
    public int _rivision_rq;
    public Renderer _renderer;

    int _rq;

    void Update() {
        if( _target_spr.drawCall == null )
            return;

        if( _rq + _rivision_rq != _target_spr.drawCall.finalRenderQueue ){
            _rq = _target_spr.drawCall.finalRenderQueue+_rivision_rq;
            _renderer.materials[0].renderQueue = _rq;
        }
    }
}
