/// <summary>
/// Each member's name is its clip's file name under Resources/Sounds.
/// </summary>
public enum SoundName
{
    UIClick,
    Shot1,
    Saw1,
}
