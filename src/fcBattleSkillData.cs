/*
 * Holds one turn's skill state: the skills offered this turn, the skill and parameters the client
 * picked, and the skill the server reported as used. Init resets all of it for reuse.
 */
using System.Collections.Generic;

public class fcBattleSkillData
{

    private fcDataInfoSkill _client_select_skill;
    public List<fcDataInfoSkill> p_turn_skill_list {
        get
        {
            return _turn_skill_list;
        }
        set
        {
            _turn_skill_list = value;
        }
    }

    private List<fcDataInfoSkill> _turn_skill_list = new List<fcDataInfoSkill>();

    public fcDataInfoSkill p_client_select_skill
    {
        get {
            return _client_select_skill;
        }

        set
        {
            _client_select_skill = value;
        }
    }

    private List<int> _client_select_param_list = new List<int>();
    public List<int> p_client_select_param_list {
        get {
            return _client_select_param_list;
        }

        set {
            _client_select_param_list = value;
        }
    }
    
    private fcDataInfoSkill _server_use_skill;

    public fcDataInfoSkill p_server_use_skill {
        get {
            return _server_use_skill;
        }

        set {
            _server_use_skill = value;
        }
    }

    public void Init()
    {
        // The lists are cleared in place, so a list assigned through a setter and still held
        // elsewhere is emptied too.
        _turn_skill_list.Clear();
        _client_select_skill = null;
        _client_select_param_list.Clear();
        _server_use_skill = null;
    }
}
