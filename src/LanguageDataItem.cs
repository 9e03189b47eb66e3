using LocalModels.Bean;

/// <summary>
/// One text in every language.
/// </summary>
public class LanguageDataItem
{
    public LanguageBean DataTemp { get; private set; }
    public LanguageDataItem(LanguageBean dataTemp)
    {
        DataTemp = dataTemp;
    }
}
