/*
 * Defines a delegate that hands the fired button to its handler, and one enum per screen or dialog
 * that gives each touchable element a small integer id. Each enum is its own type, so
 * btn_dialog_01 in button_dialog_l, button_dialog_ll, button_dialog_login and button_dialog_s are
 * four unrelated values; they compare only after a cast to int, where all are 0. Each list here is
 * shorter than the layOut_* enum with the same suffix, so one name usually carries two different
 * numbers, one per family.
 */
namespace PrileLin
{
    /// <summary>
    /// Callback that receives the button that fired.
    /// </summary>
    public delegate void NAButtonFunc(NAButton button);

    /// <summary>
    /// Each button_* enum lists the touchable elements of one screen. The numbers come from the
    /// order, and Max is the count, so insert only before Max.
    /// </summary>
    public enum button_collection_base
    {
        /// <summary>
        /// A member name may match the same-named layout member while holding a different number,
        /// for example btn_back is 0 here and 2 in layOut_collection_base.
        /// </summary>
        btn_back,
        btn_story,
        btn_voice,
        btn_anther,
        Max,
    }

    /// <summary>
    /// arr_left and arr_right are 0 and 1 here but 1 and 2 in layOut_collection_chara; of that
    /// layout's six clc_btn parts only clc_btn01 is listed, at 2, so Max is 3.
    /// </summary>
    public enum button_collection_chara
    {
        arr_left,
        arr_right,
        clc_btn01,
        Max,
    }

    /// <summary>
    /// clc_tme is 3 here, and layOut_collection_top has no part by that exact name, only clc_tme_01
    /// to clc_tme_03; clc_group is 6, so Max is 7.
    /// </summary>
    public enum button_collection_top
    {
        btn_back,
        arr_left,
        arr_right,
        clc_tme,
        clc_krm,
        clc_mzk,
        clc_group,
        Max,
    }

    public enum button_common_dialog
    {
        btn_dialog_01,
        Max,
    }

    public enum button_default
    {
        btn_ok,
        t_box_00,
        Max,
    }

    public enum button_dialog_banner
    {
        btn_dialog_01,
        banner_00,
        Max,
    }

    public enum button_dialog_dictionary
    {
        btn_close,
        btn_dictionary,
        Max,
    }

    public enum button_dialog_event01
    {
        btn_dialog_ok,
        Max,
    }

    /// <summary>
    /// The two text areas are listed alongside the button, at 1 and 2, so they get button ids too;
    /// in layOut_dialog_info they are 7 and 8.
    /// </summary>
    public enum button_dialog_info
    {
        btn_dialog_01,
        txtarea_title,
        txtarea_con,
        Max,
    }

    public enum button_dialog_info_new
    {
        btn_dialog_close,
        btn_dialog_info,
        txtarea_list_01,
        banner_01,
        Max,
    }

    public enum button_dialog_l
    {
        btn_dialog_01,
        Max,
    }

    public enum button_dialog_ll
    {
        btn_dialog_01,
        Max,
    }

    public enum button_dialog_login
    {
        btn_dialog_01,
        Max,
    }

    public enum button_dialog_s
    {
        btn_dialog_01,
        Max,
    }

    /// <summary>
    /// Only the first of the five btn_silver_waku frames is listed, at 3, so Max is 4;
    /// btn_dialog_close and btn_dialog_info are 0 and 1.
    /// </summary>
    public enum button_dialog_silver
    {
        btn_dialog_close,
        btn_dialog_info,
        btn_silver,
        btn_silver_waku_01,
        Max,
    }

    public enum button_dialog_transfer
    {
        btn_dialog_01,
        txtbox_btn_m,
        Max,
    }

    public enum button_dialog_txtlog
    {
        btn_dialog_01,
        scroll_bar,
        Max,
    }

    public enum button_dictionary
    {
        btn_back,
        scroll_bar,
        Max,
    }

    public enum button_download
    {
        btn_ok,
        Max,
    }

    public enum button_film
    {
        btn_back,
        btn_save,
        Max,
    }

    /// <summary>
    /// Max is 10. collection is 9 here, while layOut_gacha names its part collection_btn.
    /// </summary>
    public enum button_gacha
    {
        btn_back,
        arr_left,
        arr_right,
        btn_s,
        btn_01,
        banner,
        btn_silver,
        btn_02,
        btn_03,
        collection,
        Max,
    }

    public enum button_gacha_list
    {
        btn_back,
        arr_left,
        arr_right,
        btn_banner_01,
        btn_banner_02,
        btn_banner_03,
        btn_banner_04,
        help,
        Max,
    }

    public enum button_gacha_list_minicolle
    {
        btn_back,
        arr_left,
        arr_right,
        btn_banner_01,
        btn_banner_02,
        btn_banner_03,
        btn_banner_04,
        help,
        Max,
    }

    public enum button_gacha_minicolle
    {
        btn_back,
        arr_left,
        arr_right,
        btn_01,
        banner,
        btn_silver,
        btn_02,
        btn_03,
        collection,
        btn_mini_01_01,
        btn_mini_01_02,
        btn_mini_01_03,
        btn_mini_02_01,
        btn_mini_02_02,
        btn_mini_02_03,
        btn_mini_03_01,
        btn_mini_03_02,
        btn_mini_03_03,
        btn_mini_sample,
        /// <summary>
        /// btn_04 comes after the nine mini buttons and btn_mini_sample, so it is 19 rather than
        /// following btn_03 at 7; Max is 20.
        /// </summary>
        btn_04,
        Max,
    }

    public enum button_gacha_result
    {
        btn_back,
        arr_left,
        arr_right,
        /// <summary>
        /// Only the first grid row is listed: btn_g_01_01 to btn_g_03_01 are 3 to 5 here, against 5
        /// to 7 in layOut_gacha_result.
        /// </summary>
        btn_g_01_01,
        btn_g_02_01,
        btn_g_03_01,
        btn_silver,
        btn_menu,
        Max,
    }

    public enum button_gacha_subject
    {
        arr_left,
        arr_right,
        btn_01_01,
        btn_back,
        btn_voice,
        btn_another,
        /// <summary>
        /// btn_02_01 is last at 6, after btn_back, btn_voice and btn_another at 3 to 5, so the two
        /// grid buttons are not adjacent; Max is 7.
        /// </summary>
        btn_02_01,
        Max,
    }

    /// <summary>
    /// Screens with no buttons keep a single NONE, so Max is 1.
    /// </summary>
    public enum button_loading
    {
        NONE,
        Max,
    }

    public enum button_other
    {
        btn_back,
        btn_01,
        Max,
    }

    public enum button_play_dialog
    {
        btn_back,
        btn_playback,
        btn_play,
        /// <summary>
        /// btn_playnext is 3 and btn_stop 4 here, the reverse of their order in layOut_play_dialog,
        /// where btn_stop is 6 and btn_playnext 7.
        /// </summary>
        btn_playnext,
        btn_stop,
        Max,
    }

    public enum button_setting_dialog
    {
        btn_dialog_01,
        /// <summary>
        /// btn_maru_01 is the only btn_maru member, at 1; btn_low to btn_fast follow at 2 to 5.
        /// </summary>
        btn_maru_01,
        btn_low,
        btn_normal,
        btn_quick,
        btn_fast,
        Max,
    }

    public enum button_still
    {
        btn_back,
        btn_big,
        btn_small,
        btn_save,
        btn_close,
        Max,
    }

    public enum button_story_choice
    {
        btn_back,
        btn_tme_01,
        btn_pro,
        arr_left,
        arr_right,
        btn_event,
        Max,
    }

    public enum button_story_explanation
    {
        btn_back,
        btn_start_01,
        btn_next_01,
        btn_common_02,
        btn_silver,
        btn_common_03_r,
        btn_ticket_01,
        btn_end_01,
        btn_ticketbuy_01,
        btn_ticketread_01,
        story_chara,
        voice_sample,
        btn_memories,
        Max,
    }

    public enum button_story_memories
    {
        btn_back,
        btn_start_01,
        btn_start_02,
        btn_start_03,
        btn_start_04,
        btn_start_05,
        btn_start_06,
        btn_up,
        btn_down,
        Max,
    }

    public enum button_story_str_end
    {
        NONE,
        Max,
    }

    /// <summary>
    /// NONE sits in the middle, at 3; btn_renew and btn_help come after it, so moving NONE shifts
    /// their numbers.
    /// </summary>
    public enum button_title
    {
        /// <summary>
        /// Values here are btn_start 0, btn_yobi 1, btn_hsp 2, btn_renew 4 and btn_help 5, while
        /// layOut_title has them at 3, 5, 6, 8 and 9.
        /// </summary>
        btn_start,
        btn_yobi,
        btn_hsp,
        NONE,
        btn_renew,
        btn_help,
        Max,
    }

    public enum button_you_info
    {
        btn_ok,
        t_box_00,
        btn_mail,
        btn_silver,
        /// <summary>
        /// btn_back is 4 here but 3 in layOut_you_info; Max is 5.
        /// </summary>
        btn_back,
        Max,
    }
}
