/*
 * Gives every part of each screen layout a fixed index, one enum per screen; all but layOut_menu
 * share their suffix with a button_* enum. A part's number is its position, so inserting, removing
 * or reordering a member renumbers every part after it, and Max moves with them. Repeated groups
 * such as stamps, icons, grid cells and text boxes are kept contiguous or evenly interleaved, so
 * an index can be worked out from a base and a step, as the notes below trace. A name found in
 * both families usually has a different number in each, so a value from one family does not pick
 * the same part in the other.
 */
namespace PrileLin
{
    /// <summary>
    /// Each layOut_* enum lists every drawn part of one screen, buttons included, in order. The
    /// number is the part's index and Max is the part count, so members must keep the order of the
    /// screen's layout data.
    /// </summary>
    public enum layOut_collection_base
    {
        ui_bg,
        title_bg,
        btn_back,
        btn_story,
        btn_voice,
        btn_anther,
        txtbox_title,
        /// <summary>
        /// new1 to new4 are indexes 7 to 10, so Max is 11.
        /// </summary>
        new1,
        new2,
        new3,
        new4,
        Max,
    }

    /// <summary>
    /// Six clc_btn parts sit at 3 to 8, ui_sam at 9 to 14 and ui_new at 15 to 20, so clc_btn0k,
    /// ui_sam_0(k-1) and ui_new_0(k-1) are always 6 apart; for example clc_btn01 is 3, ui_sam_00 is
    /// 9 and ui_new_00 is 15.
    /// </summary>
    public enum layOut_collection_chara
    {
        ui_bg,
        arr_left,
        arr_right,
        clc_btn01,
        clc_btn02,
        clc_btn03,
        clc_btn04,
        clc_btn05,
        clc_btn06,
        ui_sam_00,
        ui_sam_01,
        ui_sam_02,
        ui_sam_03,
        ui_sam_04,
        ui_sam_05,
        ui_new_00,
        ui_new_01,
        ui_new_02,
        ui_new_03,
        ui_new_04,
        ui_new_05,
        /// <summary>
        /// txtbox_pagea comes after the six ui_new parts and before txtbox_01 to txtbox_06;
        /// ui_new_12 and ui_new_13 come last, at 28 and 29.
        /// </summary>
        txtbox_pagea,
        /// <summary>
        /// txtbox_0k is 21 + k, for example txtbox_03 is 24; Max is 30.
        /// </summary>
        txtbox_01,
        txtbox_02,
        txtbox_03,
        txtbox_04,
        txtbox_05,
        txtbox_06,
        ui_new_12,
        ui_new_13,
        Max,
    }

    public enum layOut_collection_top
    {
        ui_bg,
        title_bg,
        btn_back,
        arr_left,
        arr_right,
        /// <summary>
        /// clc_tme_01 is split from clc_tme_02 and clc_tme_03 by clc_krm and clc_mzk, so the three
        /// are not consecutive.
        /// </summary>
        clc_tme_01,
        clc_krm,
        clc_mzk,
        clc_tme_02,
        clc_tme_03,
        clc_group,
        /// <summary>
        /// ui_new_00 to ui_new_05 are 11 to 16, while ui_new_06 and ui_new_07 come after
        /// txtbox_pagea and txtbox_title, at 19 and 20; Max is 21.
        /// </summary>
        ui_new_00,
        ui_new_01,
        ui_new_02,
        ui_new_03,
        ui_new_04,
        ui_new_05,
        txtbox_pagea,
        txtbox_title,
        ui_new_06,
        ui_new_07,
        Max,
    }

    /// <summary>
    /// Holds the parts of both a large and a small dialog: dialog_s and txt_area are 8 and 9 here,
    /// but 1 and 2 in layOut_dialog_s. Max is 10.
    /// </summary>
    public enum layOut_common_dialog
    {
        bg_black,
        dialog_L,
        btn_dialog_01,
        btn_dialog_02,
        btn_dialog_03,
        btn_dialog_04,
        txtarea_title,
        txtarea_txt,
        dialog_s,
        txt_area,
        Max,
    }

    public enum layOut_default
    {
        ui_bg,
        txt_title,
        ui_name,
        ui_caption1,
        ui_caption2,
        ui_caption3,
        ui_caption4,
        btn_ok,
        /// <summary>
        /// btn_ok and t_box_00 are 7 and 8 here, against 0 and 1 in button_default; Max is 10.
        /// </summary>
        t_box_00,
        t_box_01,
        Max,
    }

    public enum layOut_dialog_banner
    {
        bg_black,
        dialog_L,
        btn_dialog_01,
        btn_dialog_02,
        btn_dialog_03,
        txtarea_title,
        banner_00,
        banner_01,
        Max,
    }

    public enum layOut_dialog_dictionary
    {
        bg_black,
        btn_close,
        btn_dictionary,
        ui_txt_waku,
        txt_upper,
        txt_under,
        cecter_line,
        Max,
    }

    /// <summary>
    /// ui_stamp_0k is 5 + k and text_stamp_0k is 9 + k, so a stamp and its text are 4 apart; for
    /// example ui_stamp_02 is 7 and text_stamp_02 is 11. txtbox_02 is last at 14, so Max is 15.
    /// </summary>
    public enum layOut_dialog_event01
    {
        bg_black,
        dialog_L,
        btn_dialog_ok,
        btn_dialog_event,
        img_event,
        txtbox_01,
        ui_stamp_01,
        ui_stamp_02,
        ui_stamp_03,
        ui_stamp_04,
        text_stamp_01,
        text_stamp_02,
        text_stamp_03,
        text_stamp_04,
        txtbox_02,
        Max,
    }

    public enum layOut_dialog_info
    {
        bg_black,
        dialog_L,
        /// <summary>
        /// btn_dialog_m at 2 precedes btn_dialog_m0 to btn_dialog_m3 at 3 to 6; Max is 9.
        /// </summary>
        btn_dialog_m,
        btn_dialog_m0,
        btn_dialog_m1,
        btn_dialog_m2,
        btn_dialog_m3,
        txtarea_title,
        txtarea_con,
        Max,
    }

    public enum layOut_dialog_info_new
    {
        bg_black,
        dialog_ll,
        btn_dialog_close,
        btn_dialog_info,
        txtarea_title,
        /// <summary>
        /// Day and list areas alternate, so txtarea_day_0k is 3 + 2k and txtarea_list_0k is 4 + 2k;
        /// for example txtarea_list_02 is 8. Max is 14.
        /// </summary>
        txtarea_day_01,
        txtarea_list_01,
        txtarea_day_02,
        txtarea_list_02,
        txtarea_day_03,
        txtarea_list_03,
        banner_01,
        banner_02,
        btn_loginbonus,
        Max,
    }

    public enum layOut_dialog_l
    {
        bg_black,
        dialog_L,
        btn_dialog_01,
        btn_dialog_02,
        btn_dialog_03,
        txtarea_title,
        txtarea_txt,
        Max,
    }

    public enum layOut_dialog_ll
    {
        bg_black,
        dialog_L,
        /// <summary>
        /// m1 has no member here, so btn_dialog_m2 is 3 and btn_dialog_m3 is 4; Max is 11.
        /// </summary>
        btn_dialog_m0,
        btn_dialog_m2,
        btn_dialog_m3,
        txtarea_title,
        img_tme,
        img_tme02,
        ui_hukidashi,
        txtarea_01,
        txtarea_02,
        Max,
    }

    public enum layOut_dialog_login
    {
        bg_black,
        dialog_L,
        btn_dialog_m0,
        txtbox_title,
        img_tme,
        txtbox_01,
        ui_complete,
        /// <summary>
        /// ui_stamp_01 is 7, so ui_stamp_nn is 6 + nn; Max is 23.
        /// </summary>
        ui_stamp_01,
        ui_stamp_02,
        ui_stamp_03,
        ui_stamp_04,
        ui_stamp_05,
        ui_stamp_06,
        ui_stamp_07,
        ui_stamp_08,
        ui_stamp_09,
        ui_stamp_10,
        ui_stamp_11,
        ui_stamp_12,
        ui_stamp_13,
        ui_stamp_14,
        ui_stamp_15,
        ui_stamp_16,
        Max,
    }

    public enum layOut_dialog_s
    {
        /// <summary>
        /// Here dialog_s is 1 and its three buttons are 3 to 5, after txt_area at 2; Max is 6.
        /// </summary>
        bg_black,
        dialog_s,
        txt_area,
        btn_dialog_01,
        btn_dialog_02,
        btn_dialog_03,
        Max,
    }

    public enum layOut_dialog_silver
    {
        bg_black,
        /// <summary>
        /// btn_silver is 1, ahead of dialog_ll at 2, although it is 2 in button_dialog_silver.
        /// </summary>
        btn_silver,
        dialog_ll,
        btn_dialog_close,
        btn_dialog_info,
        btn_dialog_info_01,
        txtarea_title,
        /// <summary>
        /// Item k sits at a fixed step per group: icon_silver 6 + k, icon_voi 11 + k, txtarea_g 16
        /// + k, txtarea_price 21 + k and btn_silver_waku 26 + k; for example item 3 spans 9, 14,
        /// 19, 24 and 29. txtarea_txt is 32, so Max is 33.
        /// </summary>
        icon_silver_01,
        icon_silver_02,
        icon_silver_03,
        icon_silver_04,
        icon_silver_05,
        icon_voi_01,
        icon_voi_02,
        icon_voi_03,
        icon_voi_04,
        icon_voi_05,
        txtarea_g_01,
        txtarea_g_02,
        txtarea_g_03,
        txtarea_g_04,
        txtarea_g_05,
        /// <summary>
        /// The five-item groups share one order, so item k uses the same k in icon_silver,
        /// icon_voi, txtarea_g, txtarea_price and btn_silver_waku.
        /// </summary>
        txtarea_price_01,
        txtarea_price_02,
        txtarea_price_03,
        txtarea_price_04,
        txtarea_price_05,
        btn_silver_waku_01,
        btn_silver_waku_02,
        btn_silver_waku_03,
        btn_silver_waku_04,
        btn_silver_waku_05,
        txtarea_txt,
        Max,
    }

    public enum layOut_dialog_transfer
    {
        bg_black,
        dialog_L,
        btn_dialog_m0,
        btn_dialog_m3,
        txtbox_title,
        /// <summary>
        /// txtbox_btn_m is 5 here and 1 in button_dialog_transfer; Max is 6.
        /// </summary>
        txtbox_btn_m,
        Max,
    }

    public enum layOut_dialog_txtlog
    {
        bg_black,
        btn_dialog_m0,
        ui_txt_waku,
        ui_waku_upper,
        ui_waku_under,
        scroll_bar,
        Max,
    }

    public enum layOut_dictionary
    {
        ui_bg,
        btn_back,
        txtarea_title,
        txt_upper,
        txt_under,
        select_waku,
        scroll_bar,
        /// <summary>
        /// ui_bg is 0, while ui_bg2 to ui_bg6 are 7 to 11, after scroll_bar at 6; Max is 12.
        /// </summary>
        ui_bg2,
        ui_bg3,
        ui_bg4,
        ui_bg5,
        ui_bg6,
        Max,
    }

    public enum layOut_download
    {
        ui_bg,
        txtarea_title,
        txtarea_dl,
        btn_ok,
        txtarea_mame,
        mame_waku,
        bar_in,
        bar_waku,
        img_tme,
        Max,
    }

    public enum layOut_film
    {
        film_bg,
        title_bg,
        btn_back,
        btn_save,
        film_00,
        txtbox_title,
        txt_js,
        Max,
    }

    public enum layOut_gacha
    {
        ui_bg,
        title_bg,
        txtarea_title,
        btn_back,
        arr_left,
        arr_right,
        txtbox_pagea,
        sirohuda,
        btn_s,
        btn_silver,
        ui_waku,
        ui_waku_get,
        /// <summary>
        /// Each completion icon comes before its button, so icon_comp_0n is 10 + 2n and btn_0n is
        /// 11 + 2n; for example btn_02 is 15. Max is 28.
        /// </summary>
        icon_comp_01,
        btn_01,
        icon_comp_02,
        btn_02,
        icon_comp_03,
        btn_03,
        banner,
        txtarea_txt,
        ui_point_waku,
        txtarea_pt,
        txtarea_huda,
        txtarea_get,
        gacha_cmop,
        ui_new_00,
        ui_new_01,
        collection_btn,
        Max,
    }

    public enum layOut_gacha_list
    {
        ui_bg,
        title_bg,
        btn_back,
        arr_left,
        arr_right,
        ui_new_left,
        ui_new_right,
        txtbox_pagea,
        /// <summary>
        /// Each banner is followed by its completion icon, so banner n is at 8 + (n-1)*2; for
        /// example btn_banner_03 is 12.
        /// </summary>
        btn_banner_01,
        icon_comp_01,
        btn_banner_02,
        icon_comp_02,
        btn_banner_03,
        icon_comp_03,
        btn_banner_04,
        icon_comp_04,
        txtarea_title,
        ui_new_00,
        ui_new_01,
        ui_new_02,
        ui_new_03,
        help,
        Max,
    }

    /// <summary>
    /// Members match layOut_gacha_list one for one, so every name has the same number in both and
    /// Max is 22 in each, though they are distinct types.
    /// </summary>
    public enum layOut_gacha_list_minicolle
    {
        ui_bg,
        title_bg,
        btn_back,
        arr_left,
        arr_right,
        ui_new_left,
        ui_new_right,
        txtbox_pagea,
        btn_banner_01,
        icon_comp_01,
        btn_banner_02,
        icon_comp_02,
        btn_banner_03,
        icon_comp_03,
        btn_banner_04,
        icon_comp_04,
        txtarea_title,
        ui_new_00,
        ui_new_01,
        ui_new_02,
        ui_new_03,
        help,
        Max,
    }

    public enum layOut_gacha_minicolle
    {
        ui_bg,
        txtarea_title,
        btn_back,
        arr_left,
        arr_right,
        txtbox_pagea,
        sirohuda,
        banner_left,
        btn_silver,
        ui_waku,
        ui_waku_get,
        /// <summary>
        /// btn_01 to btn_04 are consecutive here, at 11 to 14, unlike layOut_gacha where icons sit
        /// between them; btn_04 is 19 in button_gacha_minicolle.
        /// </summary>
        btn_01,
        btn_02,
        btn_03,
        btn_04,
        banner,
        txtarea_txt,
        ui_point_waku,
        txtarea_get,
        gacha_cmop,
        gacha_cmop02,
        ui_new_00,
        ui_new_01,
        collection_btn,
        /// <summary>
        /// The nine mini buttons, 24 to 32, are row-major; capter_r_c follows the same pattern from
        /// 34, so capter and button of one cell are always 10 apart.
        /// </summary>
        btn_mini_01_01,
        btn_mini_01_02,
        btn_mini_01_03,
        btn_mini_02_01,
        btn_mini_02_02,
        btn_mini_02_03,
        btn_mini_03_01,
        btn_mini_03_02,
        btn_mini_03_03,
        /// <summary>
        /// btn_mini_sample is 33, between the two grids; capter_03_03 is 42, so Max is 43.
        /// </summary>
        btn_mini_sample,
        capter_01_01,
        capter_01_02,
        capter_01_03,
        capter_02_01,
        capter_02_02,
        capter_02_03,
        capter_03_01,
        capter_03_02,
        capter_03_03,
        Max,
    }

    public enum layOut_gacha_result
    {
        ui_bg,
        title_bg,
        btn_back,
        arr_left,
        arr_right,
        /// <summary>
        /// The grid runs column by column with three per row: 01_01, 02_01, 03_01, then 01_02.
        /// btn_g_01_01 is 5, so btn_g_c_r = 5 + (r-1)*3 + (c-1); for example 02_03 is 5 + 6 + 1 =
        /// 12.
        /// </summary>
        btn_g_01_01,
        btn_g_02_01,
        btn_g_03_01,
        btn_g_01_02,
        btn_g_02_02,
        btn_g_03_02,
        btn_g_01_03,
        btn_g_02_03,
        btn_g_03_03,
        btn_g_01_04,
        btn_g_02_04,
        btn_g_03_04,
        btn_g_01_05,
        btn_g_02_05,
        btn_g_03_05,
        btn_g_01_06,
        btn_g_02_06,
        btn_g_03_06,
        ui_new_00,
        ui_new_01,
        ui_new_02,
        ui_new_03,
        ui_new_04,
        ui_new_05,
        txtbox_pagea,
        txtbox_title,
        /// <summary>
        /// btn_silver and btn_menu are 31 and 32 here, but 6 and 7 in button_gacha_result.
        /// </summary>
        btn_silver,
        btn_menu,
        ui_pt_waku,
        txtbox_pt,
        txtbox_huda,
        txtbox_getpt,
        /// <summary>
        /// sam_tme_0k is 36 + k and txtbox_0k is 42 + k, so a sample and its text box are 6 apart;
        /// for example sam_tme_04 is 40 and txtbox_04 is 46. Max is 49.
        /// </summary>
        sam_tme_01,
        sam_tme_02,
        sam_tme_03,
        sam_tme_04,
        sam_tme_05,
        sam_tme_06,
        txtbox_01,
        txtbox_02,
        txtbox_03,
        txtbox_04,
        txtbox_05,
        txtbox_06,
        Max,
    }

    public enum layOut_gacha_subject
    {
        ui_bg,
        title_bg,
        txtbox_title,
        arr_left,
        arr_right,
        /// <summary>
        /// Two per row: btn_01_01 is 5, so btn_c_r = 5 + (r-1)*2 + (c-1); for example btn_02_03 is
        /// 5 + 4 + 1 = 10.
        /// </summary>
        btn_01_01,
        btn_02_01,
        btn_01_02,
        btn_02_02,
        btn_01_03,
        btn_02_03,
        btn_01_04,
        btn_02_04,
        btn_01_05,
        btn_02_05,
        btn_01_06,
        btn_02_06,
        ui_sam_00,
        ui_sam_01,
        ui_sam_02,
        ui_sam_03,
        ui_sam_04,
        ui_sam_05,
        txtbox_pagea,
        txtbox_01,
        txtbox_02,
        txtbox_03,
        txtbox_04,
        txtbox_05,
        txtbox_06,
        /// <summary>
        /// btn_back, btn_voice and btn_another are last, at 30 to 32, so Max is 33.
        /// </summary>
        btn_back,
        btn_voice,
        btn_another,
        Max,
    }

    public enum layOut_loading
    {
        bg_black,
        txt_loa,
        txt_yomi,
        txt_dlg,
        txt_string,
        Max,
    }

    public enum layOut_menu
    {
        menu_bg,
        /// <summary>
        /// btn_title at 1 has no ui_new part. btn_main to btn_dictionary, at 2 to 11, share their
        /// order with ui_new_main to ui_new_dictionary, at 12 to 21, so each badge is 10 after its
        /// button; for example btn_s_news 8 pairs with ui_new_news 18. Max is 26.
        /// </summary>
        btn_title,
        btn_main,
        btn_another,
        btn_shop1,
        btn_shop2,
        btn_s_play,
        btn_s_recomend,
        btn_s_news,
        btn__s_collection,
        btn__s_another,
        btn_dictionary,
        ui_new_main,
        ui_new_another1,
        ui_new_shop1,
        ui_new_shop2,
        ui_new_play,
        ui_new_recomend,
        ui_new_news,
        ui_new_collection,
        ui_new_another2,
        ui_new_dictionary,
        ui_pop,
        ui_pop_icon,
        banner_01,
        btn_silver,
        Max,
    }

    public enum layOut_other
    {
        ui_bg,
        title_bg,
        btn_back,
        /// <summary>
        /// btn_01 is 3 here and 1 in button_other; Max is 13.
        /// </summary>
        btn_01,
        btn_02,
        btn_03,
        /// <summary>
        /// The order here is btn_06, btn_05, btn_04, not numeric; keep it as listed.
        /// </summary>
        btn_06,
        btn_05,
        btn_04,
        btn_07,
        btn_08,
        btn_09,
        txtbox_title,
        Max,
    }

    public enum layOut_play_dialog
    {
        up_black,
        up_black2,
        up_black3,
        btn_back,
        btn_playback,
        /// <summary>
        /// btn_play is 5, btn_stop 6 and btn_playnext 7; Max is 12.
        /// </summary>
        btn_play,
        btn_stop,
        btn_playnext,
        ui_under,
        still,
        txtbox_title,
        chara,
        Max,
    }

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
        /// <summary>
        /// Bars and knobs are paired but run in the order 01, 03, 02: bg_bar_01 8, btn_maru_01 9,
        /// bg_bar_03 10, btn_maru_03 11, bg_bar_02 12, btn_maru_02 13.
        /// </summary>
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
        /// <summary>
        /// btn_close is 8 here and 4 in button_still.
        /// </summary>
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
        /// <summary>
        /// btn_chara_0k is 5 + k and ui_new_0k is 11 + k, so each badge is 6 after its button.
        /// </summary>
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
        /// <summary>
        /// Bought and not-bought icons alternate, so icon_buy_0k is 19 + 2k and icon_buy_n_0k is 20
        /// + 2k; for example icon_buy_n_03 is 26.
        /// </summary>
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
        /// <summary>
        /// btn_common_03_l and btn_common_03_r are 8 and 9; button_story_explanation lists only the
        /// _r one, at 5.
        /// </summary>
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
        /// <summary>
        /// btn_start_0k is 1 + k here, one above its number in button_story_memories; btn_up and
        /// btn_down are 8 and 9 here, against 7 and 8 there.
        /// </summary>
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
        /// <summary>
        /// button_story_str_end has only NONE, so none of these three parts has a button number.
        /// </summary>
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
        /// <summary>
        /// btn_op at 4 has no button_title member, and button_title's NONE at 3 has no part here.
        /// </summary>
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
        /// <summary>
        /// btn_back is 3 and btn_mail 4 here, while button_you_info has btn_mail at 2 and btn_back
        /// at 4.
        /// </summary>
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
