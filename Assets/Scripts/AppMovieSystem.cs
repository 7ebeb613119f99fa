/*
 * Tracks which tutorial movies each player has met and played, decides when game events unlock
 * them, and plays queued movies one at a time in a web window. Awake maps each event kind to a
 * handler, groups movie ids by event kind from the global movie table, and starts LoadSystemData
 * to restore or create the per-player save file. HandleRequest routes an event to its handler,
 * which mostly runs Conditional to pick a movie whose condition holds, then marks it met and
 * queues it through AddMovieSetting. Update starts CompulsionMoviePlay while the queue is
 * non-empty and nothing plays; that coroutine pauses the game, shows the first queued movie, marks
 * it played, saves and dequeues it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
public class AppMovieSystem : MonoBehaviour
{
    /// <summary>
    /// 動画イベントで使用するデータ
    /// </summary>
    [Serializable]
    public struct AppMovieData
    {
        /// <summary>
        /// One entry per movie id from the table when the save file is first created; the whole
        /// struct is written to serializeDataPath after each flag change.
        /// </summary>
        public List<MovieInfo> movieInfo;
    }
    /// <summary>
    /// Built in LoadSystemData from the persistent data folder and the main player's number, so
    /// each player keeps a separate save file.
    /// </summary>
    private string serializeDataPath;
    private AppMovieData appMovieData;
    /// <summary>
    /// A struct, so entries read from the list are copies; every flag change in this class edits
    /// the copy and writes it back to the same index.
    /// </summary>
    public struct MovieInfo
    {
        public int id;
        /// <summary>
        /// 出会い済みか？
        /// </summary>
        public bool isMeet;
        /// <summary>
        /// 再生済みか？
        /// </summary>
        public bool isPlay;

        public MovieInfo(int id, bool isMeet, bool isPlay)
        {
            this.id = id;
            this.isMeet = isMeet;
            this.isPlay = isPlay;
        }

    }

    /// <summary>
    /// Set only by GetInstance, which creates it lazily.
    /// </summary>
    static AppMovieSystem instance = null;

    public class PlayList
    {
        public int id;
        public string path;
        public PlayList(int id, string path)
        {
            this.id = id;
            this.path = path;
        }
    }

    /// <summary>
    /// Movies waiting to play, kept sorted by id so the lowest id plays first; index 0 is the one
    /// CompulsionMoviePlay works on.
    /// </summary>
    private List<PlayList> MovieList = new List<PlayList>();
    /// <summary>
    /// True while CompulsionMoviePlay runs; Update and NpcTalk check it so a second playback never
    /// starts on top of the first.
    /// </summary>
    private bool isMoviePlaying;

    #region 動画再生仕様
    /// <summary>
    /// Creates a new GameObject carrying this component when none exists; AddComponent runs Awake
    /// at once, so handlers are registered and loading has started before the instance is returned.
    /// </summary>
    public static AppMovieSystem GetInstance()
    {
        if (instance == null)
        {
            GameObject instanceObject = new GameObject(nameof(AppMovieSystem));
            instance = instanceObject.AddComponent<AppMovieSystem>();
        }
        return instance;
    }
    #endregion

    /// <summary>
    /// 動画イベントの機能が生きてるか？
    /// </summary>
    private bool isAppSystemEnable;
    private delegate void Command(int number);
    /// <summary>
    /// Maps each event kind to its handler; filled in Awake and invoked by HandleRequest.
    /// </summary>
    private CompactDictionary<MovieSystem.Phenomenon, Command> execMovie = new CompactDictionary<MovieSystem.Phenomenon, Command>();


    /// <summary>
    /// Movie ids grouped by event kind in table order; kinds with no movies have no key, and
    /// HandleRequest ignores them.
    /// </summary>
    private CompactDictionary<MovieSystem.Phenomenon, List<int>> phenomenonList = new CompactDictionary<MovieSystem.Phenomenon, List<int>>();
    private const string FileName = @"_MovieListData.dat";

    public void Awake()
    {
        DontDestroyOnLoad(gameObject);

        execMovie = new CompactDictionary<MovieSystem.Phenomenon, Command>();
        execMovie[MovieSystem.Phenomenon.None] = None;
        execMovie[MovieSystem.Phenomenon.Achieve] = Achievement;
        execMovie[MovieSystem.Phenomenon.NpcTalk] = NpcTalk;
        execMovie[MovieSystem.Phenomenon.LevelUp] = LevelUp;
        execMovie[MovieSystem.Phenomenon.MapIn] = MapIn;
        execMovie[MovieSystem.Phenomenon.QuestTransfer] = QuestTransfer;
        execMovie[MovieSystem.Phenomenon.BagFull] = BagFull;

        var data = GlobalResources.GLOBAL_RESOURCES.appTutorialMovieData;

        // When the save file exists the coroutine never yields, so it finishes inside Awake;
        // otherwise it continues after the achievement request returns.
        StartCoroutine(LoadSystemData(data));

        var movieSetting = GlobalResources.GLOBAL_RESOURCES.constData.Find("AppMovieSystem");
        if (movieSetting != null)
        {
            // A first value of 1 enables the system and any other number disables it; if the
            // setting is missing the flag stays false, so HandleRequest and Update do nothing.
            isAppSystemEnable = int.Parse(movieSetting.value[0]) == 1 ? true : false;
        }

        // Example: elements (id 3, Achieve) and (id 5, Achieve) give phenomenonList[Achieve] = [3,
        // 5], in table order.
        for (int i = 0; i < data.element_count; i++)
        {
            if (phenomenonList.ContainsKey((MovieSystem.Phenomenon)data.elements[i].phenomenon) == false)
            {
                List<int> list = new List<int>();
                list.Add(data.elements[i].id);
                phenomenonList.Add((MovieSystem.Phenomenon)data.elements[i].phenomenon, list);
            }
            else
            {
                phenomenonList[(MovieSystem.Phenomenon)data.elements[i].phenomenon].Add(data.elements[i].id);
            }
        }
    }

    IEnumerator LoadSystemData(AppTutorialMovieData data)
    {
        int[] achieveList = null;

        //まず探す
        serializeDataPath = Application.persistentDataPath + "/MovieListData" + NetManager.inst.mainPlayer.playerNo + ".dat";
        if (System.IO.File.Exists(serializeDataPath))
        {
            appMovieData = CommonUtilBase.Deserialize<AppMovieData>(serializeDataPath);

            //出会い済みで未再生の動画は再生リストに戻す
            for (int i = 0; i < appMovieData.movieInfo.Count; i++)
            {
                // Only movies that are met but not yet played go back into the queue; played or
                // never-met entries are skipped.
                if (appMovieData.movieInfo[i].isPlay || !appMovieData.movieInfo[i].isMeet)
                    continue;

                // Ids kept in the save but no longer found in the table are not queued.
                AppTutorialMovieElement el = data.find(appMovieData.movieInfo[i].id);
                if (el != null)
                {
                    AddMovie(new PlayList(el.id, el.path));
                }
            }
        }
        else
        {
            //ファイルがなければ作る
            appMovieData.movieInfo = new List<MovieInfo>();

            // The connect dialog stays up while the achievement list is fetched and is removed
            // once the request returns.
            CommonUtilBase.CreateConnectDialog();

            yield return CommonApi.AchieveGetClearListStart((arg1) =>
            {
                achieveList = arg1;
            });

            CommonUtilBase.DeleteConnectDialog();

            // Every field is assigned before each Add, so a new save starts with one entry per
            // table element, both flags false.
            MovieInfo a;
            for (int i = 0; i < data.element_count; i++)
            {
                a.id = data.elements[i].id;
                a.isMeet = false;
                a.isPlay = false;
                appMovieData.movieInfo.Add(a);
            }

            // Writes the fresh save at once, so the next launch takes the load branch.
            CommonUtilBase.Seialize<AppMovieData>(serializeDataPath, appMovieData);
        }
    }

    /// <summary>
    /// 動画イベントが発生した現象から呼ぶ
    /// </summary>
    /// <param name="phenomenon"></param>
    /// <param name="number">現象ごとの実引数</param>
    public void HandleRequest(MovieSystem.Phenomenon phenomenon, int number)
    {
        // Disabled by the constant setting read in Awake.
        if (!isAppSystemEnable)
        {
            return;
        }
        if (phenomenonList.ContainsKey(phenomenon) == false)
        {
            return;
        }
        // Only reached for kinds that have movies, which also guarantees phenomenonList has the
        // key the handlers and Conditional index by.
        execMovie[phenomenon](number);
    }


    /// <summary>
    /// 動画を再生するリストに加える
    /// </summary>
    /// <param name="list"></param>
    public void AddMovie(PlayList list)
    {
        MovieList.Add(list);

        // The comparison subtracts ids; for ids 7 and 2 it returns 5, so 2 sorts first. Entries
        // with the same id are both kept.
        if (MovieList.Count > 1)
            MovieList.Sort((a, b) => (int)a.id - (int)b.id);
    }

    /// <summary>
    /// 引数の現象が条件を満たしてるかを確認するCoroutine
    /// </summary>
    /// <param name="result"></param>
    /// <param name="phenomenon"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public IEnumerator Conditional(Action<bool, int> result, MovieSystem.Phenomenon phenomenon, int value)
    {
        // Walks this kind's movie ids in order, skips met ones and tests only the first expression
        // of each; the first element whose test sets end reports (true, id) and stops, otherwise
        // (false, 0) is reported. The key must exist in phenomenonList, which HandleRequest
        // checks.
        var data = GlobalResources.GLOBAL_RESOURCES.appTutorialMovieData;
        bool end = false;
        string[] fields = null;
        for (int i = 0; i < phenomenonList[phenomenon].Count; i++)
        {
            AppTutorialMovieElement element;
            element = data.find(phenomenonList[phenomenon][i]);

            if (isMeetMovie(element.id))
            {
                continue;
            }

            switch ((MovieSystem.Expression)element.expressionType[0])
            {
                case MovieSystem.Expression.Level:
                    if (!end)
                    {
                        // The expression is split on '|'; for "1|10" with player level 12, 10 <=
                        // 12 sets end. A first field other than "1" never matches.
                        fields = element.expression[0].Split(new char[] { '|' });
                        if (fields[0] == "1")
                        {
                            if (int.Parse(fields[1]) <= PlayerController.inst.playerStatus.level)
                            {
                                end = true;
                            }
                        }
                    }
                    break;
                case MovieSystem.Expression.Achievement:
                    // Starts true only when notClear is 0, then turns false at any index where the
                    // fetched clear list differs from clearAchieve; e.g. clearAchieve [1,0]
                    // against [1,1] fails at index 1. The yield waits for the request to finish.
                    end = element.notClear != 0 ? false : true;
                    yield return CommonApi.AchieveGetClearListStart((arg1) =>
                    {
                        for (int a = 0; a < arg1.Length; a++)
                        {
                            if (element.clearAchieve[a] != arg1[a])
                            {
                                end = false;
                            }
                        }
                    });
                    break;
                // These expression kinds leave end false, so their elements never match here.
                case MovieSystem.Expression.GameStart:
                    break;
                case MovieSystem.Expression.Area:
                    break;
                case MovieSystem.Expression.Quest:
                    break;
                case MovieSystem.Expression.GetItem:
                    break;
                case MovieSystem.Expression.NpcTalk://NPC会話、valueはNPCと話したときのNPCの番号
                    // Checks slots 1 to 3 in order and stops at the first slot not open. Slot j's
                    // first field is an NPC number compared with value, and slot j+3's first field
                    // is a level: NPC 4 with level 20 and player level 15 keeps end true and
                    // breaks; at player level 25, end goes back to false and the next slot is
                    // tried.
                    for (int j = 1; j < 4; j++)
                    {
                        //開かれていない
                        if (!element.openEvent[j])
                            break;

                        fields = element.expression[j].Split(new char[] { '|' });
                        if (int.Parse(fields[0]) == value)
                        {
                            end = true;
                            fields = element.expression[j + 3].Split(new char[] { '|' });
                            if (int.Parse(fields[0]) > PlayerController.inst.playerStatus.level)
                                break;
                            else
                                end = false;
                        }
                    }
                    break;
                case MovieSystem.Expression.LevelForStart:
                    break;
                case MovieSystem.Expression.Engage:
                    break;
                case MovieSystem.Expression.Marriage:
                    break;
                case MovieSystem.Expression.BeforePlay:
                    break;
                case MovieSystem.Expression.AfterPlay:
                    break;
                default:
                    break;
            }//switch End

            // end is only true when this element matched, so the loop moves to the next id with
            // end false.
            if (end)
            {
                result.Invoke(end, (int)element.id);//応答
                yield break;
            }
        }//for文 End

        // (false, 0) signals that no movie in the list met its condition.
        result.Invoke(false, 0);//応答
        yield return null;
    }

    private void Update()
    {
        if (!isAppSystemEnable)
            return;

        if (MovieList.Count == 0)
            return;

        //iOS以外なら
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            // invalidGamePlay is also set by CompulsionMoviePlay itself, so the queue waits while
            // the game is paused.
            if (!SceneManager.invalidGamePlay && !isMoviePlaying)
            {
                // This starts only while no playback coroutine is running, so one movie is
                // handled at a time until it ends.
                StartCoroutine(CompulsionMoviePlay());
            }
        }
    }

    /// <summary>
    /// Works on MovieList[0], so it must only start while the queue is non-empty; both callers
    /// check this.
    /// </summary>
    IEnumerator CompulsionMoviePlay()
    {
        WebViewShopWindow wv = null;
        #region 変数定義
        int i;
        string moviePath;
        double time;
        MovieInfo movieInfo;
        AppTutorialMovieElement element;
        #endregion

        isMoviePlaying = true;
        element = GlobalResources.GLOBAL_RESOURCES.appTutorialMovieData.find(MovieList[0].id);

        //放置レベルに達している、または日本語以外なら再生済み扱いにする
        if (element.neglectLevel <= PlayerController.inst.playerStatus.level || StringTable.languageType != LanguageType.JP)
        {
            // When the player's level has reached neglectLevel or the language is not Japanese,
            // the movie is marked played, saved and dequeued without being shown.
            for (i = 0; i < appMovieData.movieInfo.Count; i++)
            {
                movieInfo = appMovieData.movieInfo[i];

                if (movieInfo.id == MovieList[0].id)
                {
                    //再生したフラグを立てる
                    movieInfo.isPlay = true;
                    appMovieData.movieInfo[i] = movieInfo;
                    break;
                }
            }

            CommonUtilBase.Seialize<AppMovieData>(serializeDataPath, appMovieData);
            MovieList.RemoveAt(0);
            isMoviePlaying = false;
            yield break;
        }

        //ショップが閉じるまで待つ
        while (SceneManager.inst.IsOpenACShop || NetManager.inst.isAcShopReading)
            yield return null;

        //ゲームの動きを止める
        SceneManager.invalidGamePlay = true;
        // Hides the main UI and zeroes player movement so nothing moves while the window is open.
        UIManager.MainUIVisible = false;
        PlayerController.inst.moveDirection = Vector3.zero;

        // Paths containing the fixed shop address have that prefix removed and open through the
        // logged-in web shop; all other paths open as a movie page.
        if (MovieList[0].path.Contains("https://shop.example/dsky/"))
        {
            moviePath = MovieList[0].path.Replace("https://shop.example/dsky/", string.Empty);
            wv = WebViewShopWindow.LoginWebShop(moviePath, -500f);
        }
        else
        {
            wv = WebViewShopWindow.MovieWeb(MovieList[0].path, -500f);
        }

        // Head icon state 1 is sent at start and resent every 100 seconds of frame time while the
        // window is open; e.g. after 100 s of deltaTime, time drops to 0, is reset and the packet
        // repeats. State 0 is sent after the window closes.
        NetManager.inst.SendPacket(new HeadIconSetRequestPacket(1), true);
        time = 100;

        // Waits frame by frame until the window reference compares equal to null.
        while (wv != null)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                time = 100;
                NetManager.inst.SendPacket(new HeadIconSetRequestPacket(1), true);
            }
            yield return null;
        }

        NetManager.inst.SendPacket(new HeadIconSetRequestPacket(0), true);

        // Same marking as the skip branch: the matching entry's isPlay is set and written back.
        for (i = 0; i < appMovieData.movieInfo.Count; i++)
        {
            movieInfo = appMovieData.movieInfo[i];

            if (movieInfo.id == MovieList[0].id)
            {
                //再生したフラグを立てる
                movieInfo.isPlay = true;
                appMovieData.movieInfo[i] = movieInfo;
                break;
            }
        }

        CommonUtilBase.Seialize<AppMovieData>(serializeDataPath, appMovieData);
        //再生したので消す
        MovieList.RemoveAt(0);

        //ゲームを元に戻す
        UIManager.MainUIVisible = true;

        SceneManager.invalidGamePlay = false;
        // Cleared last so Update can start the next queued movie on a later frame.
        isMoviePlaying = false;
    }

    /// <summary>
    /// 動画を出会い済みにして再生リストに加える
    /// </summary>
    private void AddMovieSetting(AppTutorialMovieElement element)
    {
        // Played movies are never queued again; ids missing from the save make SetMeet return -1
        // and are not queued. Callers check isMeetMovie first, so a met movie is not added twice.
        if (isPlayMovie(element.id))
        {
            return;
        }

        if (SetMeet(element.id) == -1)
        {
            return;
        }

        AddMovie(new PlayList(element.id, element.path));
    }

    /// <summary>
    /// 動画が再生済みかどうか
    /// </summary>
    /// <returns>true(再生済み) false(未再生)</returns>
    private bool isPlayMovie(int id)
    {
        MovieInfo temp;
        // Linear scan; an id missing from the save counts as not played.
        for (int i = 0; i < appMovieData.movieInfo.Count; i++)
        {
            temp = appMovieData.movieInfo[i];

            if (temp.id == id && temp.isPlay)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 出会い済みか？
    /// </summary>
    private bool isMeetMovie(int id)
    {
        // Returns the flag of the first entry with this id; a missing id counts as not met.
        for (int i = 0; i < appMovieData.movieInfo.Count; i++)
        {
            MovieInfo movieInfo = appMovieData.movieInfo[i];

            if (movieInfo.id == id)
            {
                return movieInfo.isMeet;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the index of the updated entry or -1 when the id is absent, and saves the file right
    /// after setting the flag.
    /// </summary>
    private int SetMeet(int id)
    {
        MovieInfo movieInfo;

        for (int i = 0; i < appMovieData.movieInfo.Count; i++)
        {
            movieInfo = appMovieData.movieInfo[i];

            if (movieInfo.id == id)
            {
                movieInfo = appMovieData.movieInfo[i];
                movieInfo.isMeet = true;
                appMovieData.movieInfo[i] = movieInfo;

                CommonUtilBase.Seialize<AppMovieData>(serializeDataPath, appMovieData);
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// コマンド設定：動画なしの設定
    /// </summary>
    /// <param name="number"></param>
    private void None(int number) { }

    /// <summary>
    /// コマンド設定：実績発生
    /// </summary>
    /// <param name="number"></param>
    private void Achievement(int number)
    {
        // Queues only when Conditional reports a match and that movie is not yet met; playback is
        // left to Update.
        StartCoroutine(Conditional((result, index) =>
       {
           if (result)
           {
               //動画の実体データ

               AppTutorialMovieElement element;
               element = GlobalResources.GLOBAL_RESOURCES.appTutorialMovieData.find(index);
               if (element != null && !isMeetMovie(element.id))
               {
                   AddMovieSetting(element);
               }

           }
       }, MovieSystem.Phenomenon.Achieve, number));


    }


    /// <summary>
    /// コマンド設定：人との会話
    /// </summary>
    /// <param name="number"></param>
    private void NpcTalk(int number)
    {
        // After queuing, starts playback immediately if nothing is playing instead of waiting for
        // Update.
        StartCoroutine(Conditional((result, index) =>
        {
            AppTutorialMovieElement element;
            element = GlobalResources.GLOBAL_RESOURCES.appTutorialMovieData.find(index);
            if (element != null)
            {
                if (!isMeetMovie(element.id))
                {
                    AddMovieSetting(element);
                    if (!isMoviePlaying && MovieList.Count > 0)
                        StartCoroutine(CompulsionMoviePlay());
                }
            }
        }, MovieSystem.Phenomenon.NpcTalk, number));
    }

    private void LevelUp(int number)
    {
        // Queues the reported movie when it exists and is not yet met; playback is left to Update.
        StartCoroutine(Conditional((result, index) =>
       {
           AppTutorialMovieElement element;
           element = GlobalResources.GLOBAL_RESOURCES.appTutorialMovieData.find(index);
           if (element != null)
           {
               if (!isMeetMovie(element.id))
               {
                   AddMovieSetting(element);
               }
           }
       }, MovieSystem.Phenomenon.LevelUp, number));
    }

    private void MapIn(int number)
    {
        StartCoroutine(Conditional((result, index) =>
        {
            AppTutorialMovieElement element;
            element = GlobalResources.GLOBAL_RESOURCES.appTutorialMovieData.find(index);

            if (element != null)
            {
                if (!isMeetMovie(element.id))
                {
                    AddMovieSetting(element);
                }
            }
        }, MovieSystem.Phenomenon.MapIn, number));
    }

    private void QuestTransfer(int number)
    {
        StartCoroutine(Conditional((result, index) =>
        {
            AppTutorialMovieElement element;
            element = GlobalResources.GLOBAL_RESOURCES.appTutorialMovieData.find(index);

            if (element != null)
            {
                if (!isMeetMovie(element.id))
                {
                    AddMovieSetting(element);
                }
            }
        }, MovieSystem.Phenomenon.QuestTransfer, number));
    }

    /// <summary>
    /// Runs no condition check: each unmet movie registered for BagFull is passed to
    /// AddMovieSetting in table order.
    /// </summary>
    private void BagFull(int number)
    {
        var data = GlobalResources.GLOBAL_RESOURCES.appTutorialMovieData;
        AppTutorialMovieElement element = null;

        for (int i = 0; i < phenomenonList[MovieSystem.Phenomenon.BagFull].Count; i++)
        {
            element = data.find(phenomenonList[MovieSystem.Phenomenon.BagFull][i]);

            if (isMeetMovie(element.id))
                continue;

            if (element != null)
            {
                AddMovieSetting(element);
            }
        }
    }
}
