using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// One level: its config row and the three ball counts that earn one, two and three stars.
/// </summary>
public class LevelDataItem
{
    public LevelBean DataTemp { get; private set; }
    public List<int> listSocre { get; private set; }
    public LevelDataItem(LevelBean dataTemp)
    {
        DataTemp = dataTemp;
        listSocre = dataTemp.score;
    }
}
