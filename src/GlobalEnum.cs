/// <summary>
/// Enumi koji se koriste u celoj aplikaciji.
/// </summary>
public class GlobalEnum
{
    // Emocije koje knjiga i skripte imenuju; Neutral je pocetna.
    public enum ActorEmotion
    {
        Neutral,
        Smile,
        Joy
    }

    public enum StoryItemType
    {
        TheEnd,
        StoryLine,
        Narator,
        Response,
        Choices
    }

    public enum ChapterStatus
    {
        Lock
    }
}
