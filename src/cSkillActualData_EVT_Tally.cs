/*
 * Totals the event type actual data of the skills fitted on parts and ranks the categories by
 * points. The list keeps one entry per category, with its points summed. AddParts1 feeds in a
 * part's three skill slots. Sort must run after the last addition, because GetHighestPoint and
 * GetHighestStar read the array Sort builds and do not see later additions.
 */
using System.Collections.Generic;
using System.Linq;
using GameSys.Data.IDB.Impl;

public class cSkillActualData_EVT_Tally
{
	private List<SkillActualData_EVT> m_list;
	private SkillActualData_EVT[] m_sorted;

	public cSkillActualData_EVT_Tally()
	{
		m_list = new List<SkillActualData_EVT>();
	}

	public List<SkillActualData_EVT> List { get { return m_list; } }
	public SkillActualData_EVT[] Sorted { get { return m_sorted; } }

	public bool Contains(string strCtg)
	{
		foreach(SkillActualData_EVT v in m_list) {
			if(v==null)continue;
			if(v.ctg==strCtg)return true;
		}
		return false;
	}

	public int GetPoint(string strCtg)
	{
		foreach(SkillActualData_EVT v in m_list) {
			if(v==null)continue;
			if(v.ctg==strCtg)return v.pnt;
		}
		return 0;
	}

	/// <summary>
	/// Returns -1 when the category is absent, unlike GetPoint, which returns 0.
	/// </summary>
	public int GetHighestPoint(string strCtg)
	{
		int i,c=Sorted.Length;
		for(i=0;i<c;i++) {
			if(Sorted[i].ctg==strCtg)return Sorted[i].pnt;
		}
		return -1;
	}
	public int GetHighestStar(string strCtg)
	{
		int pnt = GetHighestPoint (strCtg);
		return cSkillStar.GetStar (pnt);
	}

	/// <summary>
	/// The list holds copies, so summing points never changes the master skill data.
	/// </summary>
	private SkillActualData_EVT DupEvt(SkillActualData_EVT org0)
	{
		if(org0==null)return null;
		SkillActualData_EVT v = new SkillActualData_EVT();
		v.ctg=org0.ctg;
		v.pnt=org0.pnt;
		return v;
	}

	private void Add(SkillActualData_EVT evt0)
	{
		foreach(SkillActualData_EVT v in m_list) {
			if(v==null)continue;
			// Each category appears once in the list; a repeated category adds its points to the
			// existing entry.
			if(v.ctg==evt0.ctg){v.pnt+=evt0.pnt;return;}
		}
		SkillActualData_EVT add=DupEvt(evt0);
		m_list.Add(add);
	}
	private void AddSkill1(string strSkl,uint nLvl)
	{
		if(m_list==null){Debug.LogError("no-list.");return;}

		MstSkill skl = cSkillUtl.GetMstSkill(strSkl,nLvl);
		if(skl==null)return;
		List<SkillActualData> lis = skl.actualList;
		foreach(SkillActualData v in lis) {
			SkillActualData_EVT v2 = v as SkillActualData_EVT;
			if(v2==null)continue;
			Add(v2);
		}
	}
	public void AddParts1(cPartsInfo info0)
	{
		if(m_list==null||info0==null){Debug.LogError("nnnn");return;}

		AddSkill1(info0.SkillId,info0.SkillLevel);
		AddSkill1(info0.SkillId2,info0.SkillLevel2);
		AddSkill1(info0.SkillId3,info0.SkillLevel3);
	}

	/// <summary>
	/// A selection sort by points, highest first. Ties keep list order, because only a strictly
	/// higher point moves the pick. For example, points 3, 7, 7 give 7 (the second entry), 7 (the
	/// third entry), then 3.
	/// </summary>
	public SkillActualData_EVT[] Sort()
	{
		int i,j,c;
		int k,n;
		SkillActualData_EVT[] tmp =  m_list.ToArray();

		c = tmp.Length;

		m_sorted = new SkillActualData_EVT[c];

		n=0;
		for(j=0;j<c;j++) {
			k=0;
			for(i=1;i<c;i++) {
				if(tmp[i]==null)continue;
				if(tmp[k]==null){k=i;continue;}
				if(tmp[k].pnt<tmp[i].pnt)k=i;
			}
			if(tmp[k]==null)break;
			m_sorted[n]=tmp[k];
			tmp[k]=null;
			n++;
		}
		return m_sorted;
	}
}
