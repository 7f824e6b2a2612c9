namespace BriraVo.MenuSystem.QuestSelection
{
    public class WordList
    {
        public static string[] values = { "apple" };
        public static string[] randomQuests = { "apple" };
    }
}
