/*
 * Lays a row of child objects along a straight line between two world points, and flies chips to a
 * target on a ballistic arc. Init must run first: it snapshots every child's local position and
 * turns each _move_go entry into a 0..1 fraction of _last_object's local x. SetSplineData restores
 * the snapshots, aims the root at the end point and spaces the _move_go objects by their
 * fractions. MoveObject drives a chip's flight with LeanTween and finishes it on landing.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcBettingChipSplineMgr : MonoBehaviour
{
    static fcBettingChipSplineMgr _instance = null;
    public GameObject _last_object;
    public List<GameObject> _move_go = new List<GameObject>();
    List<GameObject> _slot_objects = new List<GameObject>();

    /// <summary>
    /// Written back at the start of each SetSplineData, so repeated calls don't pile up offsets.
    /// </summary>
    Dictionary<GameObject, Vector3> _origin_pos = new Dictionary<GameObject, Vector3>();
    Dictionary<GameObject, float> _move_go_data = new Dictionary<GameObject, float>();


    void Awake()
    {
        _instance = this;
    }


    void Start()
    {
        Init();
    }


    public static fcBettingChipSplineMgr GetInst()
    {
        return _instance;
    }


    public void Init()
    {
        _slot_objects.Clear();
        _origin_pos.Clear();

        Transform[] child_list = GetComponentsInChildren<Transform>(true);
        foreach (Transform tf in child_list)
        {
            if (tf.Equals(this)) continue;
            _origin_pos.Add(tf.gameObject, tf.localPosition);
            _slot_objects.Add(tf.gameObject);
        }


        _move_go_data.Clear();
        float last_pos = _last_object.transform.localPosition.x;

        for (int i = 0; i < _move_go.Count; i++)
        {
            // Mathf.Lerp clamps its t, so this is x / last_pos limited to 0..1; e.g. x = 2 with
            // last x = 4 gives 0.5, and x = 6 gives 1.
            float move_per = Mathf.Lerp(0, 1, _move_go[i].transform.localPosition.x / last_pos);
            _move_go_data.Add(_move_go[i], move_per);
        }
    }



    public void SetSplineData(Vector3 start_pos, Vector3 end_pos)
    {
        foreach (KeyValuePair<GameObject, Vector3> pair in _origin_pos)
        {
            pair.Key.transform.localPosition = pair.Value;
        }

        transform.position = start_pos;
        transform.localEulerAngles = Vector3.zero;

        // GetAngle gives the heading from end to start, measured from +z toward +x; subtracting 90
        // yaws the root so local -x runs from start toward end.
        float angle = GetAngle(end_pos.x, end_pos.z, start_pos.x, start_pos.z) - 90;
        float dis = Vector3.Distance(start_pos, end_pos);

        transform.localEulerAngles = new Vector3(0, angle, 0);

        foreach (KeyValuePair<GameObject, float> pair in _move_go_data)
        {
            // With local -x pointing at end_pos, x = -dis * fraction puts each object that
            // fraction of the way along the line.
            pair.Key.transform.localPosition = new Vector3(-dis * pair.Value, pair.Key.transform.localPosition.y, pair.Key.transform.localPosition.z);
            // Only an exact 1.0 fraction is snapped to end_pos in world space, height included,
            // and _last_object follows it.
            if (pair.Value.Equals(1.0f))
            {
                pair.Key.transform.position = end_pos;
                _last_object.transform.position = pair.Key.transform.position;
            }
        }
    }


    public void MoveObject(GameObject target, Vector3 dest_pos, fcBettingChipSlot chip_slot, bool is_destroy = false)
    {
      
        float y2 = dest_pos.y - target.transform.position.y;


        float x_dist = 0.35f;

        // The apex is 0.3 above the start plus half the height gap, so the rise is h = 0.3 + y2 /
        // 2; fv_y = sqrt(2 g h) just reaches it.
        float fv_y_up = target.transform.position.y + 0.3f + (y2) / 2;
        float fv_y_up_dis = (fv_y_up - target.transform.position.y);

        float gravity = 1.5f * fv_y_up_dis / (x_dist * x_dist);
        float fv_y = Mathf.Sqrt(2 * gravity * fv_y_up_dis);

        // Solves fv_y t - g t^2 / 2 = y2 as g t^2 - 2 fv_y t + 2 y2 = 0 and takes the later,
        // descending root; for y2 = 0, g ≈ 3.67, fv_y ≈ 1.48 and play_time ≈ 0.81 s.
        float A = gravity;
        float B = -2 * fv_y;
        float C = 2 * y2;

        float play_time = (-B + Mathf.Sqrt(Mathf.Pow(B, 2) - 4 * A * C)) / 2 / A;


        float fv_x = -(target.transform.position.x - dest_pos.x) / play_time;
        float fv_z = -(target.transform.position.z - dest_pos.z) / play_time;
        Vector3 start_pos = target.transform.position;

        // arg * play_time is the elapsed flight time, so the chip reaches dest_pos when arg
        // reaches 1.
        LeanTween.value(target.gameObject, (arg) =>
        {
            float cur_play_time = arg * play_time;
            float x_val = start_pos.x + fv_x * cur_play_time;
            float y_val = start_pos.y + fv_y * cur_play_time - 0.5f * gravity * cur_play_time * cur_play_time;
            float z_val = start_pos.z + fv_z * cur_play_time;
            target.transform.position = new Vector3(x_val, y_val, z_val);
            return;
        }, 0, 1, play_time);


        LeanTween.rotateAround(target.gameObject, Vector3.forward, 720, play_time).setOnComplete(() =>
        {
            // Random.Range with ints gives a whole-degree yaw from 0 to 44.
            target.transform.localEulerAngles = new Vector3(-90, Random.Range(0, 45));
            target.GetComponent<MeshRenderer>().sharedMaterial = fcBetingChipMgr.GetInst()._land_chip_mat;

            fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.ChipDropSingle);

            // A kept chip hands its shadow to the slot and loses its physics so it stays put;
            // otherwise it is removed on landing.
            if (!is_destroy)
            {
                chip_slot.SetLastShadow(target.GetComponentInChildren<ShadowProjector>());
                Destroy(target.GetComponent<Rigidbody>());
                Destroy(target.GetComponent<Collider>());
            }
            else
            {
                Destroy(target.gameObject);
            }

            return;
        });
    }


    #region Get Angle Func

    float GetAngle(float x1, float y1, float x2, float y2)
    {
        float dx = x2 - x1;
        float dy = y2 - y1;
        float rad = Mathf.Atan2(dx, dy);
        float deg = rad * 180 / Mathf.PI;
        return deg;
    }

    #endregion
}
