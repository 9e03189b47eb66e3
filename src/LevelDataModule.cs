/*
 * Reads Level rows once, when constructed, into a map by id. A repeated id keeps its last row, an
 * unknown id yields null, and GetCount counts distinct ids.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalRepository;

/// <summary>
/// The levels of Config/Level, by id from 1.
/// </summary>
public class LevelDataModule
{
    Dictionary<int, LevelDataItem> dicItem = new Dictionary<int, LevelDataItem>();
    public LevelDataModule()
    {
        foreach (LevelBean bean in ConfigRepository.Load<LevelBean>("Level"))
        {
            dicItem[bean.id] = new LevelDataItem(bean);
        }
    }
    public int GetCount()
    {
        return dicItem.Count;
    }
    public LevelDataItem GetItemDataById(int id)
    {
        LevelDataItem item;
        dicItem.TryGetValue(id, out item);
        return item;
    }
}
