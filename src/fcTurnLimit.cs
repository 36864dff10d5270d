/*
 * Shows a player's p_full_card_turn_count as a row of five lights, each with a particle effect
 * parented under it. Render picks one of three colors from the count, lights the first count
 * lights and recolors the effects. When the count changes to zero, it starts a looping tween that
 * sweeps a color across all five lights. SetData must run first, or Render does nothing.
 */
using UnityEngine;

public class fcTurnLimit : MonoBehaviour {
    fcPlayer _player;
    Gradient _new_gradient;

    SpriteRenderer[] _spr_lights = new SpriteRenderer[5];
    GameObject[] _light_effect = new GameObject[5];
    /// <summary>
    /// Starts at int.MinValue so that the first Render with any other count runs the change branch.
    /// </summary>
    int _ui_turncount = -int.MaxValue - 1;

    private void Awake()
    {
        // The children Lv1 to Lv5 must each exist and carry a SpriteRenderer.
        _spr_lights[0] = transform.Find("Lv1").GetComponent<SpriteRenderer>();
        _spr_lights[1] = transform.Find("Lv2").GetComponent<SpriteRenderer>();
        _spr_lights[2] = transform.Find("Lv3").GetComponent<SpriteRenderer>();
        _spr_lights[3] = transform.Find("Lv4").GetComponent<SpriteRenderer>();
        _spr_lights[4] = transform.Find("Lv5").GetComponent<SpriteRenderer>();

        for (int i = 0; i < _light_effect.Length; i++)
        {
            _light_effect[i] = fcSingleton<fcEffectManager>.Instance.GetEffect("turnCount");
            _light_effect[i].transform.SetParent(_spr_lights[i].transform);
            _light_effect[i].transform.localPosition = Vector3.zero;
            _light_effect[i].transform.localEulerAngles = Vector3.zero;
            _light_effect[i].transform.localScale = Vector3.one;
        }
    }

    public void SetData(fcPlayer player)
    {
        _player = player;
    }

    public void Render()
    {
        if (_player == null)
        {
            return;
        }
        Color light_color;
        Color off_color = NGUIMath.HexToColor(0x00000060);

        // A count of 4 or more uses the first color, 2 or 3 the second, and anything lower the
        // third.
        if (_player.p_full_card_turn_count >= 4)
        {
            light_color = NGUIMath.HexToColor(0x25EE47FF);
        }
        else if (_player.p_full_card_turn_count >= 2)
        {
            light_color = NGUIMath.HexToColor(0xFFE300FF);
        }
        else
        {
            light_color = NGUIMath.HexToColor(0xEE3125FF);
        }


        if (_player.p_full_card_turn_count >= 0)
        {

            for(int i = 0; i < _light_effect.Length; ++i)
            {
                ParticleSystem[] test = _light_effect[i].GetComponentsInChildren<ParticleSystem>(true);

                foreach (ParticleSystem loopPs in test)
                {
                    ParticleSystem.ColorOverLifetimeModule tempModule = loopPs.colorOverLifetime;

                    _new_gradient = loopPs.colorOverLifetime.color.gradient;

                    GradientColorKey[] _color_key = _new_gradient.colorKeys;
                    GradientAlphaKey[] _alpha_key = _new_gradient.alphaKeys;
                    // Only the color keys are replaced. The alpha keys are kept, so the fade over
                    // each particle's lifetime stays the same.
                    for(int keyCounter = 0; keyCounter < _color_key.Length; keyCounter++)
                    {
                        _color_key[keyCounter].color = light_color;
                    }

                    _new_gradient.SetKeys(_color_key, _alpha_key);

                    // Assigning through the module struct writes back to the particle system,
                    // because Unity's module structs are views onto it.
                    tempModule.color = _new_gradient;
                }
            }

        }

        for (int i = 0; i < _spr_lights.Length; i++)
        {
            // Light i is lit when i is below the count: a count of 3 lights 0, 1 and 2 and leaves
            // 3 and 4 off.
            if (i <= _player.p_full_card_turn_count - 1)
            {
                _spr_lights[i].color = light_color;
                _light_effect[i].gameObject.SetActive(true);
            }
            else
            {
                _spr_lights[i].color = off_color;
                // An unlit light keeps its effect visible only when the count is zero.
                _light_effect[i].gameObject.SetActive(_player.p_full_card_turn_count == 0);
            }
        }

        if( _ui_turncount != _player.p_full_card_turn_count)
        {
            // Stops any sweep still running from an earlier count before the new count is applied.
            LeanTween.cancel(gameObject);
            _ui_turncount = _player.p_full_card_turn_count;


            if (_ui_turncount == 0)
            {
                for(int i = 0; i < _light_effect.Length; ++i)
                {
                    _light_effect[i].gameObject.SetActive(true);
                }              

                Color target_color = NGUIMath.HexToColor(0xFF2727FF);
                LeanTween.value(gameObject, (float arg) => {
                float temp = 0.0f;
                    for (int i = 0; i < _spr_lights.Length; i++)
                    {
                        // Each light lags by 0.2 of the cycle, wrapped back into 0 to 1. At arg
                        // 0.5, light 3 gets 1.1 minus 1, which is 0.1.
                        temp = arg + (0.2f * i);
                        if (temp >= 1.0f)
                            temp -= 1.0f;
                        _spr_lights[i].color = Color.Lerp(off_color, target_color, temp);
                    }
                }, 0.0f, 1.0f, 0.25f).setLoopPingPong().setLoopCount(0);
            }
        }
    }
}
