/*
 * Finds the nearest ancestor UIPanel with clipping and every ParticleSystemRenderer under this
 * object, including inactive ones. Once the panel's p_is_update flag is set, it turns the panel's
 * clip rectangle into a -1..1 screen range and writes it to each renderer as the _ClipRange shader
 * property. Start runs Init, and LateUpdate does a single write. Screen size and panel position
 * are both measured in fcGlobalObject's local space. If no clipping panel or no renderer is found,
 * _is_fail stops all further work.
 */
using UnityEngine;

public class fcParticleClliper : MonoBehaviour
{
    UIPanel _panel;
    ParticleSystemRenderer[] _particles;

    bool _is_init = false;
    bool _is_fail = false;
    /// <summary>
    /// After the first write this stays true, so later changes to the panel are not reflected.
    /// </summary>
    bool _is_set = false;
    Vector4 _clip_range = Vector4.zero;

    void Start()
    {
        if( _is_init == false )
        {
            Init();
        }
    }

    void LateUpdate()
    {
        if( _is_set == true ) return;
        if( _is_fail == true ) return;

        if( _panel == null ) return;
        // Until the panel sets p_is_update, this check repeats every frame.
        if( _panel.p_is_update == false ) return;

        Vector3 screenSize = GetScreenSize();

        // Bounds are centred on zero: a 1280×720 size gives x in [-640, 640] and y in [-360, 360].
        float x_min = -screenSize.x / 2.0f;
        float x_max = -x_min;
        float y_min = -screenSize.y / 2.0f;
        float y_max = -y_min;

        // Brings the panel position into the same space that GetScreenSize measures in.
        Vector3 lt = fcGlobalObject.p_GlobalObject.transform.InverseTransformPoint( _panel.transform.position );
        Vector4 rect = _panel.drawCallClipRange;
        // Maps the clip centre to -1..1. With a width of 1280, a centre at x = 320 gives
        // InverseLerp 0.75, so x = 0.5.
        float x = Mathf.Lerp( -1f, 1f, Mathf.InverseLerp( x_min, x_max, lt.x + rect.x ) );
        float y = Mathf.Lerp( -1f, 1f, Mathf.InverseLerp( y_min, y_max, lt.y + rect.y ) );

        // Example: rect.z = 320 on a 1280-wide screen gives 640 / 1280 * 2 = 1.0.
        float sizeX = ( rect.z * 2.0f ) / screenSize.x * 2;
        float sizeY = ( rect.w * 2.0f ) / screenSize.y * 2;

        _clip_range = new Vector4( x, y, sizeX, sizeY );

        foreach( ParticleSystemRenderer particle in _particles )
        {
            if( particle != null && particle.material != null )
            {
                // A property block changes the value on this renderer only, not on the shared
                // material.
                MaterialPropertyBlock sharedBlock = new MaterialPropertyBlock();
                sharedBlock.SetVector( "_ClipRange", _clip_range );

                particle.SetPropertyBlock( sharedBlock );
            }
        }

        _is_set = true;
    }

    private void Init()
    {
        _panel = FindClipPanel( transform );

        // Init still collects renderers after this. Either failure alone is enough to stop
        // LateUpdate.
        if( _panel == null )
        {
            _is_fail = true;
        }

        _particles = transform.GetComponentsInChildren<ParticleSystemRenderer>( true );
        if( _particles.Length <= 0 )
        {
            _is_fail = true;
        }
    }

    /// <summary>
    /// Walks up the hierarchy and returns the first UIPanel whose hasClipping is true. Panels
    /// without clipping are passed over, and null is returned once the root is passed.
    /// </summary>
    private UIPanel FindClipPanel( Transform transform )
    {
        if( transform.GetComponent<UIPanel>() == null )
        {
            if( transform.parent == null ) return null;

            return FindClipPanel( transform.parent );
        }
        else
        {
            if( transform.GetComponent<UIPanel>().hasClipping == true )
            {
                return transform.GetComponent<UIPanel>();
            }
            else
            {
                if( transform.parent == null ) return null;

                return FindClipPanel( transform.parent );
            }
        }
    }

    /// <summary>
    /// Projects the UI camera's pixel-rect corners into world space and then into fcGlobalObject's
    /// local space, rounding each to whole units.
    /// </summary>
    private Vector3 GetScreenSize()
    {
        Camera uiCamGlobal = fcGlobalObject.p_GlobalObject._ui_camera;
        Rect log = uiCamGlobal.pixelRect;
        Vector3 screenMin = new Vector3( log.xMin, log.yMin, 0f );
        Vector3 screenMax = new Vector3( log.xMax, log.yMax, 0f );
        screenMin = uiCamGlobal.ScreenToWorldPoint( screenMin );
        screenMax = uiCamGlobal.ScreenToWorldPoint( screenMax );

        screenMin = fcGlobalObject.p_GlobalObject.transform.InverseTransformPoint( screenMin );
        screenMin.x = Mathf.RoundToInt( screenMin.x );
        screenMin.y = Mathf.RoundToInt( screenMin.y );

        screenMax = fcGlobalObject.p_GlobalObject.transform.InverseTransformPoint( screenMax );
        screenMax.x = Mathf.RoundToInt( screenMax.x );
        screenMax.y = Mathf.RoundToInt( screenMax.y );

        // Adds the absolute values of the corners, so corners at -640 and 640 give 1280.
        int screenSizeX = (int)( Mathf.Abs( screenMin.x ) + Mathf.Abs( screenMax.x ) );
        int screenSizeY = (int)( Mathf.Abs(screenMin.y) + Mathf.Abs(screenMax.y) );

        return new Vector3( screenSizeX, screenSizeY );
    }
}
