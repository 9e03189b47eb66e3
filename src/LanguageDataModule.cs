/*
 * Loads every Language row once, on construction, into a map by id. A later row with the same id
 * replaces the earlier one, and an unknown id gives null.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalRepository;

/// <summary>
/// The texts of Config/Language, by id.
/// </summary>
public class LanguageDataModule
{
    Dictionary<int, LanguageDataItem> dicItem = new Dictionary<int, LanguageDataItem>();
    public LanguageDataModule()
    {
        foreach (LanguageBean bean in ConfigRepository.Load<LanguageBean>("Language"))
        {
            dicItem[bean.id] = new LanguageDataItem(bean);
        }
    }
    public LanguageDataItem GetItemDataById(int id)
    {
        LanguageDataItem item;
        dicItem.TryGetValue(id, out item);
        return item;
    }
}
