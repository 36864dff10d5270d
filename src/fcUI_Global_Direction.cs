/*
 * Plays a shower of gold sprites: each sprite under Con_Gold, gathered in Start including inactive
 * ones, is placed at a random spot above the view, dropped with a spin, and hidden again after one
 * second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// fc UI_ Global_ Direction.
/// </summary>
public class fcUI_Global_Direction : MonoBehaviour
{
	private static fcUI_Global_Direction _instance = null;
	private System.Collections.Generic.List<UISprite> _gold_spr_list = new System.Collections.Generic.List<UISprite>();

    public static fcUI_Global_Direction GetInst()
	{
		return _instance;
	}

	public void PlayGoldGetDirection()
	{
        if (fcLoadingScreen.GetInst().IsPlaying() == true)
        {
            return;
        }
		// Stopping by name first makes a repeated call restart the shower rather than run two at
		// once; nothing plays while the loading screen is showing.
		StopCoroutine("GoldDropDirection");
		StartCoroutine("GoldDropDirection");
	}
	/// <summary>
	/// 떠다니는 보물상자 에니메이션
	/// </summary>
	private IEnumerator GoldDropDirection()
	{
		for(int i=0; i<_gold_spr_list.Count; i++)
		{
			_gold_spr_list[i].gameObject.SetActive(true);

			float item_destination_y = -450;
			float item_location_x = Random.Range(-640, 640);
			float item_location_y = Random.Range(360, 460);
			int item_size = Random.Range(50, 100);
			float item_delay = Random.Range(0.6f, 1.0f);
			int item_loop = Random.Range(1, 4);

			LeanTween.cancel(_gold_spr_list[i].gameObject);

			_gold_spr_list[i].transform.localPosition = new Vector3(item_location_x, item_location_y, 0);
			_gold_spr_list[i].width = item_size;
			_gold_spr_list[i].height = item_size;

			LeanTween.moveLocalY(_gold_spr_list[i].gameObject, item_destination_y, item_delay).setEase(LeanTweenType.easeInQuad);
			// Each spin takes item_delay / item_loop seconds, so all loops finish with the fall; a
			// delay of 0.9 with 3 loops gives three 0.3 s turns.
			LeanTween.rotateAround(_gold_spr_list[i].gameObject, Vector3.forward, 360, item_delay / item_loop).setLoopCount(item_loop);
		}

		// The longest fall lasts 1.0 s, so every sprite has landed before being hidden.
		yield return new WaitForSeconds(1.0f);
		for(int i=0; i<_gold_spr_list.Count; i++)
		{
			_gold_spr_list[i].gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		_instance = this;

		UISprite[] gold_sprites = transform.Find("Con_Gold").GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < gold_sprites.Length; i++)
		{
			_gold_spr_list.Add(gold_sprites[i]);
		}
	}
}
