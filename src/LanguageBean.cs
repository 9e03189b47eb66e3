namespace LocalModels.Bean
{
    /// <summary>
    /// A row of Config/Language.
    /// </summary>
    public class LanguageBean
    {
        public int id;
        public string english;
        public string chinese;
    }
}
