using System;
using System.Collections.Generic;
using System.Linq;
using ObriVan.Constants;
using ObriVan.Interfaces;
using ObriVan.Model;
using ObriVan.Resources;
using ObriVan.Services;
using ObriVan.View;
using ObriVan.ViewModel;
using Xamarin.Forms;

namespace ObriVan
{
    public partial class App : Application
    {
        /// <summary>
        /// Path of the catalog database, as the platform's IDBInterface creates it.
        /// </summary>
        public string DBPath { get; set; }

        /// <summary>
        /// What a tag held to the phone is for: read on the Home read tab, written on the write
        /// tab and on the Field Adjustable Luminaires page.
        /// </summary>
        public StaticClass.ReadWriteStatus CurrentStatus { get; set; }

        /// <summary>
        /// The settings to write, filled by the page that writes.
        /// </summary>
        public WriteNFCModel WriteData { get; set; } = new WriteNFCModel();

        private readonly PageService PageService = new PageService();

        /// <summary>
        /// Opens on the disclaimer until it has been accepted, then on Home.
        /// </summary>
        public App()
        {
            InitializeComponent();
            DBPath = DependencyService.Get<IDBInterface>().CreateConnection();
            MessagingCenter.Subscribe<object, INFCTag>(this, ProjectConstants.NFC_TAG, (sender, tag) => OnTagDiscovered(tag));

            bool isFreshStart = !Properties.TryGetValue(ProjectConstants.IS_FRESH_START, out object value) || (bool)value;
            MainPage = new NavigationPage(isFreshStart ? (Page)new DisclaimerPage() : new HomePage());
        }

        /// <summary>
        /// Reads the tag's static config, tune data and MDC buffer 0. MdcBuff0 stays null unless
        /// it holds a packet the app wrote (header 0x27 0x05).
        /// </summary>
        private static NFCTagBytes ReadTagBytes(INFCTag tag)
        {
            var mdcBuff0 = ReadPages(tag, ProjectConstants.MDC_BUFF_0_ADDRESS_1, 3);
            return new NFCTagBytes
            {
                StaticConfigData = ReadPages(tag, ProjectConstants.STATIC_CONFIG_PAGE_1, 2),
                TuneData = ReadPages(tag, ProjectConstants.MDC_TUNE_DATA_ADDRESS_1, 3),
                MdcBuff0 = mdcBuff0[0] == 0x27 && mdcBuff0[1] == 0x05 ? mdcBuff0 : null
            };
        }

        private static List<byte> ReadPages(INFCTag tag, int pageNo, int reads)
        {
            var bytes = new List<byte>();
            for (int i = 0; i < reads; i++)
            {
                bytes.AddRange(tag.ReadPages(pageNo + 4 * i));
            }
            return bytes;
        }

        private void OnTagDiscovered(INFCTag tag)
        {
            NFCTagBytes tagBytes;
            try
            {
                tagBytes = ReadTagBytes(tag);
            }
            catch (Exception)
            {
                Tell(false, AppResources.ERROR_READING_TAG);
                return;
            }
            WriteData.StaticConfigData = tagBytes.StaticConfigData;
            WriteData.MdcBuff0 = tagBytes.MdcBuff0;
            WriteData.TuneData = tagBytes.MdcBuff0 == null ? tagBytes.TuneData : null;

            switch (CurrentStatus)
            {
                case StaticClass.ReadWriteStatus.READ:
                    var home = (MainPage as NavigationPage)?.CurrentPage?.BindingContext as HomePageViewModel;
                    if (home != null && home.FnShowTagData(tagBytes))
                        Tell(true, AppResources.TAG_READ_SUCESS_MSG);
                    else
                        Tell(false, AppResources.MDC_NOT_SUPPORTED_CURRENTLY);
                    break;
                case StaticClass.ReadWriteStatus.WRITE:
                    WriteTag(tag, WriteData.IsWriteAllowed, WriteData.GetNFCWritePacket);
                    break;
                case StaticClass.ReadWriteStatus.FIELDLUMINAIRES:
                    WriteTag(tag, WriteData.IsLuminairesAllowed, WriteData.GetNFCLuminairesPacket);
                    break;
            }
        }

        /// <summary>
        /// Writes the packet page by page from MDC_WRITE_START_PAGE_NO when the check allows it.
        /// </summary>
        private void WriteTag(INFCTag tag, Func<WriteCheckModel> check, Func<byte[]> packet)
        {
            try
            {
                WriteCheckModel checkModel = check();
                if (!checkModel.IsAllowed)
                {
                    Tell(false, checkModel.Message);
                    return;
                }
                byte[] data = packet();
                for (int i = 0; i < data.Length; i += 4)
                {
                    tag.WritePage(ProjectConstants.MDC_WRITE_START_PAGE_NO + i / 4, data.Skip(i).Take(4).ToArray());
                }
                Tell(true, AppResources.TAG_WRITE_SUCESS_MSG);
            }
            catch (Exception)
            {
                Tell(false, AppResources.TAG_WRITE_ERROR_MSG);
            }
        }

        private void Tell(bool isSuccess, string message)
        {
            PageService.PlaySoundByName(isSuccess ? ProjectConstants.SUCCESS_SOUND : ProjectConstants.ERROR_SOUND);
            PageService.DisplayAlert(AppResources.ALERT, message, AppResources.OK);
        }
    }
}
