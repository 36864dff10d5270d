/*
 * Adds each received quest's key, reward level and count to the player's quest info. SetData
 * appends packet entries to the list the field starts with, which Update then reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class fcGM_Packet_QuestListAck : fcGameMessage
{
	List<fcNetQuestInfo> _quest_list = new List<fcNetQuestInfo>();
	
	public fcGM_Packet_QuestListAck() { }
	public fcGM_Packet_QuestListAck( List<fcNetQuestInfo> quest_list ) 
	{
		_quest_list = quest_list;
	}
	
	public override void SetData(byte[] pData)
	{
		fcPacket_QuestListAck rPacket = new fcPacket_QuestListAck();
		rPacket.ByteToPacket( pData );
		
		for( int i = 0; i < rPacket.info_count; i++ )
		{
			_quest_list.Add( rPacket.info_list[i] );
		}
	}
	
	public override void Update()
	{
		foreach( fcNetQuestInfo quest in _quest_list )
		{
			fcSingleton<fcPlayerInfo>.Instance.p_quest_info.AddQuest( quest.quest_key, quest.reward_level, quest.count );
		}
	}
}
