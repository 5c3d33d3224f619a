/*
 * Sorts a list of reward entries into typed lists by each entry's payload type, so callers can
 * read items, parts, skills, status changes, resistance changes and doll stat changes separately.
 * The constructor stores the list and immediately runs CompileData, the only place the typed lists
 * are created and filled. cDollStatInfo1 is a small triple of ints used for the doll stat entries:
 * physical, tension and affection.
 */
using System.Collections.Generic;

public class cDollStatInfo1
{
	public int p;
	public int t;
	public int a;
	
	/// <summary>
	/// The third value defaults to zero, so a two-argument call sets only physical and tension.
	/// </summary>
	public cDollStatInfo1(int p0, int t0, int a0 = 0)
	{
		p = p0; t = t0; a = a0;
	}

	public int Physical	{ get { return p; } }
	public int Tension	{ get { return t; } }
	public int Affection	{ get { return a; } }
}

// 報酬データのコンテナ.
public class cRewardData
{
    //--------------------------------
    // メンバ変数群
    //--------------------------------

    private List<cRewardDetail> m_rewards;
    private List<cItemInfo> m_items;
    private List<cPartsInfo> m_parts;
    private List<cSkillData> m_skills;
    private List<cStatusInfo> m_params;
    private List<cResistInfo> m_resists;
    private List<cDollStatInfo1> m_dollPara;

    //--------------------------------
    // public メソッド群
    //--------------------------------

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public cRewardData(List<cRewardDetail> rewards)
    {
		m_rewards		= rewards;

        // Runs only here, so the typed lists reflect the reward list at construction time and are
        // not rebuilt if that list is changed later.
        CompileData();
    }

    public List<cRewardDetail>	Rewards { get { return m_rewards; } }
    public List<cItemInfo>		Items		{ get { return m_items; } }
    public List<cPartsInfo>		Parts		{ get { return m_parts; } }
    public List<cSkillData>		Skills		{ get { return m_skills; } }
    public List<cStatusInfo>	Params		{ get { return m_params; } }
    public List<cResistInfo>	Resists	{ get { return m_resists; } }
    public List<cDollStatInfo1>	DollPara	{ get { return m_dollPara; } }

    //--------------------------------
    // private メソッド群
    //--------------------------------

    private void CompileData()
    {
        // With a null reward list the method returns before creating any list, so Items, Parts and
        // every other typed property stay null; an empty reward list instead gives empty typed
        // lists.
        if (m_rewards == null) return;
        
        // リストを作成.
        m_items = new List<cItemInfo>();
        m_parts = new List<cPartsInfo>();
        m_skills = new List<cSkillData>();
        m_params = new List<cStatusInfo>();
        m_resists = new List<cResistInfo>();
        m_dollPara = new List<cDollStatInfo1>();

        // リストへ仕分け.
        foreach (cRewardDetail rd in m_rewards)
		{
			switch( rd.rpType )
			{
				case EvviNix.Game.Const.eRewardPayloadType.ITEM:
                {
                    cItemInfo item = rd.Item;
					// An item that is a cPartsInfo goes into the parts list; anything else,
					// including a null item, goes into the items list.
					cPartsInfo parts = item as cPartsInfo;

					if( parts == null )
					{
						m_items.Add( item );
					}
					else
					{
						m_parts.Add( parts );
                    }
				}
				break;

				case EvviNix.Game.Const.eRewardPayloadType.SKILL:
					m_skills.Add( rd.Skill );
				break;

				case EvviNix.Game.Const.eRewardPayloadType.PARAMS_BIAS:
					// Bias and grow status entries share one list, so Params does not record which
					// kind an entry was; the same holds for the two resist cases below.
					m_params.Add( rd.ParamsBias );
				break;

				case EvviNix.Game.Const.eRewardPayloadType.PARAMS_GROW:
					m_params.Add( rd.ParamsGrow );
				break;

				case EvviNix.Game.Const.eRewardPayloadType.REGIST_BIAS:
					m_resists.Add( rd.RegistBias );
				break;

				case EvviNix.Game.Const.eRewardPayloadType.REGIST_GROW:
					m_resists.Add( rd.RegistGrow );
				break;
				
				case EvviNix.Game.Const.eRewardPayloadType.BASE_PARAMS:
				{
					cRewardDetail.BaseParamsContainer basePara = rd.BaseParams;
					// Base parameter rewards carry only physical and tension, so affection is
					// written as zero.
					m_dollPara.Add( new cDollStatInfo1( basePara.p, basePara.t, 0 ) );
				}
				break;

				case EvviNix.Game.Const.eRewardPayloadType.PERSON_PARAM:
				{
					cRewardDetail.PersonParamsContainer personPara = rd.PersonParams;
					// Person parameter rewards carry only the e value, stored as affection with
					// physical and tension at zero; payload types with no case here are dropped.
					m_dollPara.Add( new cDollStatInfo1( 0, 0, personPara.e ) );
				}
				break;
			}
		}
	}
}
