/*
 * On Start, fills the UILabel on this GameObject with the game text found under _text_hash_string;
 * calling ResetUILabel again refreshes it.
 */
using UnityEngine;

public class fcUISetGameText : MonoBehaviour
{
    public string _text_hash_string = string.Empty;

    void Start()
    {
        ResetUILabel();
    }

    public void ResetUILabel()
    {
        UILabel text_label = this.gameObject.GetComponent<UILabel>();
        // If the GameObject has no UILabel, nothing is set.
        if (text_label != null)
        {
           text_label.text = fcGameText.Instance.GetText(_text_hash_string, true);
        }
    }
}
