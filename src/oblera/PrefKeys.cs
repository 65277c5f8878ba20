/*
 * Holds the PlayerPrefs key names, each built from the TeamName prefix, with the ranking keys
 * nested under the Ranking key; RankingName, for example, is TeamName followed by RankingName.
 * IntFalse and IntTrue are the integer values used to store on/off switches.
 */
namespace oblera
{
    /// <summary>
    /// PlayerPrefで使用するキーの名前をまとめておくクラス
    /// </summary>
    public class PrefKeys
    {
        /// <summary>
        /// Static fields initialise in textual order, so TeamName and Ranking must stay above the
        /// keys built from them, and reassigning TeamName later does not change keys already built.
        /// </summary>
        public static string TeamName = "oblera_";
        public static int IntFalse = 0;
        public static int IntTrue = 1;
        /// <summary>プレイヤーの名前</summary>
        public static string PlayerName = TeamName + "PlayerName";
        /// <summary>BGMのオンオフ</summary>
        public static string BGMSwitch = TeamName + "BGM";
        /// <summary>SEのオンオフ</summary>
        public static string SESwitch = TeamName + "SE";
        /// <summary>遺伝子の柔軟性</summary>
        public static string NodePattern = TeamName + "NodePattern";
        /// <summary>実績の取得状態</summary>
        public static string Achievement = TeamName + "Achievement";
        /// <summary>累積のノード数</summary>
        public static string TotalNode = TeamName + "TotalNode";
        /// <summary>突然変異が解除状態</summary>
        public static string MutationUnlocked = TeamName + "MutationUnlocked";
        /// <summary>突然変異に入ったかどうか</summary>
        public static string MutationEntered = TeamName + "MutationEntered";
        // ------------ ランキング
        /// <summary>ランキングの登録情報</summary>
        public static string Ranking = TeamName + "Ranking";
        /// <summary>ランキングに登録した名前</summary>
        public static string RankingName = Ranking + "Name";
        /// <summary>ランキングに登録したスコア</summary>
        public static string RankingScore = Ranking + "Score";
        /// <summary>ランキングに登録したノード数</summary>
        public static string RankingNode = Ranking + "Node";
        /// <summary>ランキングに登録した平均ジャンプ率</summary>
        public static string RankingAverage = Ranking + "Average";
        /// <summary>ランキングに登録した正解率</summary>
        public static string RankingAccuracy = Ranking + "Accuracy";
    }
}
