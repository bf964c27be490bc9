// Plays the phone's part for the app's logic on the stand-in phone: what MainPage does when its page is loaded.
using System;
using appSiege;

namespace appSeige
{
    class Program
    {
        static int Main(string[] args)
        {
            // The language as MainPage.InitLanguage picks it from its LANGUAGE setting.
            string language = args.Length > 0 ? args[0] : "EN";
            // Any code other than "IT" or "CH", lowercase ones included, falls back to English.
            langMan langManager = language == "IT" ? new langMan_it() : language == "CH" ? (langMan)new langMan_ch() : new langMan_en();

            // Without PHONE_ROOT naming an existing folder, this exits with code 1 before listing
            // anything.
            if (!WP7RootToolsSDK.Environment.HasRootAccess())
            {
                Console.WriteLine(langManager.Translate("ERR_NO_ROOT"));
                return 1;
            }

            applicationList list = new applicationList();
            list.LanguageManager = langManager;
            list.Load();
            list.applications.Sort(new appComparer(SortingMethod.Asc));
            foreach (applicationData app in list.applications)
                Console.WriteLine(app.ApplicationName + " - " + app.DataSizeStr + " - " + app.InstallSizeStr);
            return 0;
        }
    }
}
