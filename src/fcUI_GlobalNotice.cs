/*
 * Shows a banner notice: the board grows vertically, the text fades and slides in from the left,
 * stays about three seconds, then slides out to the right while fading, and the board collapses
 * before Hide makes the panel invisible. A static instance set in Start lets other code reach it
 * through GetInst.
 */
using UnityEngine;

public class fcUI_GlobalNotice : fcUI {

    private static fcUI_GlobalNotice _instance = null;
    private UISprite _spr_notice_board;
    private UILabel _lbl_notice;
    private UIPanel _panel;

    public static fcUI_GlobalNotice GetInst()
    {
        return _instance;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        _lbl_notice = GetLabel("Lbl_Notice");
        _spr_notice_board = GetSprite("Spr_NoticeBoard");
        _panel = GetComponent<UIPanel>();
        // Starts invisible; only Show raises the alpha.
        _panel.alpha = 0;
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);
        if (_lbl_notice == null)
        {
            // Lazy setup covers a Show that arrives before InitComponents has found the label.
            InitComponents();
            if (_lbl_notice == null)
            {
                return;
            }
        }

        _panel.alpha = 1;

        // Cancelling running tweens lets a new notice restart the sequence rather than overlap the
        // previous notice's delayed tweens.
        LeanTween.cancel(this.gameObject);
        LeanTween.cancel(_lbl_notice.gameObject);
        LeanTween.cancel(_spr_notice_board.gameObject);

        if (set_data != null)
        {
            _lbl_notice.text = set_data as string;
        }
        _lbl_notice.alpha = 0;
        _lbl_notice.transform.localPosition = new Vector3(-640, 0, 0);
        _spr_notice_board.transform.localScale = new Vector3(1, 0, 1);

        LeanTween.scale(_spr_notice_board.gameObject, Vector3.one, 0.2f)
            .setEase(LeanTweenType.easeInSine);

        LeanTween.value(_lbl_notice.gameObject, (float arg) => 
        {
            _lbl_notice.alpha = arg;
        }
            , 0, 1, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(0.2f);

        LeanTween.moveLocalX(_lbl_notice.gameObject, 0, 0.3f)
            .setEase(LeanTweenType.easeOutSine).setDelay(0.2f);

        LeanTween.moveLocalX(_lbl_notice.gameObject, 640, 0.3f)
            .setEase(LeanTweenType.easeInQuad).setDelay(3f);

        LeanTween.value(_lbl_notice.gameObject, (float arg) =>
        {
            _lbl_notice.alpha = arg;
        }
            , 1, 0, 0.3f).setEase(LeanTweenType.easeInQuad).setDelay(3f);

        // Timeline: board opens 0 to 0.2 s, text enters 0.2 to 0.5 s, text leaves 3.0 to 3.3 s,
        // board closes 3.2 to 3.4 s, then Hide runs.
        LeanTween.scale(_spr_notice_board.gameObject, new Vector3(1, 0, 1), 0.2f)
            .setEase(LeanTweenType.easeInQuad).setDelay(3.2f).setOnComplete(Hide);
    }

    public override void Hide()
    {
        base.Hide();
        _panel.alpha = 0;
    }

    private void Start()
    {
        _instance = this;
    }

    public void SetPanelDepth(int depth)
    {
        _panel.depth = depth;
    }

}
