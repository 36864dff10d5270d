/*
 * A UITexture that holds shader effect values as hidden serialized fields: gray scale, burning,
 * crop position, ray cast position, distance and gradient start. The property setters only store a
 * value. Clamping and forwarding to targetDrawCall happen in FixedUpdate, so a new value reaches
 * the draw call at the next fixed step. Each prev_ field holds the last value handled, so a value
 * is sent only when it differs from that one.
 */
using UnityEngine;

public class fcUITexture : UITexture
{
    // Buff
    private float prev_gray_amount = 0f;
    /// <summary>
    /// All prev_ values start at zero, so a parameter still at zero is not pushed until it changes.
    /// </summary>
    private float prev_burnning_amount = 0f;
    private float prev_rcDistance = 0f;
    private float prev_rcGradientStart = 0f;

    [HideInInspector][SerializeField] private Texture mDisolveTexture;
    [HideInInspector][SerializeField] private float mGrayScaleAmount = 0f;
    [HideInInspector][SerializeField] private float mBurnningAmount = 0f;
    [HideInInspector][SerializeField] private Vector4 mCropPos = Vector4.zero;
    private Vector4 prev_crop_pos = Vector4.zero;
    [HideInInspector][SerializeField] private Vector4 mRCPos = Vector4.zero;
    private Vector4 prev_rc_pos = Vector4.zero;
    [HideInInspector][SerializeField] private float mRCDistance = 0;
    [HideInInspector][SerializeField] private float mRCGradientStart = 0;

    /// <summary>
    /// Receives the values. While it is null, FixedUpdate still records each change in the prev_
    /// fields, so that value is not sent after it is assigned unless the value changes again.
    /// </summary>
    public UIDrawCall targetDrawCall = null;

    public float grayScaleAmount
    {
        get { return mGrayScaleAmount; }
        // Stores the value without clamping. If you set 2, reading the property returns 2 until
        // FixedUpdate clamps it to 1.
        set
        {
            mGrayScaleAmount = value;
        }
    }

    public float burnningAmount
    {
        get { return mBurnningAmount; }
        set
        {
            mBurnningAmount = value;
        }
    }

    public Vector4 cropPos
    {
        get
        {
            return mCropPos;
        }
        set
        {
            mCropPos = value;
        }
    }

    public Texture DisolveTexture
    {
        get { return mDisolveTexture; }
        set
        {
            mDisolveTexture = value;
        }
    }

    public Vector4 rcPos
    {
        get
        {
            return mRCPos;
        }
        set
        {
            mRCPos = value;
        }
    }

    public float rcDistance
    {
        get
        {
            return mRCDistance;
        }
        set
        {
            mRCDistance = value;
        }
    }

    public float rcGradientStart
    {
        get
        {
            return mRCGradientStart;
        }
        set
        {
            mRCGradientStart = value;
        }
    }

    /// <summary>
    /// Runs at Unity's fixed timestep, not once per rendered frame, so updates follow the physics
    /// rate.
    /// </summary>
    void FixedUpdate()
    {
        // Gray Check
        if (prev_gray_amount != mGrayScaleAmount)
        {
            // Clamps the stored field in place to 0..1, so the property later reads the clamped
            // value. For example, 1.2 becomes 1.0 and -0.3 becomes 0.
            if (mGrayScaleAmount > 1.0f)
                mGrayScaleAmount = 1.0f;
            else if (mGrayScaleAmount < 0.0f)
                mGrayScaleAmount = 0.0f;

            prev_gray_amount = mGrayScaleAmount;

            if( targetDrawCall != null )
            {
                targetDrawCall.graySclaeAmount = mGrayScaleAmount;
            }
        }

        // Burnning Check
        if (prev_burnning_amount != mBurnningAmount)
        {
            // Burning uses a wider range, 0..1.5, so 2.0 is stored as 1.5.
            if (mBurnningAmount > 1.5f)
                mBurnningAmount = 1.5f;
            else if (mBurnningAmount < 0.0f)
                mBurnningAmount = 0.0f;

            prev_burnning_amount = mBurnningAmount;

            if (targetDrawCall != null)
            {
                targetDrawCall.burnningAmount = mBurnningAmount;
            }
        }

        // Crop Pos
        if (prev_crop_pos != mCropPos)
        {
            // Unity's Vector4 inequality is approximate, so a change smaller than about 1e-5 in
            // length counts as no change and is not sent.
            prev_crop_pos = mCropPos;
            if (targetDrawCall != null)
            {
                targetDrawCall.cropPos = mCropPos;
            }
        }

        // Ray cast
        if (prev_rc_pos != mRCPos)
        {
            prev_rc_pos = mRCPos;
            if (targetDrawCall != null)
            {
                targetDrawCall.rcPos = mRCPos;
            }
        }
        // Float fields are compared exactly, so any change at all is forwarded.
        if( prev_rcDistance != mRCDistance )
        {
            prev_rcDistance = mRCDistance;
            if (targetDrawCall != null)
            {
                targetDrawCall.rcDistance = mRCDistance;
            }
        }
        if (prev_rcGradientStart != mRCGradientStart)
        {
            prev_rcGradientStart = mRCGradientStart;
            if (targetDrawCall != null)
            {
                targetDrawCall.rcGradientStart = mRCGradientStart;
            }
        }
    }
}
