/*
 * Scene singleton that makes coin copies from a template object and tracks them so ResetCoin can
 * destroy them all at once. It also exposes the stage gold and the turn-limit views for two
 * players.
 */
using UnityEngine;

public class fcBattleObjectMgr : MonoBehaviour
{
    public  GameObject _go_coin;

    private static fcBattleObjectMgr _instance = null;

    public static fcBattleObjectMgr GetInst()
    {
        return _instance;
    }

    public  fcStageGold _stage_gold;
    public  fcTurnLimit _turn_limit_p1;
    public  fcTurnLimit _turn_limit_p2;

    /// <summary>
    /// Holds every coin made by GetCoin until ResetCoin destroys them and clears the list.
    /// </summary>
    private System.Collections.Generic.List<GameObject> _coin_list = new System.Collections.Generic.List<GameObject>();

    public GameObject GetCoin()
    {
        GameObject go = Instantiate(_go_coin);
        _coin_list.Add(go);

        return go;
    }

    public void ResetCoin()
    {
        for(int i = 0; i < _coin_list.Count; ++i)
        {
            Destroy(_coin_list[i].gameObject);
        }

        _coin_list.Clear();
    }

	// Use this for initialization
	void Awake ()
    {
        _instance = this;	
	}

    // Use this for initialization
    void Start()
    {
        if (_go_coin != null)
        {
            // Hides the template in the scene, so copies made after this also start inactive.
            _go_coin.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        _instance = null;
    }
}
