using Mono.Data.Sqlite;
using UnityEngine;

namespace com.mitevel.games
{
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;

        public int currentPuzzleId;
        public string currentPuzzle;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Starts the game on the first puzzle, by lowest id, that has no state for this game or
        /// is not solved in it.
        /// </summary>
        public void StartGame(int game)
        {
            Singleton.Instance.LastGamePlay = game;
            var conn = "URI=file:" + Application.persistentDataPath + "/db.db";
            using (var dbconn = new SqliteConnection(conn))
            {
                dbconn.Open();
                string sqlQuery = "SELECT p.PuzzleID, p.PuzzleGame FROM Puzzles p LEFT JOIN PuzzleStates s ON s.PuzzleID = p.PuzzleID AND s.PuzzleType = @game WHERE coalesce(s.PuzzleState, 0) = 0 ORDER BY p.PuzzleID LIMIT 1";
                using (var cmd = new SqliteCommand(sqlQuery, dbconn))
                {
                    cmd.Parameters.Add(new SqliteParameter("@game", game));
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            currentPuzzleId = reader.GetInt32(0);
                            currentPuzzle = reader.GetString(1);
                            Debug.Log("StartGame " + game + ": puzzle " + currentPuzzleId + " " + currentPuzzle);
                        }
                    }
                }
            }
        }
    }
}
