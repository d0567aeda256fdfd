/*
 * Lists the video controllers from VideoControllersVM in VidList and shows a clicked or selected
 * controller's ToString text through ViewModel.ShowText. GetSearchResultData scans each controller
 * for a case-insensitive match and produces at most one result row per controller. Reflect selects
 * a result's controller in the list and scrolls to it. Exceptions in the two event handlers are
 * logged through ReportLogger, not shown to the user.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Welletec.GARVANEX.SystemDiagnostic;
using System.Windows.Input;
using System.Diagnostics;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    public partial class Hard_VideoControllers : UserControl, ISearched
    {
        public Hard_VideoControllers()
        {
            InitializeComponent();
            this.DataContext = App.Current.Services.GetService<VideoControllersVM>();
        }

        public VideoControllersVM ViewModel => (VideoControllersVM)this.DataContext;

        /// <summary>
        /// The clicked element's DataContext is expected to be a VideoControllerInfo. If it is not,
        /// the cast gives null, the ToString call throws, and the exception is logged as an error.
        /// </summary>
        private void VidTextItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ViewModel.ShowText = ((e.OriginalSource as FrameworkElement).DataContext as VideoControllerInfo).ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }

        /// <summary>
        /// When the selection is cleared, AddedItems is empty, so the indexer throws; this is
        /// logged and ShowText keeps its old text.
        /// </summary>
        private void VidListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ViewModel.ShowText = (e.AddedItems[0] as VideoControllerInfo).ToString();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", MessageTypes.Error);
            }
        }


        /// <summary>
        /// SearchPattern receives the upper-cased text. A controller is checked only when its whole
        /// ToString text contains the text. The first property whose header or string value matches
        /// then becomes the row, and the loop stops there.
        /// </summary>
        public SearchResultContainer GetSearchResultData(string text)
        {
            text = text.ToUpper();
            ViewModel.SearchPattern = text;

            SearchResultContainer container = new();

            foreach (VideoControllerInfo item in ViewModel.VideoControllers)
            {
                string itemStr = item.ToString();
                if (itemStr.ToUpper().Contains(text))
                {
                    bool totalFind = false;
                    PropertyList list = new(item, "Информация о видеоконтроллере");
                    foreach (PropertyData propertyData in list.Data)
                    {
                        if (propertyData.Header.ToUpper().Contains(text) || propertyData.StrValue.ToUpper().Contains(text))
                        {
                            totalFind = true;
                            container.Data.Add(new SearchResultRow(item, item.Name, item.DeviceID, "", propertyData.PropertyName, propertyData.Header, propertyData.StrValue));
                            break;
                        }
                    }

                    // When no single property's header or value contains the text, the row carries
                    // the controller's full text instead.
                    if (!totalFind)
                    {
                        if (!totalFind) container.Data.Add(new SearchResultRow(item, item.Name, item.DeviceID, "", nameof(VideoControllerInfo), "Информация о видеоконтроллере", itemStr));
                    }
                }
            }

            // Data1 and Data2 show the name and device ID passed to each row; the third value is
            // always empty.
            container.Renumeric();
            container.Data1Show = true;
            container.Header1 = "Видеоконтроллер";
            container.Data2Show = true;
            container.Header2 = "ID устройства";

            return container;
        }

        /// <summary>
        /// Only the list selection and scrolling depend on the row; a null row returns silently,
        /// and a row without context gets a message.
        /// </summary>
        public void Reflect(SearchResultRow row, string text = "")
        {
            if (row == null) return;
            if (row.TableRowContext == null)
            {
                MessageBox.Show("Строка потеряна");
                return;
            }


            try
            {
                VideoControllerInfo item = row.TableRowContext as VideoControllerInfo;
                VidList.SelectedItem = item;
                VidList.ScrollIntoView(item);
            }
            catch
            {
                MessageBox.Show("Не удалось перейти к найденому элементу");
            }
        }
    }
}
