/*
 * Builds the database, update and install folder paths under the app's internal files folder and,
 * when the system provides one, its external files folder. It prepares a folder for a deploy or an
 * update by creating it and then checking the free space on its storage root. The result is a
 * TryDeployOutput, which the Check methods turn into a message for the user. Options.DbPlace is
 * read on every access, so changing it moves ReferenceDbFileName and UserDbFileName to the other
 * folder at once.
 */
using System.IO;
using Android.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.DataBase
{
    /// <summary>
    /// Where the databases live: a database, an update and an install folder on the SD card (the
    /// app's external files folder) and the same three in internal storage. Options.DbPlace says
    /// which pair holds the databases.
    /// </summary>
    public static class DataBaseCommon
    {
        /// <summary>
        /// Both storage roots use the same three folder names, so the internal and external trees
        /// have the same layout.
        /// </summary>
        private const string DataBaseFolder = "database";
        private const string UpdateFolder = "update";
        private const string InstallFolder = "install";
        /// <summary>
        /// This value is both the free-space threshold for a first deploy and the figure shown in
        /// the deploy error message, so the two stay in step.
        /// </summary>
        private const int DeployMinFreeSpaceMb = 200;

        #region Folders and files

        private static string InternalRoot => Application.Context.FilesDir.AbsolutePath;

        /// <summary>
        /// GetExternalFilesDir(null) returns null when shared storage is unavailable, so every user
        /// of this property checks for null.
        /// </summary>
        private static string SDCardRoot => Application.Context.GetExternalFilesDir(null)?.AbsolutePath;

        public static string InternalDBFolderName => Path.Combine(InternalRoot, DataBaseFolder);
        public static string InternalUpdateFolderName => Path.Combine(InternalRoot, UpdateFolder);
        public static string InternalInstallFolderName => Path.Combine(InternalRoot, InstallFolder);
        /// <summary>
        /// With no external folder, the SD card names fall back to the internal root and then equal
        /// the internal names.
        /// </summary>
        public static string SDCardDBFolderName => Path.Combine(SDCardRoot ?? InternalRoot, DataBaseFolder);
        public static string SDCardUpdateFolderName => Path.Combine(SDCardRoot ?? InternalRoot, UpdateFolder);
        public static string SDCardInstallFolderName => Path.Combine(SDCardRoot ?? InternalRoot, InstallFolder);

        /// <summary>
        /// Any place other than dpIntStorage selects the SD card folder, which itself falls back to
        /// internal storage when there is no external folder.
        /// </summary>
        private static string DBFolderName => Options.DbPlace == DbDeployPlace.dpIntStorage ? InternalDBFolderName : SDCardDBFolderName;

        public static string ReferenceDbFileName => Path.Combine(DBFolderName, "CustomsReference.DB");
        public static string UserDbFileName => Path.Combine(DBFolderName, "UserData.DB");

        /// <summary>The storage root that holds a folder of ours, for its free space.</summary>
        public static string RootFolderName(string folderName) =>
            SDCardRoot != null && folderName.StartsWith(SDCardRoot) ? SDCardRoot : InternalRoot;

        #endregion

        #region Preparing a folder

        public static TryDeployOutput TryDeploySDCardDirectory()
        {
            // The SD card is checked before anything is created, so no folder is made on storage
            // that is missing.
            if (SDCardRoot == null || !Tools.IsSDCardAccessible())
                return TryDeployOutput.tdNoSdCard;
            return TryFolder(SDCardDBFolderName, SDCardRoot, DeployMinFreeSpaceMb, TryDeployOutput.tdNotEnoughSdCard);
        }

        public static TryDeployOutput TryDeployInternalDirectory() =>
            TryFolder(InternalDBFolderName, InternalRoot, DeployMinFreeSpaceMb, TryDeployOutput.tdNotEnoughInt);

        public static TryDeployOutput TryUpdateSDCardDirectory(int minFreeSpaceMb)
        {
            if (SDCardRoot == null || !Tools.IsSDCardAccessible())
                return TryDeployOutput.tdNoSdCard;
            return TryFolder(SDCardUpdateFolderName, SDCardRoot, minFreeSpaceMb, TryDeployOutput.tdNotEnoughSdCard);
        }

        public static TryDeployOutput TryUpdateInternalDirectory(int minFreeSpaceMb) =>
            TryFolder(InternalUpdateFolderName, InternalRoot, minFreeSpaceMb, TryDeployOutput.tdNotEnoughInt);

        /// <summary>
        /// The folder is created first and the free space is checked only afterwards, so the folder
        /// stays in place even when a not-enough value is returned. Each caller passes the
        /// not-enough value that matches its own storage.
        /// </summary>
        private static TryDeployOutput TryFolder(string folderName, string root, int minFreeSpaceMb, TryDeployOutput notEnough)
        {
            if (!CommonUtil.CreateDirectory(folderName))
                return TryDeployOutput.tdFailCreate;
            return Tools.IsEnoughSpace(root, minFreeSpaceMb) ? TryDeployOutput.tdOk : notEnough;
        }

        #endregion

        #region Messages

        /// <summary>
        /// The flags are tested in order, with creation failure first, so a value with tdFailCreate
        /// gets the create message even if a space flag is also set. Any other value, such as
        /// tdNoSdCard, gets the no-access message.
        /// </summary>
        public static string CheckTryDeployError(TryDeployOutput output)
        {
            if ((output & TryDeployOutput.tdFailCreate) != 0)
                return "Не удалось создать каталог базы данных!";
            if ((output & (TryDeployOutput.tdNotEnoughInt | TryDeployOutput.tdNotEnoughSdCard)) != 0)
                return $"Недостаточно памяти для установки базы данных (необходимо не менее {DeployMinFreeSpaceMb} Мб)!";
            return "Нет доступа к памяти устройства для установки базы данных!";
        }

        /// <summary>
        /// Only creation failure is singled out here; every other value gets the not-enough-space
        /// message with the caller's minimum.
        /// </summary>
        public static string CheckTryUpdateError(TryDeployOutput output, int minFreeSpaceMb) =>
            (output & TryDeployOutput.tdFailCreate) != 0
                ? "Не удалось создать каталог обновления базы данных"
                : $"Недостаточно памяти для обновления базы данных (необходимо не менее {minFreeSpaceMb} Мб)";

        /// <summary>
        /// Works like the update check, with download wording and the caller's minimum.
        /// </summary>
        public static string CheckTryDownloadError(TryDeployOutput output, int minFreeSpaceMb) =>
            (output & TryDeployOutput.tdFailCreate) != 0
                ? "Не удалось создать каталог для загрузки базы данных"
                : $"Недостаточно памяти для загрузки базы данных (необходимо не менее {minFreeSpaceMb} Мб)";

        #endregion
    }
}
