/*
 * Holds the game's settings (server URL, timeout, pass confirmation, registration state, board and
 * piece colours) and keeps them under a fixed key in the current user's registry. The constructor
 * fills in defaults and then loads the stored values over them, writing the defaults out when the
 * key does not exist yet. Every value is stored as a string and parsed back on load, and
 * UserRegist changes only the stored status and registState.
 */
using System;
using Microsoft.Win32;

namespace ReversiBase {
    public class Setting {

        const String filename = "setting.ini"; //設定ファイル名
        const String registryKey = @"Software\pellelix\aireversi\1.2\setting"; //登録名

        public String serverURL; //サーバのURL
        public int timeout; //通信時間
        public bool passConfirm; //パス確認を行うか
        public bool registCheck; //正常に設定できたか

        public int registState; //登録状態
        public int boardColor; //盤の色
        public int pieceColor; //石の色

        //初期化
        public Setting() {
            // These defaults must be set before ReadRegistry runs, because on first start
            // WriteRegistry stores exactly these field values.
            serverURL = "";
            timeout = 30;
            passConfirm = false;
            registCheck = true;
            registState = 1;
            boardColor = 1;
            pieceColor = 1;

            ReadRegistry();
        }

        //ユーザー登録
        public bool UserRegist(String password) {
            RegistryKey regKey;

            // A wrong password returns false without touching the registry or registState.
            if (password != "REGISTRATION_PASSWORD_PLACEHOLDER") return false; //パスワードより正しいかどうか
            regKey = Registry.CurrentUser.CreateSubKey(registryKey); //開始状態を登録
            if (regKey == null) return false;
            // This key is left open.
            regKey.SetValue("Status", "2");
            registState = 2;

            return true;
        }
        //レジストリを書き込む
        public void WriteRegistry() {
            RegistryKey regKey;
            DateTime dt = DateTime.Now;

            regKey = Registry.CurrentUser.CreateSubKey(registryKey);
            if (regKey == null) return;

            // The limit date is today plus 30 days, recomputed on every save and stored as three
            // separate strings.
            DateTime limitTime = dt.AddDays(30); //１ヶ月後

            regKey.SetValue("LimitYear", limitTime.Year.ToString());
            regKey.SetValue("LimitMonth", limitTime.Month.ToString());
            regKey.SetValue("LimitDay", limitTime.Day.ToString());

            regKey.SetValue("Url", serverURL);
            regKey.SetValue("Timeout", timeout.ToString());
            // bool.ToString gives "True" or "False", which is the text ReadRegistry compares
            // against when loading.
            regKey.SetValue("PassConfirm", passConfirm.ToString());
            regKey.SetValue("Status", registState.ToString());
            regKey.SetValue("BoardColor", boardColor.ToString());
            regKey.SetValue("PieceColor", pieceColor.ToString());

            regKey.Close();
        }

        //レジストリを読み込む
        private void ReadRegistry() {
            RegistryKey regKey;

            regKey = Registry.CurrentUser.OpenSubKey(registryKey);
            if (regKey == null) { //未登録なら初期値を書き込む
                WriteRegistry();
                return;
            }

            try {
                String LimitYear = (String)regKey.GetValue("LimitYear");
                String LimitMonth = (String)regKey.GetValue("LimitMonth");
                String LimitDay = (String)regKey.GetValue("LimitDay");
                String url = (String)regKey.GetValue("Url");
                String to = (String)regKey.GetValue("Timeout");
                String pass = (String)regKey.GetValue("PassConfirm");
                String status = (String)regKey.GetValue("Status");
                String bc = (String)regKey.GetValue("BoardColor");
                String pc = (String)regKey.GetValue("PieceColor");

                // Assignments run in this order and any failure jumps to the empty catch, so
                // fields set before it keep their loaded values and later ones keep their
                // defaults; for example, a missing Timeout value makes int.Parse throw after
                // serverURL and passConfirm are already set.
                serverURL = url;
                passConfirm = pass == "True" ? true : false;
                timeout = int.Parse(to);
                registState = int.Parse(status);
                boardColor = int.Parse(bc);
                pieceColor = int.Parse(pc);
                registCheck = true;
            } catch (Exception) {
            }
        }
    }
}
