/*
 * Collects the fixed texts shown by the game's screens and dialogs as string constants, plus two
 * string arrays for the other-menu labels and the purchase prices. Most entries are whole messages
 * with line breaks built in through \n. Some are fragments meant to be joined around numbers, and
 * others are composite format strings with {0}, {1} and {2} slots to fill with string.Format.
 * Because const values are copied into the code that uses them, changing one means rebuilding
 * every assembly that reads it.
 */
using UnityEngine;

///**************************************************
/// テキスト定義ファイル
///**************************************************
public static class TEXTDefine
{
	// 文字列置換値
	public const string PARENT_STR = "_parent";

	// ストーリーセレクトメニュー ＲＯＷ
	public const string MAIN_VOLUME = "本編";
	/// <summary>
	/// Row labels for the story select menu, next to MAIN_VOLUME: epilogue, sequel and extra.
	/// </summary>
	public const string EPILOGUE = "エピローグ";
	public const string SEQUEL = "続編";
	public const string EXTRA = "番外編";
	// Column
	public const string STORY_CHAPTER_1 = "第";
	public const string STORY_CHAPTER_2 = "話\u3000";
	public const string STORY_PART = "パート";
	// ストーリー選択  本編、5人 ROW
	public const string STORY_SELECT_MAIN_VOLUME = "本編～恋のはじまり～";
	public const string STORY_SELECT_EPILOGUE = "エピローグ～あの恋の結末～";
	public const string STORY_SELECT_SEQUEL = "続編～あの恋の先は～";
	public const string STORY_SELECT_EXTRA = "番外編";

	// ストーリー読めない時
	public const string STORY_EXP_UNOPENED01 = "前編の状態：";
	/// <summary>
	/// Fragment placed between two numbers: STORY_EXP_UNOPENED01, a chapter number, this text and a
	/// part number, then STORY_EXP_UNOPENED03 completes the sentence.
	/// </summary>
	public const string STORY_EXP_UNOPENED02 = "話 パート";
	public const string STORY_EXP_UNOPENED03 = "を読み終わると、読めるようになります。";
	/// <summary>
	/// The story state messages from here on carry their own \n breaks, so the number of lines
	/// shown follows these strings and not the width of the text area.
	/// </summary>
	public const string STORY_EXP_PREV_PREVEND = "物語前編を読了しました。\n無料で後編に進みましょう！\n\n後編を読了すると、\n前編を最初から読み直すことができます。";
	public const string STORY_EXP_PREV_NEXTEND = "物語後編を読了しました。\n\n後編を読了すると、\n前編を最初から読み直すことができます。\n\n最初から始めますか？";
	public const string STORY_EXP_NEXT = "後編をはじめから読むためには、\n前編読了のセーブが必要です。\n\n前編を読了まで進めてください。";
	public const string STORY_EXP_NEXT_PREVEND = "後編をはじめから読むためには、\n前編読了のセーブが必要です。\n\n現在のデータで読みこんで、\n最初から始めますか？";
	public const string STORY_EXP_NEXTEND = "物語後編を読了しました。\n\n後編を読了すると、\n前編を最初から読み直すことができます。";
	public const string STORY_EXP_NEXTEND_PREVEND = "物語前編を読了しました。\n\n前編を読了すると、\n後編を最初から読み直すことができます。\n\n最初から始めますか？";
	/// <summary>
	/// The longest of these messages, at six lines, so the dialog that shows it must have room for
	/// that many.
	/// </summary>
	public const string STORY_EXP_PREV_FINISH = "物語前編を読了しました。\n後編に進みましょう！\n「はじめから」を押すと、\n前編を最初から読み直すこともできます。\n※選択肢の結果は、「前編読了」時に\n「後編はじめから」を押すと反映されます。";
	public const string STORY_EXP_NEXT_FINISH = "物語後編を読了しました。\n\n前編「はじめから」を押すと、\n最初から読み直すこともできます。";

	// ストーリー読了後のセーブ確認ダイアログ
	public const string SAVE_STORY_TEXT = "ストーリー内でセーブを行うと\n既存のデータに上書きされます\nゲームを始めますか？";
	/// <summary>
	/// Title that goes with SAVE_STORY_TEXT above it.
	/// </summary>
	public const string SAVE_STORY_TITLE = "セーブデータがあります";

	// 課金スキップ選択キャプション
	public const string PARCHASE_VOICE = "ボイス有りシナリオ";
	/// <summary>
	/// Captions for the two purchase choices, voiced and unvoiced scenario.
	/// </summary>
	public const string PARCHASE_NOVOICE = "ボイス無しシナリオ";

	// 通貨単位
	public const string CURRENCY_UNIT = "金";


	// ダウンロードバナー
	public const string DOWNLOAD_COMPLETE = "ダウンロード完了";
	/// <summary>
	/// Status labels for the download banner: in progress, unpacking and done, next to
	/// DOWNLOAD_COMPLETE.
	/// </summary>
	public const string DOWNLOAD = "ダウンロード中";
	public const string UNCOMP = "解凍中";
	public const string DOWNLOAD_EXIT = "完了";

	// 汎用文字
	public const string CANCEL = "キャンセル";
	/// <summary>
	/// Written with full-width letters, unlike the plain OK in NET_ERROR_MSG.
	/// </summary>
	public const string OK = "ＯＫ";
	public const string CLOSE = "とじる";
	public const string YES = "はい";
	public const string NO = "いいえ";
	/// <summary>
	/// Includes a \n, so this button caption takes two lines.
	/// </summary>
	public const string LOGIN_BONUS_SHOW = "ログインボーナス\n確認";
	public const string LOG_TITLE = "ログ";
	public const string EVENT = "イベント";
	public const string EVENT_DETAIL = "イベント詳細";

	// ゲーム終了
	public const string GAME_END = "終了しますか？";

	// セーブ処理
	public const string SAVE_TITLE = "セーブしますか？";
	/// <summary>
	/// After the first \n comes a tab (\t), so the second line starts indented.
	/// </summary>
	public const string SAVE_TITLE2 = "前編が終わりました。\n\t後編を読むためには、\nここでセーブが必要です。\n\nセーブしますか？";
	public const string SAVE_TITLE3 = "後編が終わりました。\n\nセーブしますか？";
	/// <summary>
	/// Long enough to need seven lines, one of them empty.
	/// </summary>
	public const string SAVE_AUTO_END	= "物語券が無くなりました。\n物語券は朝５時に配布されますが、\n購入したエピソードは\n読み放題になります。\n\n自動セーブして終了します。";
	public const string SAVE_AUTO_REMAIN = "物語券を1枚消費しました。\n\n自動セーブして終了します。";
	public const string SAVE_FINISH1ST = "前編が終わりました。\n後編をお楽しみください！";
	public const string SAVE_FINISH2ND = "後編が終わりました。";
	/// <summary>
	/// Short results shown after saving or cancelling.
	/// </summary>
	public const string SAVE_OK = "セーブが完了しました";
	public const string SAVE_CANCEL = "セーブをキャンセルしました";
	public const string SAVE_NEXT = "続きを進める";

	// 設定　タイトル
	public const string SETTING_TITLE = "設定";

	// ショップ　タイトル
	public const string SHOP_TITLE = "ショップとは？";

	// ショップ　INFO
	public const string SHOP_INFO = "ショップの説明";

	// 理由
	public const string SHOP_REASON = "理由：○○のため";

	// 報酬
	public const string SHOP_REWARD = "報酬：○○○○";


	// 招待報酬　タイトル
	public const string INVITAION_TITLE = "ボイコレ無料券獲得";

	// 招待報酬　INFO
	public const string INVITAION_INFO = "友達を招待してくれて\nありがとうっす！\nボイコレ無料券を\nプレゼントするっす！";

	// 招待報酬　○○人招待してくれたので
	public const string INVITAION_TICKET = "{0}人招待してくれたので、\nボイコレ無料券を\n{1}枚プレゼント！";

	// 招待報酬　あと
	public const string INVITAION_REMAINDER = "あと{0}人招待できます。";


	// 開放イベント  タイトル
	public const string READ_TITLE = "○○○○○獲得";

	// 開放イベント  INFO
	public const string READ_INFO = "○○○○○をプレゼントしよう。\nこれを使うと通常有料のショップを\n無料で使用することが出来るぞ。";

	// 開放イベント  理由
	public const string READ_REASON = "理由：○○のため";

	// 開放イベント  報酬
	public const string READ_REWARD = "報酬：○○○○";


	// レビュー投稿　タイトル
	public const string REVIEW_TITLE = "レビューを書いてみよう";

	// レビュー投稿　INFO
	public const string REVIEW_INFO = "レビューを勧める内容";

	// レビュー投稿　ボタン
	public const string	REVIEW_WRITE = "かく";
	/// <summary>
	/// Paired with REVIEW_WRITE as the two buttons for the review request.
	/// </summary>
	public const string	REVIEW_LATER = "あとで";

	// お知らせ　タイトル
	public const string INFO = "お知らせ";
	public const string	BACK = "もどる";
	/// <summary>
	/// Contains a \n, so this label splits into two lines.
	/// </summary>
	public const string OLD_INFO = "過去の\nお知らせ";
	public const string DETAIL = "詳細";

	// アプリ終了確認ダイアログ
	public const string APP_EXIT = "アプリを終了します。\nよろしいですか？";

	// データ再DL確認ダイアログ
	public const string DATA_RENEW = "全てのダウンロードデータを消して\n再度ダウンロードを行います。\n動作が不安定な際に、ご利用ください。\nなお、プレイデータは引き継げますので\nご安心ください。\n\nデータの再取得を行いますか？\n\"はい\"を押すと再ダウンロードが始まります。\n※通信環境の良い場所で行ってください。\n";

	/// <summary>
	/// サーバー保存のダイアログ
	/// </summary>
	public const string SERVER_SAVE = "セーブデータをサーバーに保存中です。\n\nこのまましばらくお待ちください。\n\n完了前にアプリを落とした場合、\n\nセーブデータ破損の可能性があります。";

	// データベースエラー
	public const string	DB_ERROR_TITLE = "エラー";
	/// <summary>
	/// The database error texts have no format slots; any code or detail has to be joined on by the
	/// caller.
	/// </summary>
	public const string DB_ERROR_CONNECT = "通信に失敗しました。";
	public const string DB_ERROR_DEFERRED = "親の承認待ちです。";
	public const string DB_ERROR_DUPLICATED = "既に親へ購入申請しています。";
	public const string ERROR_COMENT_PAYMENT_NOT_LOGGED_IN = "ストアに接続できませんでした。\nストアのアカウントをご確認ください。";
	public const string DB_ERROR_RETRY = "通信に失敗しました。\n通信状態の良い場所で\nリトライしてください。";
	public const string DB_ERROR_BACK = "通信エラーが発生しました。\nタイトルに戻ります。";
	public const string DB_ERROR_BANNER = "バナーの読み込みに失敗しました。\nタイトルに戻ります。";
	public const string DB_ERROR_STR = "無効な文字列が含まれています。";
	public const string DB_ERROR_ELSE = "予期せぬエラーが発生しました。";
	public const string DB_ERROR_LOGIN = "ログインに失敗しました。";
	/// <summary>
	/// The \n breaks fall every few characters, some in the middle of a word, so this text is laid
	/// out by these breaks alone.
	/// </summary>
	public const string DB_ERROR_REWARD = "通信に失敗しました。\n通信状態の良い場所でメニュ\nー画面の「報酬再受取ボタン\n」を押して受け取ってくださ\nい。";
	/// <summary>
	/// Label only; no error number is part of this text.
	/// </summary>
	public const string DB_ERROR_CODE = "エラーコード";
	public const string DB_ERROR_ENTRY = "通信に失敗しました。\n後で再度ダイアログが\n表示されます。";
	public const string DB_ERROR_MAINTE = "メンテナンス中です。";

	public const string NET_ERROR_TITLE = "通信に失敗しました。";
	/// <summary>
	/// Text refers to an OK button by its label, so it should match the caption actually shown.
	/// </summary>
	public const string NET_ERROR_MSG = "ゲームをプレイするには、\nデータの取得が必要です。\n電波環境の良いところで、\n「OK」を押してください。";
	public const string ERROR_SNO = "アカウントが初期化\nされました。\nアプリを再起動します";
	public const string ERROR_INIT = "エラーを修正したので\nタイトルに戻ります。";
	public const string INVITE_CODE_END = "プロローグ読了時に\n特典をお渡しします。";
	/// <summary>
	/// Includes a note in parentheses on its own line after the first sentence.
	/// </summary>
	public const string ERROR_GIN = "金が不足しています。購入してください。\n（未成年者の方は、購入前に保護者の許可を得てください。）";
	public const string ERROR_CAMP = "期間外です。";

	// 名前のエラー処理
	public const string NAME_ERROR_OVER_STR = "5文字以上に設定できません。";
	/// <summary>
	/// The limit of 5 in NAME_ERROR_OVER_STR is written into the text and not linked to any
	/// constant here, so changing the limit means editing that string too.
	/// </summary>
	public const string NAME_ERROR_NULL_STR = "苗字、名前は必ず入力して下さい。";
	public const string NAME_ENTRY_END = "苗字、名前を保存しました。";

	// 無効なURL
	public const string INVALIDITY_STR = "無効なURL";

	// メールアドレス確認画面
	public const string MAIL_TITLE = "メールアドレス登録案内";
	/// <summary>
	/// Texts for the mail address registration screen; the entry and cancel button labels each
	/// break into two lines.
	/// </summary>
	public const string MAIL_TEXT_STR = "メールアドレスを登録すると、ストーリーと連動して\n彼からメールが届きます。";
	public const string MAIL_ADDRESS_STR = "あなたのメールアドレス";
	public const string MAIL_MAGAZINE_STR = "メールマガジン配信を希望します。";
	public const string MAIL_ENTRY_STR = "メールアドレス\n送信";
	public const string MAIL_CANCEL_STR = "メールアドレス\n登録解除";
	/// <summary>
	/// Dialog shown after the entry mail is sent; like DB_ERROR_REWARD, its breaks are fixed in the
	/// text.
	/// </summary>
	public const string MAIL_ENTRY_DIALOG_STR = "確認メールをお送りしました\n。メールの案内にしたがい、\n登録を完了させてください。";
	public const string MAIL_CANCEL_DIALOG_STR = "メールアドレスの登録を解除しました。";

	// その他メニュー項目
	public static readonly string[] OTHER_MENU_STR = { "\u3000あなたの情報\n引継ぎコード発行", "設定", "キャンペーン", "ＷＥＢ", "クレジット", "お問い合わせ", "端末移行","ヘルプ","特別イベント"};


	// その他タイトル
	public const string OTHER_TITLE_STR = "その他";
	// 購入タイトル
	public const string BUY_SILVER_TITLE = "金購入";

	// 購入文
	public const string BUY_SILVER_TEXT = "購入したい金を選んでください。";

	// 課金テキスト
	public readonly static string[] MONEY_STR = { "￥200", "￥500", "￥1000", "￥1700", "￥5400" };

	// 特定商取引法の表記
	public const string BUY_SILVER_SUPPORT = "特定商取引法\nの表記";

	// 資金決済法に基づく表示
	public const string BUY_MOENY_SUPPORT = "資金決済法\nに基づく表示";

	// ストーリーメニュー　タイトル
	public const string STORY_MENU_TITLE = "ストーリーメニュー";

	// 用語辞典
	public const string STORY_DICTIONARY_TITLE = "用語辞典";

	// プレゼント
	public const string LIMIT_PRICE = "特別価格";
	/// <summary>
	/// Choices for applying for a reward now or later, then the results when a reward is or is not
	/// received.
	/// </summary>
	public const string REWARD_NOW = "今応募";
	public const string REWARD_AFTER = "後で";
	public const string REWARD_OK = "報酬を受け取りました。";
	public const string REWARD_NG = "受け取り可能な報酬が\nありません。";
	
	// ガチャ
	public const string GACHA_LIST = "内容一覧";
	public const string GACHA_LIST_TITLE = "内容";
	public const string GACHA_TITLE1 = "ボイコレ\u3000ボイスコレクション";
	public const string GACHA_TITLE2 = "ミニコレ\u3000ミニエピソードコレクション";
	public const string GACHA_RESULT = "獲得品";
	/// <summary>
	/// Title of the collection top screen, next to the gacha texts.
	/// </summary>
	public const string COLLECTIO_TOP_TITLE = "コレクション";
	
	// ログインタイトル
	public const string LOGIN_BONUS_TITLE = "ログインボーナス\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000{0}枚目";	

	// ガチャ購入処理
	public const string GACHA_FREE_BUTTON_CAPTION = "1日1回無料";
	/// <summary>
	/// Fixed captions for the free and ticket buttons, with no format slots.
	/// </summary>
	public const string GACHA_TICKET_BUTTON_CAPTION = "無料券1枚";
	/// <summary>
	/// The three gold captions share the same text; {0} takes the price, so string.Format with 300
	/// gives 300金.
	/// </summary>
	public const string GACHA_ONETIME_BUTTON_CAPTION = "{0}金";
	public const string GACHA_TENTIME_BUTTON_CAPTION = "{0}金";
	public const string GACHA_THIRTYFIVETIME_BUTTON_CAPTION = "{0}金";
	/// <summary>
	/// {0} takes a point cost, as with the gold captions above.
	/// </summary>
	public const string GACHA_POINTONETIME_BUTTON_CAPTION = "{0}ポイント";
	public const string GACHA_POINTTENTIME_BUTTON_CAPTION = "{0}ポイント";
	public const string SHORT_POINT = "ポイントが足りません";
	public const string BUY_GACHA = "購入しますか？";
	/// <summary>
	/// Message for a purchase that can be made only once a day.
	/// </summary>
	public const string GACHA_ONE_DAY_ONLY = "1日1回しか購入できません。";
	// ガチャポイント獲得
	public const string GET_PT = "pt\u3000獲得！！";

	// 物語券購入
	public const string ITEM_BUY_TICKET = "{0}金を消費して\n物語券{1}枚を\n購入します";


	// ガチャ購入　無料
	public const string GACHA_BUY_FREE = "無料で\n{0}を1回購入します";

	// ガチャ購入　チケット
	public const string GACHA_BUY_TICKET = "ボイコレ無料券を1枚消費して\n{0}を1回購入します";
	
	// ガチャ購入　マイル
	public const string GACHA_BUY_GIN = "{0}金を消費して\n{1}を{2}回購入します";

	/// <summary>
	/// {0} is the gold amount and {1} the item name; there is no count slot, unlike GACHA_BUY_GIN.
	/// </summary>
	public const string GACHA_BUY_GIN_ALL = "{0}金を消費して\n{1}を全て購入します";

	/// <summary>
	/// Only one slot, the gold amount; the item wording is fixed in the text.
	/// </summary>
	public const string GACHA_BUY_GIN_OTHER = "{0}金を消費して\n残りのアニメフィルム\nを全て購入します";
	
	// ガチャ購入　ポイント
	public const string GACHA_BUY_POINT = "{0}ポイント消費して\n{1}を{2}回購入します";
	
	// 思い出開放ダイアログ
	public const string MEMORIES_OPEN01 = "思い出開放";
	/// <summary>
	/// {0} takes the place where the unlocked memory can be viewed.
	/// </summary>
	public const string MEMORIES_OPEN02 = "思い出が開放されました。\n{0}から確認してみてくださいね。";
	/// <summary>
	/// Three slots: {0} the cleared story, {1} and {2} the parts of the unlocked memory text;
	/// string.Format needs all three arguments or it throws FormatException.
	/// </summary>
	public const string MEMORIES_OPEN03 = "クリア：\n{0}\u3000読了\n\n開放：\n{1}思い出\u3000{2}";

	// スチル保存　成功
	public const string STILL_SAVE_SUCCESS_TITLE = "端末に保存しました";
	/// <summary>
	/// Title and text for saving a still to the device succeeding; the failure pair follows below.
	/// </summary>
	public const string STILL_SAVE_SUCCESS_TEXT = "スチルを\n端末に保存しました";
	// スチル保存　失敗
	public const string STILL_SAVE_FAILE_TITLE = "保存に失敗しました";
	/// <summary>
	/// Points the player to the inquiry item along a menu path written into the text.
	/// </summary>
	public const string STILL_SAVE_FAILE_TEXT = "データ取得に失敗しました。\n運営チームへ\nお問い合わせください。\nメニュー＞その他\n＞お問い合わせ";

	// あなたの情報　ボタン
	public const string YOU_INFO_TRANSFER_BTN_STR = "引継ぎコード\n発行";
	// 引継ぎコード表示
	public const string TRANSFER_CODE_OUTPUT = "引継ぎコードは\n「{0}」です。\n有効期限は1週間です。";
	// 引継ぎコード入力
	public const string TRANSFER_CODE_INPUT = "引継ぎコードを入力";
	// データ引継ぎ開始
	public const string TRANSFER_CODE_START = "データの引継ぎをする";
	// 未入力エラー
	public const string TRANSFER_ERROR_DIALOG_STR = "入力フォームに引継ぎコードを\n入力してから登録してください。";

	/// <summary>
	/// Messages for a transfer code that cannot be sent or is not valid.
	/// </summary>
	public const string TRANSFER_FRAUD = "入力された引継ぎコードは\n送信できません。";
	public const string TRANSFER_INVALID = "無効な引継ぎコードです。";
	/// <summary>
	/// {0} takes the error code and {1} the message, so with 500 and "timeout" the last two lines
	/// read code:500 and message:timeout.
	/// </summary>
	public const string TRANSFER_ERROR = "エラーが発生しました。\ncode:{0}\nmessage:{1}";

	// イベント
	public const string EVENT_LOVE_POINT = "{0}モフ";
	/// <summary>
	/// Period markers: a start, then 〜, an end and まで form a text such as 5/1〜5/7まで.
	/// </summary>
	public const string EVENT_PERIOD01 = "～";
	public const string EVENT_PERIOD02 = "まで";
	//共有ヘルプ
	public const string YOU_INFO_STR = "あなたの情報";
}
