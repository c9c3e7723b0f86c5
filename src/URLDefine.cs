/// <summary>
/// Holds compile-time string constants for the app version and the web addresses the game uses: the
/// asset download base, the banner image base, the database server, and the help, legal, campaign
/// and support pages opened from buttons. Because they are const, their values are copied into
/// every assembly that references them, so changing one needs those assemblies rebuilt. main.Start
/// uses BASE_URL as the default for GameState.DL_URL and replaces it when the saved version data
/// has an app_url. INQUIRY is a composite format string with a {0} slot to fill before use, and
/// SPECIAL_EVENT ends with an empty uid= query value.
/// </summary>
public static class URLDefine
{
    //-----------------------------------
    //アプリケーションバージョン
    public const string APP_VER = "2015111201";

    //-----------------------------------

    //ダウンロードURL　（開発毎に変更）
    public const string BASE_URL   = "http://down.devstudio.example/sp/skgenji/real/";

    //エンドユーザの変更点告知バナー
    public const string BANNER_URL = "http://images.hangame.co.jp/spn/games/genji/banner/game/";

    //下記はあまり変更ないはず

    public const string DB_URL = "https://s-genji.gameserver.devstudio.example/";


    //ゲームプラス公式へのお問い合わせ （プレイヤーサポートなのでアットプレイヤーからなのは正常です。）
    public const string INQUIRY = "https://hsp.touch.hangame.co.jp/ghsp/inquiry.nhn?cpid=PA&gid=YOUR_GAME_ID&sno={0}&gver=1.0&pver=1.0";

    //声優問い合わせ先　（「ここをクリックしてください」をクリックしたら表示するURL)
    public const string GACHA_VOICE_HELP = "http://hsp.touch.hangame.co.jp/help/notice/index.nhn?m=read&bbsid=2513&docid=9015332";

    //キャンペーンガチャ問い合わせ先　（「ここをクリックしてください」をクリックしたら表示するURL)
    public const string GACHA_MINI_HELP = "http://hsp.touch.hangame.co.jp/help/notice/index.nhn?m=read&bbsid=2513&docid=9015323";

    //公式サイトBtn　
    public const string WEB = "http://genji.devstudio.example/";

    //クレジットBtn　
    public const string CREDIT = "http://hsp.touch.hangame.co.jp/help/notice/index.nhn?m=read&bbsid=2513&docid=9018810";

    //運営キャンペーン　
    public const string CAMPAIGN = "http://genji.devstudio.example/present/";

    //アプリ基本情報
    //「プライバシーポリシーと" + '\n' + "個人情報の取り扱い」Btn　
    public const string INDIVIDUAL = "http://hsp.touch.hangame.co.jp/help/legal/privacy.nhn";

    //ゲーム概要・遊び方説明
    public const string HOW_TO_PLAY = "http://hsp.touch.hangame.co.jp/help/notice/index.nhn?m=read&bbsid=2513&docid=9015317";

    //「利用規約」Btn　
    public const string SERVICE = "http://static.hangame.co.jp/devstudio/help/terms.html";

    //「個人情報の取り扱い」Btn　
    public const string INFO_LOCK = "http://static.hangame.co.jp/devstudio/help/privacy.html";

    //ランダムアイテムに関して　（「ここ」をクリックしたら表示するURL)
    public const string RANDAM_ITEM = "http://hsp.touch.hangame.co.jp/help/disp/index.nhn?bbsid=2028&docid=7710987";

    //【有料アイテムの課金はどのように…】　（ヨムセカのものそのまま使用）
    public const string MONEY01 = "http://static.hangame.co.jp/devstudio/help/legal.html";

    //【利用料金や注意事項は？】　（ヨムセカのものそのまま使用）
    public const string MONEY02 = "http://hsp.touch.hangame.co.jp/help/disp/index.nhn?bbsid=2028&docid=8679197";

    //バックログに関して　（「ここ」をクリックしたら表示するURL)
    public const string BACKLOG = "http://hsp.touch.hangame.co.jp/help/disp/index.nhn?bbsid=2460&docid=7780462";

    //ヘルプ情報　（最下部のリンク）
    public const string HELP = "http://hsp.touch.hangame.co.jp/help/notice/index.nhn?m=read&bbsid=2513&docid=9051313";

    //特別イベントURL
    public const string SPECIAL_EVENT = "https://genji.devstudio.example/campaign/index.nhn?uid=";

}
