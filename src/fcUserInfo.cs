/*
 * Holds a player with that player's score and gold ranking lists.
 */
using System.Collections.Generic;

public class fcUserInfo
{
    public fcPlayer _player;
    public List<fcUserScoreInfo> user_score_info_list;
    public List<fcRankingData> user_gold_info_list;
}
