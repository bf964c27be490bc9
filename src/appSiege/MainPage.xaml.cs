/*
 * Drives the page that lists installed applications with their sizes, totals the ones the user
 * ticks, re-sorts the list and charts the largest ones. On construction, the stored language code
 * picks a langMan subclass whose strings label the controls, and the same instance is handed to
 * the applicationList. When the page loads and root access is present, a worker thread fills the
 * list. Each application reaches the ListBox through the dispatcher as it is found, and the
 * finished list is then sorted by name and bound as ItemsSource. Ticking an item's check box
 * updates three fields (selected count, summed data size and summed install size), which UpdateUI
 * renders.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using WP7RootToolsSDK;
using System.IO.IsolatedStorage;
using System.Threading;
using System.Collections.Generic;
using AmCharts.Windows.QuickCharts;
using System.Runtime.Serialization;
using appSiege;

namespace appSeige
{
    public partial class MainPage : PhoneApplicationPage
    {
        private langMan langManager;
        /// <summary>
        /// Running sums of DataSize and InstallSize over the checked entries, kept in step with
        /// appSel by AddAppToSelected and reset to zero by SelectZeroApp and MenuItem_Click.
        /// </summary>
        private long TotalDSize;
        private long TotalISize;
        /// <summary>
        /// Number of checked entries; as a short it holds at most 32767.
        /// </summary>
        private short appSel;

        /// <summary>
        /// Returns the same List instance the applicationList fills, not a copy.
        /// </summary>
        public List<applicationData> Data
        {
            get { return list.applications; }
        }

        private applicationList list = new applicationList();
        /// <summary>
        /// Stored language code: EN, IT or CH.
        /// </summary>
        private string language = "";

        // Constructor
        public MainPage()
        {
            InitializeComponent();
            // false, so the language picker is filled the first time the page is built.
            InitLanguage(false);
        }

        private void InitLanguage(bool skiplist)
        {
            // When no language is stored, English is stored as the default before the key is read.
            if (!IsolatedStorageSettings.ApplicationSettings.Contains("LANGUAGE") || IsolatedStorageSettings.ApplicationSettings["LANGUAGE"] == null)
            {
                IsolatedStorageSettings.ApplicationSettings.Add("LANGUAGE", "EN");
            }
            IsolatedStorageSettings.ApplicationSettings.Save();
            // Read after the default is saved, so the key is present when it is looked up.
            language = IsolatedStorageSettings.ApplicationSettings["LANGUAGE"].ToString();

            switch (language)
            {
                case "EN":
                    langManager = new langMan_en();
                    break;

                case "IT":
                    langManager = new langMan_it();
                    break;

                case "CH":
                    langManager = new langMan_ch();
                    break;

                // Any code other than EN, IT or CH also gets English strings.
                default:
                    langManager = new langMan_en();
                    break;
            }
            ApplyLanguages(skiplist);
            // Load runs later from PhoneApplicationPage_Loaded and passes this manager to each
            // entry it creates, so it has to be set by then.
            list.LanguageManager = langManager;
        }

        private void ApplyLanguages(bool skiplist)
        {
            pivot_title_size.Header = langManager.Translate("RES_APP_SIZES");
            pivot_title_charts.Header = langManager.Translate("RES_CHARTS");
            textBlock1.Text = langManager.Translate("MAX_APPS");
            button2.Content = langManager.Translate("REFRESH");
            SORT_NAME.Header = langManager.Translate("SORT_NAME");
            SORT_SIZE_ASC.Header = langManager.Translate("SORT_SIZE_A");
            SORT_SIZE_DESC.Header = langManager.Translate("SORT_SIZE_D");
            pivot_title_settings.Header = langManager.Translate("SETTINGS");
            textLanguage.Text = langManager.Translate("SETTINGS_LANG");
            textAdviceSett.Text = langManager.Translate("SETTINGS_ADVICE");
            // With skiplist true, the picker keeps its existing items and selection.
            if (!skiplist)
            {
                // The items are display names in the current language, which is why the selection
                // handler compares against translated names rather than codes.
                listLanguage.Items.Clear();
                listLanguage.Items.Add(langManager.Translate("SETTINGS_LANG_ENGLISH"));
                listLanguage.Items.Add(langManager.Translate("SETTINGS_LANG_CHINESE"));
                listLanguage.Items.Add(langManager.Translate("SETTINGS_LANG_ITALIAN"));

                // Selects the entry for the stored code so the picker shows the current language;
                // an unknown code shows English.
                switch (language)
                {
                    case "EN":
                        listLanguage.SelectedValue = langManager.Translate("SETTINGS_LANG_ENGLISH");
                        break;

                    case "IT":
                        listLanguage.SelectedValue = langManager.Translate("SETTINGS_LANG_ITALIAN");
                        break;

                    case "CH":
                        listLanguage.SelectedValue = langManager.Translate("SETTINGS_LANG_CHINESE");
                        break;

                    default:
                        listLanguage.SelectedValue = langManager.Translate("SETTINGS_LANG_ENGLISH");
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the chosen display name back to a code and persists it. langManager and the page
        /// texts are left as they are, so the choice shows only on the next construction of the
        /// page. A value that is neither the Italian nor the Chinese name, including no selection,
        /// stores EN.
        /// </summary>
        private void listLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((string)listLanguage.SelectedValue == langManager.Translate("SETTINGS_LANG_ITALIAN"))
            {
                IsolatedStorageSettings.ApplicationSettings["LANGUAGE"] = "IT";
            }
            else if ((string)listLanguage.SelectedValue == langManager.Translate("SETTINGS_LANG_CHINESE"))
            {
                IsolatedStorageSettings.ApplicationSettings["LANGUAGE"] = "CH";
            }
            else
            {
                IsolatedStorageSettings.ApplicationSettings["LANGUAGE"] = "EN";
            }
            IsolatedStorageSettings.ApplicationSettings.Save();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Without root access the page shows the translated error and starts no loading
            // thread, so the list stays empty.
            if (!WP7RootToolsSDK.Environment.HasRootAccess())
            {
                MessageBox.Show(langManager.Translate("ERR_NO_ROOT"));
                return;
            }

            // Loading runs off the UI thread; every control update it makes goes through the
            // dispatcher.
            Thread t = new Thread(LoadData);
            t.Start();
        }

        private void LoadData()
        {
            // Subscribed before Load so that each application found is shown while scanning
            // continues.
            list.ApplicationAdded += new applicationList.dApplicationAdded(list_ApplicationAdded);
            list.Load();
            // Sorted on the worker thread before the UI callback binds the list, so the bound
            // order is by name, ascending.
            list.applications.Sort(new appComparer(SortingMethod.Asc));
            Deployment.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The items added one by one during loading are cleared first, because a ListBox
                // cannot take an ItemsSource while its Items collection holds entries.
                SecondListBox.Items.Clear();
                SelectZeroApp();
                progressBar1.Visibility = System.Windows.Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// Creates apps.data in isolated storage and writes each application's
        /// DataContractSerializer XML one after another into that single stream, running on the UI
        /// thread.
        /// </summary>
        private void WriteListToFile()
        {
            Deployment.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                IsolatedStorageFileStream isfs = IsolatedStorageFile.GetUserStoreForApplication().CreateFile("apps.data");

                foreach (applicationData app in list.applications)
                {
                    DataContractSerializer ser = new DataContractSerializer(typeof(applicationData));
                    ser.WriteObject(isfs, app);
                }
                isfs.Close();
            }));
        }

        /// <summary>
        /// applicationList calls this on the loading thread; the item itself is added on the UI
        /// thread.
        /// </summary>
        void list_ApplicationAdded(applicationData data)
        {
            Deployment.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                SecondListBox.Items.Add(data);
            }));
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Keeps the ListBox selection in step with the check box. The container is null when
            // the item has no generated container, and then only the data and totals are updated.
            ListBoxItem myItem = SecondListBox.ItemContainerGenerator.ContainerFromItem((sender as CheckBox).DataContext) as ListBoxItem;
            if (myItem != null)
            {
                myItem.IsSelected = true;
            }
            ((applicationData)(sender as CheckBox).DataContext).IsChecked = true;
            // IsChecked is set first because AddAppToSelected decides between adding and
            // subtracting from it.
            AddAppToSelected(ref TotalDSize, ref TotalISize, ref appSel, (applicationData)(sender as CheckBox).DataContext);
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            ListBoxItem myItem = SecondListBox.ItemContainerGenerator.ContainerFromItem((sender as CheckBox).DataContext) as ListBoxItem;
            if (myItem != null)
            {
                myItem.IsSelected = false;
            }
            ((applicationData)(sender as CheckBox).DataContext).IsChecked = false;
            AddAppToSelected(ref TotalDSize, ref TotalISize, ref appSel, (applicationData)(sender as CheckBox).DataContext);
        }

        /// <summary>
        /// Example: checking an app with DataSize 1000 and InstallSize 5000 from an empty selection
        /// makes appSel 1 and the totals 1000 and 5000; unchecking it brings all three back to 0.
        /// The callers pass the page fields by ref, so the fields themselves change.
        /// </summary>
        private void AddAppToSelected(ref long TotalDSize, ref long TotalISize, ref short appSel, applicationData appData)
        {
            if (appData.IsChecked)
            {
                appSel++;
                TotalDSize += appData.DataSize;
                TotalISize += appData.InstallSize;
            }
            else
            {
                appSel--;
                TotalDSize -= appData.DataSize;
                TotalISize -= appData.InstallSize;
            }
            UpdateUI();
        }

        private void UpdateUI()
        {
            // With a selection, the list shrinks from 610 to 485 to leave room for the totals and
            // checkBox1. checkBox1 is shown ticked, and unticking it clears the whole selection
            // through checkBox1_Unchecked.
            if (appSel > 0)
            {
                SecondListBox.Height = 485;
                SecondListBox.Margin = new Thickness(0, 0, 0, 0);
                textTotalD.Text = applicationData.FormatSize(TotalDSize) + langManager.Translate("TOT_DATA_SIZE");
                textTotalI.Text = applicationData.FormatSize(TotalISize) + langManager.Translate("TOT_INSTALL_SIZE");
                textAppSel.Text = appSel + langManager.Translate("TOT_APPS_SEL");
                // Setting IsChecked here raises checkBox1_Checked, which does nothing.
                this.checkBox1.IsChecked = true;
                this.checkBox1.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                SecondListBox.Height = 610;
                SecondListBox.Margin = new Thickness(0, 0, 0, 0);
                textTotalD.Text = "";
                textTotalI.Text = "";
                textAppSel.Text = "";
                this.checkBox1.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Unchecks every entry, zeroes the counters and rebinds, so the list shows no ticks and
        /// UpdateUI hides the totals.
        /// </summary>
        private void SelectZeroApp()
        {
            TotalDSize = 0;
            TotalISize = 0;
            appSel = 0;
            foreach (applicationData entry in list.applications)
            {
                entry.IsChecked = false;
            }
            // List<T> raises no change notifications, so ItemsSource is set to null and back to
            // make the ListBox rebuild its items from the current order and IsChecked values.
            SecondListBox.ItemsSource = null;
            SecondListBox.ItemsSource = list.applications;
            UpdateUI();
        }

        private void checkBox1_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void checkBox1_Unchecked(object sender, RoutedEventArgs e)
        {
            SelectZeroApp();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            ContextMenu menu = Microsoft.Phone.Controls.ContextMenuService.GetContextMenu(button1);
            // The menu is opened only while its Parent is null.
            if (menu.Parent == null)
            {
                menu.IsOpen = true;

            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The counters are zeroed so that after re-sorting UpdateUI hides the totals.
            TotalDSize = 0;
            TotalISize = 0;
            appSel = 0;
            MenuItem it = (MenuItem)sender;
            // The clicked entry is identified by its Name. A sender matching none of the three
            // sort items leaves the order unchanged but still rebinds.
            if (it.Name == SORT_NAME.Name)
            {

                list.applications.Sort(new appComparer(SortingMethod.Asc));
            }

            if (it.Name == SORT_SIZE_ASC.Name)
                list.applications.Sort(new appComparerBySize(SortingMethod.Asc));

            if (it.Name == SORT_SIZE_DESC.Name)
                list.applications.Sort(new appComparerBySize(SortingMethod.Desc));
            ReBind();
            UpdateUI();
        }

        private void ReBind()
        {
            SecondListBox.ItemsSource = null;
            SecondListBox.ItemsSource = list.applications;
        }

        private void PivotItem_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {

            // Cleared first, so an invalid or negative max leaves the chart empty.
            pie1.DataSource = null;

            // Works on a copy so that size sorting and trimming do not change the order shown in
            // the ListBox.
            var l = new List<applicationData>(list.applications);
            int max;
            if (!int.TryParse(textMaxApps.Text, out max) || max < 0)
                return;

            // Example: with 10 applications and max 3, the copy is sorted largest first and cut to
            // the 3 largest. With fewer applications than max, the copy stays untrimmed in list
            // order. A max of 0 gives an empty chart.
            if (list.applications.Count >= max)
            {
                l.Sort(new appComparerBySize(SortingMethod.Desc));
                while (l.Count > max)
                    l.RemoveAt(l.Count - 1);
            }


            pie1.DataSource = l;
        }
    }
}
