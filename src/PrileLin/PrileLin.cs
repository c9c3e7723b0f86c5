using UnityEngine;

namespace PrileLin
{
	/// <summary>
	/// Members take values 0, 1, 2 … in declaration order, so inserting or reordering entries
	/// shifts every later value. Max is not an element; it equals the entry count, here 18.
	/// </summary>
	public enum layOut_setting_dialog
	{
		bg_black,
		dialog_L,
		btn_dialog_m0,
		txtarea_title,
		txt_bgm,
		txt_bgm0,
		txt_voice,
		txt_out,
		bg_bar_01,
		btn_maru_01,
		bg_bar_03,
		btn_maru_03,
		bg_bar_02,
		btn_maru_02,
		btn_low,
		btn_normal,
		btn_quick,
		btn_fast,
		/// <summary>
		/// Keep Max last so its value stays equal to the number of entries above it.
		/// </summary>
		Max
	}

	public enum layOut_still
	{
		still_01,
		title_bg,
		btn_back,
		btn_big,
		btn_small,
		btn_save,
		ui_name,
		ui_serihu,
		btn_close,
		title,
		/// <summary>
		/// Max equals the entry count, here 10.
		/// </summary>
		Max
	}

	public enum layOut_story_choice
	{
		btn_back,
		btn_pro,
		title_bg,
		arr_left,
		arr_right,
		btn_chara_00,
		btn_chara_01,
		btn_chara_02,
		btn_chara_03,
		btn_chara_04,
		btn_chara_05,
		ui_new_00,
		ui_new_01,
		ui_new_02,
		ui_new_03,
		ui_new_04,
		ui_new_05,
		ui_pop,
		ui_pop_icon,
		icon_buy_00,
		icon_buy_n_00,
		icon_buy_01,
		icon_buy_n_01,
		icon_buy_02,
		icon_buy_n_02,
		icon_buy_03,
		icon_buy_n_03,
		icon_buy_04,
		icon_buy_n_04,
		icon_buy_05,
		icon_buy_n_05,
		txtbox_pagea,
		txtbox_title,
		ui_new_left,
		ui_new_right,
		btn_event,
		/// <summary>
		/// Max is 36. The _00 to _05 groups line up by suffix.
		/// </summary>
		Max
	}

	public enum layOut_story_explanation
	{
		btn_back,
		title_bg,
		ui_arasuzi,
		ui_profile,
		story_chara,
		voice_sample,
		btn_start_01,
		btn_next_01,
		btn_common_03_l,
		btn_common_03_r,
		btn_ticket_01,
		btn_end_01,
		btn_ticketbuy_01,
		btn_ticketread_01,
		ui_common_icon_01,
		ui_common_icon_02,
		ui_common_icon_03,
		btn_silver,
		txtbox_00,
		txtbox_01,
		txtbox_title,
		ui_limit_01,
		ui_limit_02,
		ui_unopened,
		text_unopened1,
		text_unopened2,
		text_unopened3,
		ui_sale,
		btn_memories,
		ui_new_00,
		/// <summary>
		/// Max is 30.
		/// </summary>
		Max
	}

	public enum layOut_story_memories
	{
		menu_bg,
		btn_back,
		btn_start_01,
		btn_start_02,
		btn_start_03,
		btn_start_04,
		btn_start_05,
		btn_start_06,
		btn_up,
		btn_down,
		txtbox_00,
		txtbox_title,
		txtbox_story1,
		txtbox_story2,
		txtbox_story3,
		dlg_bg,
		/// <summary>
		/// Max is 16.
		/// </summary>
		Max
	}

	public enum layOut_story_str_end
	{
		bg_str_se,
		txt_str,
		str_chapter,
		/// <summary>
		/// Max is 3.
		/// </summary>
		Max
	}

	public enum layOut_title
	{
		bg_title,
		title_image,
		txt_js,
		btn_start,
		btn_op,
		btn_yobi,
		btn_hsp,
		txt_is2,
		btn_renew,
		btn_help,
		txt_ver,
		txt_id,
		/// <summary>
		/// Max is 12.
		/// </summary>
		Max
	}

	public enum layOut_you_info
	{
		ui_bg,
		title_bg,
		txtbox_title,
		btn_back,
		btn_mail,
		ui_name,
		btn_ok,
		t_box_00,
		t_box_01,
		txt_id,
		btn_silver,
		ui_pt_waku,
		txt_cord,
		ui_waku_01,
		ui_waku_02,
		txtbox,
		txtbox_pt,
		txtbox_huda,
		ui_name0,
		ui_caption1,
		ui_caption2,
		/// <summary>
		/// Max is 21.
		/// </summary>
		Max
	}
}
