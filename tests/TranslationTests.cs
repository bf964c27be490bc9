/*
 * Checks, for each of the three language managers, that every key in Keys gets a non-blank
 * translation and that the three language names come out in that language.
 */
using appSiege;
using Xunit;

public class TranslationTests
{
    // Every key that MainPage and applicationData ask for.
    private static readonly string[] Keys = { "RES_DATA_SIZE", "RES_INSTALL_SIZE", "MAX_APPS", "REFRESH", "RES_APP_SIZES", "RES_CHARTS",
        "SORT_NAME", "SORT_SIZE_A", "SORT_SIZE_D", "SETTINGS", "SETTINGS_LANG", "SETTINGS_LANG_CHINESE", "SETTINGS_LANG_ITALIAN",
        "SETTINGS_LANG_ENGLISH", "SETTINGS_ADVICE", "ERR_NO_ROOT", "TOT_DATA_SIZE", "TOT_INSTALL_SIZE", "TOT_APPS_SEL" };

    [Theory]
    [InlineData("EN", "English", "Italian", "Chinese")]
    [InlineData("IT", "Inglese", "Italiano", "Cinese")]
    [InlineData("CH", "英语", "意大利语", "中文")]
    public void Each_language_translates_every_key_the_page_asks_for(string language, string english, string italian, string chinese)
    {
        // Picks the manager the same way Program.Main does, so any code other than IT or CH falls
        // back to English.
        langMan langManager = language == "IT" ? new langMan_it() : language == "CH" ? (langMan)new langMan_ch() : new langMan_en();

        // The key is passed as the assertion message, so a failure names the key with no text.
        foreach (string key in Keys)
            Assert.False(string.IsNullOrWhiteSpace(langManager.Translate(key)), key);
        Assert.Equal(english, langManager.Translate("SETTINGS_LANG_ENGLISH"));
        Assert.Equal(italian, langManager.Translate("SETTINGS_LANG_ITALIAN"));
        Assert.Equal(chinese, langManager.Translate("SETTINGS_LANG_CHINESE"));
    }
}
