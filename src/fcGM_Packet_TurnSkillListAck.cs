/*
 * Supplies the skills for the current turn. SetData resolves each skill key to skill data, and
 * Update, only in BattleScene, hands the list to the battle manager.
 */
using System.Collections.Generic;

public class fcGM_Packet_TurnSkillListAck : fcGameMessage
{
    List<fcDataInfoSkill> _skill_list;

    public fcGM_Packet_TurnSkillListAck()
    {
    }

    public fcGM_Packet_TurnSkillListAck(List<fcDataInfoSkill> skill_list)
    {
        _skill_list = skill_list;
    }

    public override bool p_is_battle_message
    {
        get { return true; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_TurnSkillListAck pack = new fcPacket_TurnSkillListAck();
        pack.ByteToPacket(pData);

        _skill_list = new List<fcDataInfoSkill>();

        for (int i = 0; i < pack.info_count; i++)
        {
            fcDataInfoSkill info = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoSkill>(pack.info_list[i], fcE_DATAINFO_TYPE.Skill);

            // Keys with no skill data are dropped; for example, 4 keys with 1 unknown give a
            // 3-entry list. An info_count of 0 gives an empty list, not null.
            if (info != null)
            {
                _skill_list.Add(info);
            }
        }
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        fcSingleton<fcBattleManager>.Instance.SetTurnSkillList(_skill_list);
    }
}
