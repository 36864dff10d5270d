/*
 * Fetches a player's realtime rank and score from the rank server and hands both to an optional
 * callback. The callback also runs on an error response, so a caller waiting on it always gets a
 * reply. In that case it receives whatever values the fields hold at that point.
 */
using System;
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_RankingSelectRealtimeReq : fcWebPacket_Rank
{
    private Action<int, long>	_update_cb;

    /// <summary>
    /// int.MinValue marks "not received"; an error callback sees it unless Deserialize already
    /// wrote a rank.
    /// </summary>
    private int					_realtime_rank = int.MinValue;
    /// <summary>
    /// Starts at int.MinValue, that is -2147483648, not long.MinValue, so callers checking for the
    /// unset value must compare with the int constant.
    /// </summary>
    private long				_realtime_score = int.MinValue;

    public fcWebPacket_RankingSelectRealtimeReq(ulong playerNo, ulong targetPlayerNo, int rank_type, Action<int, long> update_cb = null) : base(MethodType.POST, string.Format("/api/v1/player/ranking/select/realtime"))
    {
        _parameters.Add("playerno", playerNo);
        _parameters.Add("targetplayerno", targetPlayerNo);
        _parameters.Add("ranktype", rank_type);
        _realtime_rank = int.MinValue;

        if(update_cb != null)
        {
            _update_cb = update_cb;
        }
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        GetData(data_info, "realtimerank", ref _realtime_rank);
        GetData(data_info, "realtimescore", ref _realtime_score);

        // A missing rank or score in the response still reaches the callback with the previous
        // field value.
        if(_update_cb != null)
        {
            _update_cb(_realtime_rank, _realtime_score);
        }
    }

    public override bool ErrorResponse(int error_code)
    {
        if (_update_cb != null)
        {
            _update_cb(_realtime_rank, _realtime_score);
        }
        // After notifying the callback, the result of the base error handling is returned
        // unchanged.
        return base.ErrorResponse(error_code);
    }
}
