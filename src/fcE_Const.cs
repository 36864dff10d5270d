/*
 * Groups fixed limits for battle players, card count and battle log.
 */
using UnityEngine;

public class fcE_CONST
{
	public const int MAX_BATTLE_PLAYER = 8;
	public const int MAX_CARD_COUNT = 52;
	public const int MAX_BATTLE_LOG_COUNT = 8;
}
