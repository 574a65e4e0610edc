namespace com.mitevel.games
{
    public class Singleton
    {
        public static readonly Singleton Instance = new Singleton();

        // Sent to the server as the flag field of every puzzle request.
        public int GameFlag;
        // The game last played, restarted after a refresh.
        public int LastGamePlay;
    }
}
