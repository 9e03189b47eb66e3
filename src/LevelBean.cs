using System.Collections.Generic;

namespace LocalModels.Bean
{
    /// <summary>
    /// A row of Config/Level: the background texture's name and the star thresholds.
    /// </summary>
    public class LevelBean
    {
        public int id;
        public string BG;
        public List<int> score;
    }
}
