/*
 * Identifiers for the game's data tables, numbered from 0 in declaration order: user and flag
 * tables, mission statistics, m_-prefixed tables, and friend, helper and exchange data.
 */
namespace GameSys.Data.IDB
{
	public enum eIDBD
	{
		user_data,
		user_doll,
		user_inventory,
		doll_headers,
		parts_entity,
		user_wallet,
		user_sequence,
		flags_training,
		flags_training_unlock,
		flags_user_common,
		flags_doll_common,
		flags_mission_ctg_unlock,
		flags_mission,
		flags_unique_event,
		flags_skill_unlock,
		/// <summary>
		/// Achievement, mission and round statistics come in three parallel sets: plain, sp_ and
		/// compe_.
		/// </summary>
		mission_achievement,
		mission_stats,
		round_stats,
		sp_mission_achievement,
		sp_mission_stats,
		sp_round_stats,
		compe_mission_achievement,
		compe_mission_stats,
		compe_round_stats,
		update_signal,
		m_doll,
		m_parts,
		m_material,
		m_skill,
		m_ev_recipe,
		m_re_recipe,
		m_age_doll,
		m_mission_category,
		m_mission,
		m_round,
		m_sp_mission_category,
		m_sp_mission,
		m_sp_round,
		m_compe_mission_category,
		m_compe_mission,
		m_compe_round,
		m_mission_attribute,
		m_episode_scenario_data,
		m_conditional_scenario_data,
		m_date_scenario_data,
		m_training,
		m_good_training,
		m_training_unlock,
		m_flash_skill_unlock,
		m_skill_flash_by_training,
		m_skill_flash_by_doll,
		m_doll_unique_skill,
		m_version_limit,
		m_gacha,
		purchase_limit,
		arc_present,
		friend_data,
		public_friend_data,
		public_helper_data,
		friend_user_doll_snapshot,
		helper_user_doll_snapshot,
		album_doll_snapshot,
		m_merchandise_item,
		m_exchange_item,
		user_exchange_item,
		/// <summary>
		/// MAX is 65, the count of the members above it; it stays equal to that count only while
		/// new members go above it.
		/// </summary>
		MAX
	}
}
