/*
 * Holds the UI strings for three languages, each looked up by a fixed key. The abstract base owns
 * one dictionary. Its constructor calls Init, which empties the dictionary and then calls the
 * subclass's fill, and fill registers each pair through AddWord. All three subclasses register the
 * same nineteen keys, so a caller can switch language by constructing a different subclass and
 * keep calling Translate with the same keys.
 */
using System.Collections.Generic;
namespace appSiege
{

    public abstract class langMan
    {
        /// <summary>
        /// An override must add each key only once per call, because AddWord throws on a duplicate
        /// key.
        /// </summary>
        protected abstract void fill();
        /// <summary>
        /// Key-to-text table, written only through AddWord and read only through Translate.
        /// </summary>
        private Dictionary<string, string> dic = new Dictionary<string, string>();

        /// <summary>
        /// fill is virtual, so the derived override runs here, before any derived constructor body.
        /// </summary>
        public langMan()
        {
            Init();
        }

        public void Init()
        {
            // Clearing first lets Init run again without re-adding the same keys and hitting the
            // duplicate-key exception.
            dic.Clear();
            fill();
        }

        protected void AddWord(string key, string value)
        {
            // Dictionary.Add throws ArgumentException if the key is already present.
            dic.Add(key, value);
        }

        public string Translate(string key)
        {
            // The indexer throws KeyNotFoundException for an unknown key, and there is no fallback
            // text.
            return dic[key];
        }

    }

    public class langMan_en : langMan
    {

        protected override void fill()
        {
            // The size labels end in ": " because a value is expected to follow them.
            AddWord("RES_DATA_SIZE", "Data size: ");
            AddWord("RES_INSTALL_SIZE", "Install size: ");
            AddWord("MAX_APPS", "max apps");
            AddWord("REFRESH", "refresh");
            AddWord("RES_APP_SIZES", "app sizes");
            AddWord("RES_CHARTS", "charts");
            AddWord("SORT_NAME", "Sort by name");
            AddWord("SORT_SIZE_A", "Sort by size (ASC)");
            AddWord("SORT_SIZE_D", "Sort by size (DESC)");
            AddWord("SETTINGS", "Settings");
            AddWord("SETTINGS_LANG", "Language");
            AddWord("SETTINGS_LANG_CHINESE", "Chinese");
            AddWord("SETTINGS_LANG_ITALIAN", "Italian");
            AddWord("SETTINGS_LANG_ENGLISH", "English");
            AddWord("SETTINGS_ADVICE", "Some settings will be applied when you restart the application");
            AddWord("ERR_NO_ROOT", "You have no root access!!\nUse a custom rom or trust this app from WP7RootTools");
            // The TOT_ values start with a space because the caller appends them directly after a
            // number.
            AddWord("TOT_DATA_SIZE", " total data size");
            AddWord("TOT_INSTALL_SIZE", " total install size");
            AddWord("TOT_APPS_SEL", " apps selected");

        }

    }

    /// <summary>
    /// Italian texts under the same keys as langMan_en.
    /// </summary>
    public class langMan_it : langMan
    {

        protected override void fill()
        {
            AddWord("RES_DATA_SIZE", "Dimensioni dati: ");
            AddWord("RES_INSTALL_SIZE", "Dimensioni installazione: ");
            AddWord("MAX_APPS", "max app");
            AddWord("REFRESH", "aggiorna");
            AddWord("RES_APP_SIZES", "dimensioni");
            AddWord("RES_CHARTS", "grafici");
            AddWord("SORT_NAME", "Ordina per nome");
            AddWord("SORT_SIZE_A", "Ordina per dimensione (ASC)");
            AddWord("SORT_SIZE_D", "Ordina per dimensione (DESC)");
            AddWord("SETTINGS", "Impostazioni");
            AddWord("SETTINGS_LANG", "Lingua");
            AddWord("SETTINGS_LANG_CHINESE", "Cinese");
            AddWord("SETTINGS_LANG_ITALIAN", "Italiano");
            AddWord("SETTINGS_LANG_ENGLISH", "Inglese");
            AddWord("SETTINGS_ADVICE", "Alcune impostazioni saranno attive al riavvio dell'applicazione");
            AddWord("ERR_NO_ROOT", "L'applicazione non ha privilegi di root!!\nUsa una rom sbloccata o autorizza l'applicazione da WP7RootTools");
            AddWord("TOT_DATA_SIZE", " dimensioni totali dati");
            AddWord("TOT_INSTALL_SIZE", " dimensioni totali installazione");
            AddWord("TOT_APPS_SEL", " app selezionate");
        }

    }

    /// <summary>
    /// Chinese texts under the same keys as langMan_en.
    /// </summary>
    public class langMan_ch : langMan
    {

        protected override void fill()
        {
            AddWord("RES_DATA_SIZE", "数据大小: ");
            AddWord("RES_INSTALL_SIZE", "安装大小: ");
            AddWord("MAX_APPS", "最大应用");
            AddWord("REFRESH", "刷新");
            AddWord("RES_APP_SIZES", "应用程序大小");
            AddWord("RES_CHARTS", "图表");
            AddWord("SORT_NAME", "按名称排序");
            AddWord("SORT_SIZE_A", "按大小排序(升序)");
            AddWord("SORT_SIZE_D", "按大小排序(降序)");
            AddWord("SETTINGS", "设置");
            AddWord("SETTINGS_LANG", "语言");
            AddWord("SETTINGS_LANG_CHINESE", "中文");
            AddWord("SETTINGS_LANG_ITALIAN", "意大利语");
            AddWord("SETTINGS_LANG_ENGLISH", "英语");
            AddWord("SETTINGS_ADVICE", "当你重启应用程序时，一些设置将被更改。");
            AddWord("ERR_NO_ROOT", "你没有获取Root权限!!\n请使用自定义ROM或者使用WP7RootTools信任这个应用。");
            AddWord("TOT_DATA_SIZE", "总共数据大小");
            AddWord("TOT_INSTALL_SIZE", " 总共安装大小");
            AddWord("TOT_APPS_SEL", " 个应用被选择");
        }

    }

}
