/*
 * Shows the loading screen and makes sure a local SQLite puzzle database exists before the menu
 * hides itself. On start it checks for the database file under the persistent data path. If the
 * file exists, it fills a bar for 90 frames and closes. If not, it creates the tables and fetches
 * puzzles from the server with a spinning indicator. Downloaded puzzles are added to the database
 * in batches. GetMoreData and TryAgainClick reuse the same download path, and `tryAgainFlag` lets
 * a retry repeat the mode of the last request.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace com.mitevel.games
{

    public class LoadingMenu : MonoBehaviour
    {
        public GameObject loadingHolder;
        public Image loadingBar;
        public Image progressBar;
        public Text progressText;
        public Button tryAgain;

        /// <summary>
        /// Full path of the database file, set in Start; every connection string is built from it.
        /// </summary>
        string filepath;

        /// <summary>
        /// Handle to the running spinner coroutine; it is null when no spinner runs, so the spinner
        /// is never started twice.
        /// </summary>
        Coroutine progressBarRoutine;
        /// <summary>
        /// Refresh mode of the last GetMoreData call, reused by TryAgainClick; it stays false for
        /// the first-install download.
        /// </summary>
        bool tryAgainFlag;
        // Start is called before the first frame update
        void Start()
        {
            filepath = Application.persistentDataPath + "/db.db";
            StartCoroutine(CheckDatabase());
        }

        // Update is called once per frame
        void Update()
        {
            
        }
        /// <summary>
        /// Spins the progress image forever and yields once per frame; only StopCoroutine on its
        /// handle in GetData ends it.
        /// </summary>
        IEnumerator startProgressBar()
        {
            Debug.Log("startProgressBar");
            while(true)
            {
                
                // -45 × 6 gives -270 degrees per second, scaled by frame time so the speed does
                // not depend on frame rate.
                progressBar.transform.Rotate(new Vector3(0, 0, -45) * Time.deltaTime * 6);
                 yield return 0;
            }
             
        }

        /// <summary>
        /// Chooses between first-install setup and a plain timed loading bar, depending only on
        /// whether the database file exists.
        /// </summary>
        IEnumerator CheckDatabase()
        {
            if (!File.Exists(filepath))
            {
                // Waits one frame before touching the UI objects.
                yield return new WaitForEndOfFrame();
                loadingHolder.SetActive(false);
                loadingBar.gameObject.SetActive(false);
                progressBar.gameObject.SetActive(true);
                progressText.text = "Please Wait..";
                if (progressBarRoutine == null)
                {
                    progressBarRoutine = StartCoroutine(startProgressBar());
                }
                // A new database means no saved puzzles, so the stored high score is reset with
                // it.
                PlayerPrefs.SetInt("HighScore", 0);
                Debug.Log("Just entered to create Sync DB");
                SqliteConnection.CreateFile(filepath);
                var conn = "URI=file:" + filepath;
                using (var dbconn = new SqliteConnection(conn))
                {
                    dbconn.Open();

                    // The date columns default to the current time shifted by three hours.
                    string sqlQuery = "CREATE TABLE `Puzzles` ( `PuzzleID`\tINTEGER NOT NULL PRIMARY KEY AUTOINCREMENT UNIQUE,  `PuzzleGame`\tTEXT NOT NULL,  `InsertDate`\tDate DEFAULT (datetime(datetime('now'), '+3 hours')),  `UpdateDate`\tDate,  `ModifidedByUserID`\tINTEGER,  FOREIGN KEY(`ModifidedByUserID`) REFERENCES `Users`) ";


                    using (var cmd = new SqliteCommand(sqlQuery, dbconn))
                    {

                        cmd.ExecuteNonQuery();
                    }
                    // Per-puzzle progress is keyed by puzzle and type together, so one puzzle can
                    // hold one row for each type.
                    sqlQuery = "CREATE TABLE `PuzzleStates` (  `PuzzleID`\tINTEGER NOT NULL,  `PuzzleType`\tINTEGER NOT NULL,  `PuzzleState`\tINTEGER DEFAULT 0,  `PuzzleSolveGame`\tTEXT,  `PuzzleTimer`\tTEXT,  `PuzzleScore`\tINTEGER DEFAULT 0,  `PuzzleDown`\tTEXT,  `PuzzleFixed`\tTEXT,  `InsertDate`\tDate DEFAULT (datetime(datetime('now'), '+3 hours')),  `UpdateDate`\tDate,  `ModifidedByUserID`\tINTEGER,  PRIMARY KEY(`PuzzleID`,`PuzzleType`),  FOREIGN KEY(`PuzzleID`) REFERENCES `Users`,  FOREIGN KEY(`ModifidedByUserID`) REFERENCES `Users`) ";


                    using (var cmd = new SqliteCommand(sqlQuery, dbconn))
                    {

                        cmd.ExecuteNonQuery();
                    }
                    // The tables start empty, so GetData sends pid 0.
                    StartCoroutine(GetData());
                }
            }
            else
            {
                // Each of the 90 frames adds 1/90, so the bar goes from its starting fill to about
                // full in 90 frames.
                for (var i = 0; i < 90; i++)
                {
                    loadingBar.fillAmount += (float)1/90;
                    yield return new WaitForEndOfFrame();
                }
                AudioManager.instance.PlayBackgroundMusic(true);

                this.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Asks the server for puzzles after the highest local ID, stores them, then starts play or
        /// music. It runs the same cleanup on every result.
        /// </summary>
        IEnumerator GetData(bool refresh = false)
        {
            // Hides any retry button left from an earlier failure while this attempt runs.
            tryAgain.gameObject.SetActive(false);
            int pid = 0;

            var conn = "URI=file:" + filepath;
            using (var dbconn = new SqliteConnection(conn))
            {
                dbconn.Open();
                // coalesce turns the NULL max of an empty table into 0, so `pid` is 0 on a fresh
                // database.
                string sqlQuery = "SELECT coalesce(max(PuzzleID),0) as pid FROM Puzzles";


                using (var cmd = new SqliteCommand(sqlQuery, dbconn))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            pid = reader.GetInt32(0);
                            Debug.Log("pid= " + pid);
                        }
                    }
                }

            }

            WWWForm formData = new WWWForm();
            formData.AddField("test", "11");
            formData.AddField("flag", Singleton.Instance.GameFlag);
            formData.AddField("pid", pid);
            UnityWebRequest www = UnityWebRequest.Post("http://puzzles.example/games/getDataMath", formData);
            yield return www.SendWebRequest();

            // Network-level failures and HTTP error statuses take the retry path. Any other
            // response is parsed as puzzle JSON below.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                progressText.text = "please connect to ineternet to get puzzle!";
                tryAgain.gameObject.SetActive(true);
            }
            else
            {
                // Builds one INSERT … SELECT … UNION SELECT … statement per batch. `sep` is a
                // space before the first row of a batch and " UNION " after it.
                string sep = " ";
                string sqlQuery = "insert INTO Puzzles";
                int insertCounter = 0;
                var parameters = new List<SqliteParameter>();
                Debug.Log("getData" + www.downloadHandler.text);
                var data = SimpleJSON.JSONNode.Parse(www.downloadHandler.text);
                if (data.Count > 0)
                {

                    using (var dbconn = new SqliteConnection(conn))
                    {

                        dbconn.Open();

                        for (var i = 0; i < data.Count; i++)
                        {
                            // Parameter names carry the global row index, so names stay distinct
                            // within a batch. Each row fills the five columns in order: ID, game,
                            // two dates and modifier 0.
                            sqlQuery += sep + "SELECT @id" + i + " ,@game" + i + ",datetime(datetime('now'),'+3 hours'),datetime(datetime('now'),'+3 hours'),0";
                            parameters.Add(new SqliteParameter("@id" + i, data[i]["PuzzleID"].Value));
                            parameters.Add(new SqliteParameter("@game" + i, data[i]["PuzzleGame"].Value));
                            sep = " UNION ";
                            // The counter reaches 100 only after 100 rows have been added, so the
                            // row that triggers this flush is the 101st. Each full batch holds 101
                            // rows and 202 parameters.
                            if (insertCounter == 100)
                            {
                                using (var cmd = new SqliteCommand(sqlQuery, dbconn))
                                {
                                    cmd.Parameters.AddRange(parameters.ToArray());
                                    cmd.ExecuteNonQuery();

                                }
                                insertCounter = 0;
                                sqlQuery = "insert INTO Puzzles";
                                sep = " ";
                                parameters.Clear();
                            }
                            else
                            {
                                insertCounter++;
                            }

                        }
                        // Writes the leftover rows. For example, 150 rows give one flush of 101 at
                        // i = 100 and a final batch of 49. If the last row caused a flush, the
                        // counter is 0 and no empty statement is run.
                        if (insertCounter != 0)
                        {
                            using (var cmd = new SqliteCommand(sqlQuery, dbconn))
                            {
                                cmd.Parameters.AddRange(parameters.ToArray());
                                cmd.ExecuteNonQuery();

                            }
                        }


                    }
                    // A refresh goes straight back into the last game played. The first-install
                    // path only starts background music.
                    if (refresh)
                    {
                        GameManager.instance.StartGame(Singleton.Instance.LastGamePlay);
                    }
                    else
                    {
                        AudioManager.instance.PlayBackgroundMusic(true);
                    }

                    this.gameObject.SetActive(false);
                }
                else
                {
                    // An empty JSON array means the server has nothing newer than `pid`.
                    progressText.text = "no more puzzle right now, please try again later!";
                    tryAgain.gameObject.SetActive(true);
                }
            }
            // Reached on success, HTTP failure and empty-result paths alike. It releases the
            // request and stops and hides the spinner.
            www.Dispose();
            if (progressBarRoutine != null)
            {
                StopCoroutine(progressBarRoutine);
                progressBarRoutine = null;
            }
            progressBar.gameObject.SetActive(false);
        }

        /// <summary>
        /// Public entry for a later download. It switches the screen to spinner mode and stores
        /// `refresh` so a retry uses the same mode.
        /// </summary>
        public void GetMoreData(bool refresh)
        {
            loadingHolder.SetActive(false);
            loadingBar.gameObject.SetActive(false);
            progressBar.gameObject.SetActive(true);
            progressText.text = "Please Wait..";
            if (progressBarRoutine == null)
            {
                progressBarRoutine = StartCoroutine(startProgressBar());
            }

            tryAgainFlag = refresh;
            StartCoroutine(GetData(refresh));
        }
        /// <summary>
        /// Retry handler. It shows the spinner again, and GetData hides the button itself.
        /// </summary>
        public void TryAgainClick()
        {
            progressBar.gameObject.SetActive(true);
            progressText.text = "Please Wait..";
            if (progressBarRoutine == null)
            {
                progressBarRoutine = StartCoroutine(startProgressBar());
            }
            StartCoroutine(GetData(tryAgainFlag));
        }




    }
}
