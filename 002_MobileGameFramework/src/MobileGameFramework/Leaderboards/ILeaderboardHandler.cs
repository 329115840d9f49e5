namespace MobileGameFramework.Leaderboards
{
    public interface ILeaderboardHandler
    {
        void Init(bool usesAchievements);
        void SubmitScore(string leaderboardID, long score);
        void ShowLeaderboard(string leaderboardID);
        void ShowLeaderboards();
    }
}
