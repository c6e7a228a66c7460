/*
 * Collects the constants the app shares: display formats, the earliest dates the calculators
 * support, user-facing texts, the keys of intent extras and saved state, the tags of dialogs and
 * the data server's address. The server address is the only value worked out at run time;
 * everything else is fixed.
 */
using System;

namespace ru.meldenix.customs.handbook.Common
{
    public static class CommonConstants
    {
        #region Formats

        /// <summary>
        /// Day and month always take two digits, so the fifth day of the third month shows as
        /// 05.03, followed by the four-digit year; DateTimeFormat adds a 24-hour time with seconds.
        /// </summary>
        public const string DateFormat = "dd.MM.yyyy";
        public const string DateTimeFormat = "dd.MM.yyyy HH:mm:ss";
        /// <summary>
        /// The {0} placeholder takes the count of chosen items when the text is built with
        /// string.Format.
        /// </summary>
        public const string SelectedFmt = "Выбрано: {0}";
        public const string SelectedShortFmt = "{0}";
        public const string AddGoodsInfoTitleStyle = "<b>{0}</b>";

        #endregion

        #region Dates the calculators support (yyyyMMdd, as CommonUtil.DtoS writes them)

        /// <summary>
        /// Being fixed-width with the year first, strings of this form sort in the same order as
        /// the dates they stand for.
        /// </summary>
        public const string CustomsSupportFromDtoS = "20100101";
        public const string PersonalSupportFromDtoS = "20100701";

        #endregion

        #region Texts

        public const string CountryUnselected = "Не выбрана";
        public const string NeedUpdateRestart = "Загружена новая база данных. Перезапустите {0}, чтобы начать с ней работу";
        public const string PraxisCodeNotFound = "Для кода не найдены примеры декларирования";
        public const string TnvedNoteRoot = "TNVED_ROOT";

        #endregion

        #region Intent extras and saved state keys

        /// <summary>
        /// A value stored under one of these keys can be read back only with the same key, so the
        /// screen that writes it and the screen that reads it must both use these names.
        /// </summary>
        public const string SelectedIndexOption = "SelectedIndex";
        public const string TreeViewParentLevelOption = "TreeViewParentLevel";
        public const string TreeViewParentIndexOption = "TreeViewParentIndex";
        public const string TreeViewCaptionTitleOption = "TreeViewCaptionTitle";
        public const string TreeViewCaptionTextOption = "TreeViewCaptionText";
        public const string QueryTextKey = "QueryText";
        public const string CalculateRecordID = "CalculateRecordID";
        public const string CalculateClone = "CalculateClone";
        public const string NsiQualifierType = "NsiQualifierType";
        public const string NsiRecordId = "NsiRecordId";

        #endregion

        #region Dialog tags

        /// <summary>
        /// The tag is how a dialog still shown before recreation is found again, as
        /// ActivityTreeViewFabMenu does with DatepickerDialogTag.
        /// </summary>
        public const string CurrencyDialogTag = "currencyDialog";
        public const string DatepickerDialogTag = "datepickerDialog";
        public const string CurrencyCalcDialogTag = "currencyCalcDialog";
        public const string VersionNewsDialogTag = "versionNewsDialog";

        #endregion

        #region Other applications and the data server

        public const string LegislationAppId = "LEGISLATION_APP_ID";
        public const string PraxisAppId = "PRAXIS_APP_ID";

        /// <summary>
        /// The data server's address, from the HANDBOOK_SERVER setting of the environment.
        /// </summary>
        public static string ServerUrl
        {
            get
            {
                // The environment is read on every access, not cached; an unset or empty value
                // falls back to a local default.
                var url = Environment.GetEnvironmentVariable("HANDBOOK_SERVER");
                if (string.IsNullOrEmpty(url))
                    url = "http://127.0.0.1:5080/";
                // A trailing slash is added when it is missing, so a path appended to the result
                // needs no slash of its own.
                return url.EndsWith("/") ? url : url + "/";
            }
        }

        /// <summary>
        /// Both hosts resolve to the same server address.
        /// </summary>
        public static string TestMeltevelHost => ServerUrl;
        public static string TestDrbHost => ServerUrl;

        #endregion
    }
}
