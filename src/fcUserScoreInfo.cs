/// <summary>
/// Holds win and loss counts for one battle type and turns them into display text from the
/// GT_Score_WinLose and GT_Score_Rate templates, each instance method forwarding to a static
/// overload. The rate is wins over games times 100 with two decimals, so 3 wins and 1 loss give
/// 75.00 and no games gives 0.00; it is wrapped in fixed bracket markers. IsCanResetScore is true
/// once any game is recorded.
/// </summary>
public struct fcUserScoreInfo
{
    public fcE_BATTLE_TYPE _battle_Type;
    public int _win;
    public int _lose;

    public string GetScoreToString()
    {
        return GetScoreToString(_win, _lose);
    }

    public static string GetScoreToString(int win, int lose)
    {
        string value = fcSingleton<fcGameText>.Instance.GetText("GT_Score_WinLose");
        value = value.Replace("{win}", win.ToString());
        value = value.Replace("{lose}", lose.ToString());

        return value;
    }

    public string GetScoreRateToString()
    {
        return GetScoreRateToString(_win, _lose);
    }

    public static string GetScoreRateToString(int win, int lose)
    {
        float rate = (win + lose) == 0 ? 0 : ((float)win / (float)(win + lose)) * 100;
        string value = fcSingleton<fcGameText>.Instance.GetText("GT_Score_Rate");
        value = "[47BFD9FF]" + value.Replace("{rate}", rate.ToString("f2")) + "[-]";

        return value;
    }

    public string GetScoreAndRateToString()
    {
        return GetScoreAndRateToString(_win, _lose);
    }

    public static string GetScoreAndRateToString(int win, int lose)
    {
        string value = GetScoreToString(win, lose) + " " + GetScoreRateToString(win, lose);
        return value;
    }

    public bool IsCanResetScore()
    {
        return (_win + _lose) > 0;
        
    }
}
