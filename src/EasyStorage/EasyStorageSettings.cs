namespace EasyStorage
{
    /// <summary>
    /// The languages EasyStorage may speak in. This version shows no messages of its own, so the list is only kept.
    /// </summary>
    public static class EasyStorageSettings
    {
        internal static Language[] SupportedLanguages = { Language.English };

        public static void SetSupportedLanguages(params Language[] languages)
        {
            SupportedLanguages = languages;
        }
    }
}
