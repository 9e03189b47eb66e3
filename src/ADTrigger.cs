/// <summary>
/// Ad positions; the member name is the position's name on the native side.
/// </summary>
public enum ADTrigger
{
    GameEnd,
    GameSkip,
    InsertVideo,
}
