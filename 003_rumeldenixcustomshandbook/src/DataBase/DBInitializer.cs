/*
 * Prepares the app's SQLite databases at startup on a background thread. When no database is
 * deployed it downloads and unpacks a fresh one; when an update package is queued it applies that
 * package; otherwise it only upgrades the schema and opens the existing database. Progress,
 * messages and completion go to an optional listener. Blocking yes/no prompts are shown on the UI
 * thread by a dialog fragment that returns its answer through a TaskCompletionSource held in
 * static fields. The nested web deploy class loops on connectivity checks, fetches a selector
 * list, an install descriptor XML and the archive, then verifies the archive checksum.
 */
using Android.OS;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Runtime;
using Android.Widget;
using Android.Net;
using AndroidX.Fragment.App;
using AndroidX.Core.App;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.SQLite;
using ru.meldenix.customs.handbook.Update;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.DataBase
{
	/// <summary>
	/// Registers itself on the application object when constructed and unregisters near the end of
	/// the Preprocessing thread on its normal paths.
	/// </summary>
	public class DBInitializer
	{
		/// <summary>
		/// Guards only the listener field, which the worker thread reads while the public setter
		/// may be called from another thread.
		/// </summary>
		private readonly object _syncRoot = new object();

		/// <summary>
		/// Marks a source path as an APK asset in Unpack. The prefix is stripped before
		/// AssetManager.Open, so "Assets/dbdeploy/Upgrade.zip" opens "dbdeploy/Upgrade.zip".
		/// </summary>
		private static readonly string _assetsFolderName = @"Assets" + Path.DirectorySeparatorChar;

		/// <summary>
		/// Only used to lengthen the status messages shown during download and unpacking.
		/// </summary>
		private readonly bool _largeScreen;
		private IDbDeployListener _dbDeployListener;

		public IDbDeployListener DbDeployListener
		{
			get { lock (_syncRoot) { return _dbDeployListener; } }
			set { lock (_syncRoot) { _dbDeployListener = value; } }
		}

		/// <summary>
		/// Application.Context must be an ApplicationCommon, or the cast throws.
		/// </summary>
		private ApplicationCommon AppCommon => (ApplicationCommon)Application.Context;

		private static GlobalObjs Globals => ApplicationCommon.Globals;

		public DBInitializer()
		{
			AppCommon.DbInitializer = this;
			DisplayMetrics metrics = AppCommon.Resources.DisplayMetrics;
			int width = metrics.WidthPixels;
			int height = metrics.HeightPixels;
			float density = metrics.Density;
			// Converts pixels to dp and compares the shorter side with 600. For example, 1200x1920
			// px at density 2 gives 600 dp, so the screen counts as large.
			_largeScreen = (Math.Min(width / density, height / density) >= 600);
		}

		/// <summary>
		/// Returns true when a deployment is needed. A recorded deploy place is reset to none if
		/// either the reference or the user database file is missing, so a partial install forces a
		/// fresh download.
		/// </summary>
		private static bool CheckNeedDeploy()
		{
			if (Options.DbPlace != DbDeployPlace.dpNone)
			{
				IEnumerable<string> dbList = new List<string> { DataBaseCommon.ReferenceDbFileName, DataBaseCommon.UserDbFileName };
				if (!dbList.All(File.Exists))
					Options.DbPlace = DbDeployPlace.dpNone;
			}
			return Options.DbPlace == DbDeployPlace.dpNone;
		}

		/// <summary>
		/// A null table info is treated as the column being absent.
		/// </summary>
		private static bool CheckIfColumnExists(SQLiteConnection conn, string tableName, string columnName)
		{
			List<SQLiteConnection.ColumnInfo> tableInfo = conn.GetTableInfo(tableName);
			return (tableInfo != null) && tableInfo.Exists(x => (x.Name == columnName));
		}

		/// <summary>
		/// Wraps an identifier in double quotes and doubles any quotes inside it, so a"b becomes
		/// "a""b" when spliced into SQL.
		/// </summary>
		private static string QuoteName(object name)
		{
			return "\"" + Convert.ToString(name).Replace("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// Applies in-place schema upgrades to the reference database. It adds two ExportDuty
		/// columns when they are missing. When no ecologdeposit table exists, it unpacks an upgrade
		/// script from assets into an update folder and runs it statement by statement. Any failure
		/// other than DbFaultException is swallowed, so startup continues with the old schema.
		/// </summary>
		private static void UpgradeDataBase()
		{
			try
			{
				SQLiteConnection conn = new SQLiteConnection(DataBaseCommon.ReferenceDbFileName, SQLiteOpenFlags.ReadWrite, false);
				try
				{
					// Both columns are added together, keyed on the presence of the first one
					// only.
					if (!CheckIfColumnExists(conn, "ExportDuty", "ApplyMinValue"))
					{
						try
						{
							conn.BeginTransaction();
							conn.CreateCommand(@"ALTER TABLE ExportDuty ADD COLUMN ApplyMinValue REAL").ExecuteNonQuery();
							conn.CreateCommand(@"ALTER TABLE ExportDuty ADD COLUMN ApplyMinSign INTEGER CHECK (ApplyMinSign is null or (ApplyMinSign in (0,1,2,3)))").ExecuteNonQuery();
						}
						catch
						{
							conn.Rollback();
							throw;
						}
						finally
						{
							conn.Commit();
						}
					}
					List<object[]> lste = conn.QueryUntyped("select count(*) from sqlite_master where type = 'table' and lower(name) = 'ecologdeposit'");
					if ((lste.Count > 1) && (Convert.ToInt16(lste[1][0]) == 0))
					{
						string directory;
						// Tries the SD card update folder first, then the internal one, passing
						// the same value 5 to both tries and to the error text. The flags from
						// both tries are OR-ed so the message can report both.
						TryDeployOutput e = DataBaseCommon.TryUpdateSDCardDirectory(5);
						if (e == TryDeployOutput.tdOk)
						{
							directory = DataBaseCommon.SDCardUpdateFolderName;
						}
						else
						{
							e |= DataBaseCommon.TryUpdateInternalDirectory(5);
							if ((e & TryDeployOutput.tdOk) == TryDeployOutput.tdOk)
							{
								directory = DataBaseCommon.InternalUpdateFolderName;
							}
							else
							{
								// When neither folder is usable, the failure text is stored in
								// options and the upgrade returns without throwing.
								Options.UpdateFailureMessage = DataBaseCommon.CheckTryUpdateError(e, 5);
								return;
							}
						}

						Unpack(directory, _assetsFolderName + "dbdeploy/Upgrade.zip", null);
						string fileName = Path.Combine(directory, "UpgradeScript.sql");
						if (File.Exists(fileName))
						{
							try
							{
								// The script is split on every ';', so a statement cannot itself
								// contain a semicolon. Blank fragments, such as the one after the
								// final ';', are skipped.
								foreach (string sql in File.ReadAllText(fileName).Split(';'))
								{
									if (!string.IsNullOrEmpty(sql.Trim()))
									{
										try
										{
											conn.BeginTransaction();
											conn.CreateCommand(sql.Trim()).ExecuteNonQuery();
										}
										catch
										{
											conn.Rollback();
											throw;
										}
										finally
										{
											conn.Commit();
										}
									}
								}
							}
							finally
							{
								// The extracted script is deleted even when a statement fails, so
								// a later start unpacks it again.
								File.Delete(fileName);
							}
						}
					}
				}
				finally
				{
					conn.Close();
				}
			}
			catch (DbFaultException)
			{
				throw;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Extracts every zip entry, read from assets or from a file path, into dbFolderName
		/// without overwriting. notTouch names one entry that is skipped when its file already
		/// exists. The whole archive is buffered in memory first, and any error is wrapped in
		/// DbFaultException.
		/// </summary>
		private static void Unpack(string dbFolderName, string source, string notTouch)
		{
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					// Both source kinds are copied into one MemoryStream so the same ZipArchive
					// code reads them, which holds the whole archive in RAM.
					if (source.StartsWith(_assetsFolderName, StringComparison.OrdinalIgnoreCase))
					{
						using (Stream asset = Application.Context.Assets.Open(source.Substring(_assetsFolderName.Length)))
						{
							asset.CopyTo(ms);
						}
					}
					else
					{
						using (FileStream fs = new FileStream(source, FileMode.Open, FileAccess.Read))
						{
							fs.CopyTo(ms);
						}
					}
					ms.Position = 0;
					using (ZipArchive archiver = new ZipArchive(ms, ZipArchiveMode.Read))
					{
						// basePath gets a trailing separator so the prefix test below rejects
						// sibling folders, such as /data/db2 when the base is /data/db.
						string basePath = Path.GetFullPath(string.IsNullOrEmpty(dbFolderName) ? "." : dbFolderName);
						if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
							basePath += Path.DirectorySeparatorChar;
						foreach (ZipArchiveEntry entry in archiver.Entries)
						{
							string fileName = Path.Combine(dbFolderName, entry.FullName);
							// Entries whose resolved path falls outside the target folder, such as
							// names containing ../, are skipped.
							if (!Path.GetFullPath(fileName).StartsWith(basePath, StringComparison.Ordinal))
								continue;
							// An entry is extracted unless its file already exists and its name
							// equals notTouch, compared case-insensitively. With notTouch
							// "UserData.DB", an existing UserData.DB is left alone while a missing
							// one is created.
							if (!File.Exists(fileName) || string.IsNullOrEmpty(notTouch) || !notTouch.Equals(entry.FullName, StringComparison.OrdinalIgnoreCase))
							{
								try
								{
									// With overwrite false, an already present file raises an
									// exception instead of being replaced.
									entry.ExtractToFile(fileName, false);
								}
								catch (Exception unpackException)
								{
									// Two specific HResult values are tolerated and the entry is
									// skipped. Any other extraction error aborts with the file
									// name in the message.
									if ((unpackException.HResult != -2147024809) && (unpackException.HResult != -2147024891))
										throw new DbFaultException("Ошибка распаковки файла {0} в каталог назначения (\"{1}\")!", fileName, unpackException.Message);
								}
							}
						}
					}
				}
			}
			catch (DbFaultException)
			{
				throw;
			}
			catch (Exception unpackDbException)
			{
				throw new DbFaultException("Ошибка распаковки базы данных в каталог назначения (\"{0}\")!", unpackDbException.Message);
			}
		}

		/// <summary>
		/// Blocks until the splash lock is released. The wait has no timeout only when a long wait
		/// is requested on API 23 or newer; otherwise it is capped at 400 ms.
		/// </summary>
		private void WaitOne(bool longTime)
		{
			if ((Globals.SplashLock != null) && !Globals.SplashLock.IsDisposed)
			{
				if (longTime && ((int)Build.VERSION.SdkInt >= 23))
					Globals.SplashLock.WaitOne();
				else
					Globals.SplashLock.WaitOne(400);
			}
		}

		/// <summary>
		/// Blocks the calling worker thread in DownloadDatabase. It repeats connection checks until
		/// one accepts or cancels, then downloads the selector, the install XML and the archive
		/// through the base class. It reports stage progress through the owner.
		/// </summary>
		private class WebDBDeploy : WebDBDeployCore
		{
			private const string CommonFirst = "Приложению для начала работы необходимо загрузить базу данных. ";
			private const string InstallDBMaintainFile = "InstallDatabase.xml";

			private enum WebDeployState
			{
				dsNone,
				ds404,
				dsWifi,
				dsOk,
				dsCancel
			}

			private DBInitializer _owner;
			/// <summary>
			/// Starts at dsNone, moves to ds404 (offline) or dsWifi (mobile data prompt), and ends
			/// at dsOk or dsCancel. The introductory message prefix is shown only while the state
			/// is still dsNone.
			/// </summary>
			private WebDeployState _deployState;
			private string _installName;
			private uint _installCrc;
			/// <summary>
			/// Index into ProgressValues, advanced as each stage completes. DownloadProgressChanged
			/// uses the previous entry as the base of the download range.
			/// </summary>
			private int _progressStep;
			private string _installFailureMessage;
			private string _installFailureHint = "Попробуйте перезапустить приложение";

			private static GlobalObjs Globals => ApplicationCommon.Globals;

			/// <summary>
			/// Progress reaches 1 after the connection check, 3 after the selector, and 5 before
			/// the archive. The download then adds up to 90 on top of 5, and the value reaches 100
			/// after the checksum check.
			/// </summary>
			private readonly int[] ProgressValues = { 1, 3, 5, 90, 100 };

			/// <summary>
			/// Primary and backup selector links; the backup is tried when the primary cannot be
			/// downloaded or read.
			/// </summary>
			private readonly string[] InstallSelectorLinks = new []
			{
				"lbtac8hk3k6itugl1stve/selector.txt?isxpifn8wb97vp58piqkyem57",
				"z03sa2faarke2ld1zahbs/selector_backup.txt?3higc2hczrptmmhbu11m0fkx5"
			};

			public WebDBDeploy(DBInitializer owner, string installFolderName)
			{
				_owner = owner;
				_installFolderName = installFolderName;
			}

			/// <summary>
			/// Returns the local archive path, or null if the user cancelled, the server was
			/// unreachable, or any download or check failed. Failures with a message are shown in a
			/// blocking alert before returning.
			/// </summary>
			public void DownloadDatabase(out string fullArchiveName)
			{
				fullArchiveName = null;
				// Each pass runs one connection check and then waits a second. The loop ends only
				// when a check sets dsOk or dsCancel, so an offline device keeps prompting.
				while ((_deployState != WebDeployState.dsOk) && (_deployState != WebDeployState.dsCancel))
				{
					CheckConnectionAsync().Wait();
					Thread.Sleep(1000);
				}
				if (_deployState == WebDeployState.dsCancel)
				{
					if (!string.IsNullOrEmpty(_installFailureMessage))
						_owner.AlertAsync(Resource.String.activity_info_caption, Resource.String.activity_info_ok, 0,
							_installFailureMessage + @" " + _installFailureHint);
					return;
				}

				_owner.ShowProgress(ProgressValues[_progressStep++]);

				// _doInstall is the shared success flag. RepeatDownload and the stages below clear
				// it on failure, and each later stage checks it first.
				_doInstall = true;
				_installFailureMessage = @"Ошибка при загрузке базы данных.";
				DelpoyDataBase();
				if (!_doInstall)
				{
					_owner.AlertAsync(Resource.String.activity_info_caption, Resource.String.activity_info_ok, 0,
						_installFailureMessage + @" " + _installFailureHint);
					return;
				}
				// A null local name from GetDnlFileName makes Path.Combine yield the folder path
				// itself.
				fullArchiveName = Path.Combine(_installFolderName, CommonUtil.GetDnlFileName(_installName) ?? string.Empty);
			}

			/// <summary>
			/// Runs one connection check on a pool thread. Without Wi-Fi, and unless mobile data
			/// was already accepted (dsWifi), it shows a blocking accept/deny alert, and deny
			/// cancels. Otherwise it pings the test host twice, three seconds apart, and cancels
			/// with a server error message if both pings fail.
			/// </summary>
			private Task CheckConnectionAsync()
			{
				return Task.Factory.StartNew(
					() =>
					{
						Connectivity ct = new Connectivity(_owner.AppCommon);
						if (!ct.IsConnected || !(ct.IsConnectedWifi || (_deployState == WebDeployState.dsWifi)))
						{
							int titleId;
							string msg;
							if (!ct.IsConnected)
							{
								titleId = Resource.String.activity_offline_caption;
								msg = (_deployState == WebDeployState.dsNone ? CommonFirst : string.Empty) +
										 @"Включите Wi-Fi чтобы продолжить";
								_deployState = WebDeployState.ds404;
							}
							else
							{
								titleId = Resource.String.activity_online_caption;
								// Hours 1 through 8 get the milder Wi-Fi suggestion; hour 0 and
								// later hours get the warning about unstable mobile internet.
								bool earlyTime = ((DateTime.Now.Hour > 0) && (DateTime.Now.Hour < 9));
								msg = (_deployState == WebDeployState.dsNone ? CommonFirst : string.Empty) +
										 (earlyTime
										 ? @"Рекомендуется включить Wi-Fi прежде чем продолжить"
										 : @"Мобильный интернет иногда работает нестабильно, рекомендуется включить Wi-Fi");
								_deployState = WebDeployState.dsWifi;
							}
							// Accepting leaves the state at ds404 or dsWifi, so the outer loop
							// checks again. After dsWifi, the next pass skips the prompt and goes
							// straight to the host check.
							if (!_owner.AlertAsync(titleId, Resource.String.activity_online_accept, Resource.String.activity_online_deny, msg))
							{
								_deployState = WebDeployState.dsCancel;
								return;
							}
						}
						else
						{
							if (Connectivity.IsHostReachable(CommonConstants.TestMeltevelHost))
							{
								_deployState = WebDeployState.dsOk;
								return;
							}
							Thread.Sleep(3000);
							if (Connectivity.IsHostReachable(CommonConstants.TestMeltevelHost))
							{
								_deployState = WebDeployState.dsOk;
								return;
							}
							_installFailureMessage = @"Не удалось установить соединение с сервером данных.";
							_installFailureHint = "Проверьте подключение и перезапустите приложение";
							_deployState = WebDeployState.dsCancel;
						}
					});
			}

			/// <summary>
			/// Runs the stages in order: selector and install XML, version check, archive,
			/// checksum. Whatever the outcome, the install XML and both selector files are deleted
			/// afterwards, while the archive stays for unpacking.
			/// </summary>
			private void DelpoyDataBase()
			{
				LoadDBInstallMaintain(InstallSelectorLinks[0]);
				// 3

				_owner.ShowProgress(ProgressValues[_progressStep++]);

				if (_doInstall)
				{
					ParseDBInstallMaintain();
					if (_doInstall && !string.IsNullOrEmpty(_installName))
					{
						// 5
						_owner.ShowProgress(ProgressValues[_progressStep++]);
						// Reports progress through DownloadProgressChanged while blocking this
						// worker thread until the download completes.
						DownloadAsync(_installName, 0, DownloadProgressChanged).Wait();
						if (_doInstall)
						{
							CheckFilesCrc().Wait();
							_owner.ShowProgress(ProgressValues[++_progressStep]);
						}
					}
				}
				string filename = Path.Combine(_installFolderName, InstallDBMaintainFile);
				if (File.Exists(filename))
					File.Delete(filename);

				foreach (string installSelectorLink in InstallSelectorLinks)
				{
					filename = Path.Combine(_installFolderName, CommonUtil.GetDnlFileName(installSelectorLink));
					if (File.Exists(filename))
						File.Delete(filename);
				}
			}

			/// <summary>
			/// Downloads a selector file and reads it as CRLF-separated entries. It then tries each
			/// non-empty entry in order until one download leaves _doInstall true. If every entry
			/// fails, _doInstall stays false.
			/// </summary>
			private void LoadDBInstallMaintain(string selector)
			{
				string localName = CommonUtil.FormDnlFileName(selector);
				DownloadAsync(localName, 0, null).Wait();
				// Falls back to the backup only when the primary link was the one tried.
				// _doInstall is reset first so the second download starts from a set flag.
				if (!_doInstall && (selector.Equals(InstallSelectorLinks[0])))
				{
					_doInstall = true;
					selector = InstallSelectorLinks[1];
					localName = CommonUtil.FormDnlFileName(selector);
					DownloadAsync(localName, 0, null).Wait();
				}
				if (_doInstall)
				{
					List<string> selects;
					try
					{
						selects = File.ReadAllText(Path.Combine(_installFolderName, CommonUtil.GetDnlFileName(localName)))
							.Split("\r\n").ToList();
					}
					catch
					{
						// A read failure of the primary selector file recurses with the backup
						// link. The recursion stops there, because the backup link takes the else
						// branch.
						if (selector.Equals(InstallSelectorLinks[0]))
							LoadDBInstallMaintain(InstallSelectorLinks[1]);
						else
							_doInstall = false;
						return;
					}
					if ((selects != null) && (selects.Count > 0))
						foreach (string select in selects)
						{
							if (!string.IsNullOrEmpty(select))
							{
								DownloadAsync(CommonUtil.FormDnlFileName(select), 0, null).Wait();
								if (_doInstall)
									break;
							}
						}
				}
			}

			/// <summary>
			/// Reads the downloaded install XML. Versions/VersionCode must not exceed the app's own
			/// version code, and Install/Path and Install/Crc give the archive name and its
			/// expected checksum. A missing Versions element or any parse error clears _doInstall.
			/// A missing or unparsable Crc leaves the checksum at 0, which skips the checksum
			/// check.
			/// </summary>
			private void ParseDBInstallMaintain()
			{
				try
				{
					XElement root = XDocument.Load(Path.Combine(_installFolderName, InstallDBMaintainFile)).Root;
					int versionCode;
					XElement element = root.Element("Versions");
					if (element != null)
						versionCode = int.Parse(element.Attribute("VersionCode").Value);
					else
					{
						_doInstall = false;
						return;
					}
					// A database that needs a newer app stops the install with a prompt to update
					// the app. For example, VersionCode 120 against an app at 115 triggers this.
					if (Globals.VersionCode < versionCode)
					{
						_installFailureMessage =
							$"Изменилась структура базы данных. Программа устарела и не может работать с новой структурой!";
						_installFailureHint = @"Обновите ее в Play Маркете" + Tools.AppGalleryPostMessage();
						_doInstall = false;
						return;
					}
					element = root.Element("Install");
					if (element != null)
					{
						// A null or empty resulting name makes DelpoyDataBase skip the archive
						// download.
						_installName = CommonUtil.FormDnlFileName(element.Attribute("Path")?.Value);
						string value = element.Attribute("Crc")?.Value;
						if (!string.IsNullOrEmpty(value))
							uint.TryParse(value, out _installCrc);
					}
				}
				catch
				{
					_doInstall = false;
				}
			}

			/// <summary>
			/// Compares the downloaded archive's checksum with the expected value; on mismatch the
			/// archive is deleted and _doInstall cleared. Nothing is checked when no checksum was
			/// given or the file is missing.
			/// </summary>
			private async Task CheckFilesCrc()
			{
				if (_installCrc != 0)
				{
					string fileName = Path.Combine(_installFolderName, CommonUtil.GetDnlFileName(_installName) ?? string.Empty);
					if (File.Exists(fileName))
					{
						uint crc = await CommonUtil.GetFileCrcAsync(fileName, 8388608);
						if (_installCrc != crc)
						{
							File.Delete(fileName);
							_installFailureMessage = @"Не совпадает контрольная сумма архива базы данных.";
							_doInstall = false;
						}
					}
				}
			}

			/// <summary>
			/// Retries a failed download only while the device is connected and the test host
			/// answers; otherwise the install is marked failed.
			/// </summary>
			protected override void RepeatDownload(string link, int attemp, DownloadProgressChangedEventHandler progressChanged)
			{
				using (Connectivity ct = new Connectivity(_owner.AppCommon))
				{
					if (ct.IsConnected && Connectivity.IsHostReachable(CommonConstants.TestMeltevelHost))
						DownloadAsync(link, attemp, progressChanged).Wait();
					else
						_doInstall = false;
				}
			}

			/// <summary>
			/// Maps received bytes onto the range that starts at the previous stage's value. With
			/// an unknown total or zero percent, bytes are scaled against a fixed 73400320 and
			/// capped there: 36700160 bytes gives 5 + round(0.5 * 90) = 50. With a known
			/// percentage, 40 gives 5 + 40 * 90 / 100 = 41.
			/// </summary>
			private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
			{
				if ((e.TotalBytesToReceive == -1) || (e.ProgressPercentage == 0))
				{
					int fileSize = 73400320;
					long received = e.BytesReceived;
					if (received > fileSize)
						received = fileSize;
					_owner.ShowProgress(ProgressValues[_progressStep - 1] + (int)Math.Round((double)received * ProgressValues[_progressStep] / fileSize));
				}
				else
					_owner.ShowProgress(ProgressValues[_progressStep - 1] + (e.ProgressPercentage * ProgressValues[_progressStep] / 100));
			}
		}

		/// <summary>
		/// Reads its content from the static bundle fields when the dialog is built, so
		/// CreateBundle must run before the fragment is added. A button whose id is 0 is not shown.
		/// </summary>
		private class AlertAsyncDialogFragment : DialogFragment
		{
			public static class AlertDialogBundle
			{
				public static int TitleId;
				public static int PositiveId;
				public static int NegativeId;
				public static string Message;
				public static TaskCompletionSource<bool> TaskCompletionSource;

				public static void CreateBundle(int titleId, int positiveId, int negativeId, string message, TaskCompletionSource<bool> tcs)
				{
					TitleId = titleId;
					PositiveId = positiveId;
					NegativeId = negativeId;
					Message = message;
					TaskCompletionSource = tcs;
				}

				/// <summary>
				/// Drops the message and completion source, leaving the three ids as they were.
				/// </summary>
				public static void ClearBundle()
				{
					Message = null;
					TaskCompletionSource = null;
				}
			}

			public override Dialog OnCreateDialog(Bundle savedInstanceState)
			{
				AlertDialog.Builder alert = new AlertDialog.Builder(Globals.CurrentActivity, Tools.AlertDialogColorTheme());
				alert.SetTitle(AlertDialogBundle.TitleId);
				alert.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
				alert.SetMessage(AlertDialogBundle.Message);
				if (AlertDialogBundle.PositiveId != 0)
					alert.SetPositiveButton(AlertDialogBundle.PositiveId, (sender, args) =>
					{
						AlertDialogBundle.TaskCompletionSource.TrySetResult(true);
					});
				if (AlertDialogBundle.NegativeId != 0)
					alert.SetNegativeButton(AlertDialogBundle.NegativeId, (sender, args) =>
					{
						AlertDialogBundle.TaskCompletionSource.TrySetResult(false);
					});
				// Neither the back key nor an outside touch closes the dialog, so only a button
				// press completes the task.
				alert.SetCancelable(false);
				Cancelable = false;
				return alert.Create();
			}
		}

		/// <summary>
		/// Shows a modal alert and blocks the caller until a button is pressed, returning true for
		/// the positive button. The caller must be a worker thread: on the UI thread, the wait
		/// below would block the thread that has to process the button press.
		/// </summary>
		private bool AlertAsync(int titleId, int positiveId, int negativeId, string message)
		{
			bool dialogIsPositive = false;
			using (AutoResetEvent dialogShown = new AutoResetEvent(false))
			{
				try
				{
					TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
					AlertAsyncDialogFragment.AlertDialogBundle.CreateBundle(titleId, positiveId, negativeId, message, tcs);

					Globals.CurrentActivity.RunOnUiThread(async () =>
					{
						(Globals.CurrentActivity as SimpleAppCompatActivity)?.SupportFragmentManager.BeginTransaction()
							.Add(new AlertAsyncDialogFragment(), "alertAsync")
							.CommitAllowingStateLoss();
						// The await releases the UI thread until a button completes tcs; then the
						// result is stored and the waiting worker is released.
						dialogIsPositive = await tcs.Task;
						dialogShown.Set();
					});
					dialogShown.WaitOne();
					return dialogIsPositive;
				}
				finally
				{
					// The bundle is cleared even if showing the dialog throws.
					AlertAsyncDialogFragment.AlertDialogBundle.ClearBundle();
				}
			}
		}

		/// <summary>
		/// Chooses the startup path on the calling thread, then does all the work on a new thread.
		/// The paths are a full deploy when nothing is deployed, applying a queued update package,
		/// or a plain upgrade and open. The update-in-progress notice and a cancelled download
		/// return early without unregistering the instance.
		/// </summary>
		public void Preprocessing()
		{
			string dbFolderName = null;
			bool needDeploy = CheckNeedDeploy();
			new Thread(() =>
				{
					TryDeployOutput tdo = default;
					if (needDeploy)
					{
						// The splash wait is unbounded only when a listener is set or an update
						// job id is recorded. The SD card folder is tried before internal storage,
						// and the result flags are OR-ed so the error text can name both.
						WaitOne((DbDeployListener != null) || (Options.UpdateJobLastId >= 0));
						tdo = DataBaseCommon.TryDeploySDCardDirectory();
						if (tdo == TryDeployOutput.tdOk)
							dbFolderName = DataBaseCommon.SDCardDBFolderName;
						else
						{
							tdo |= DataBaseCommon.TryDeployInternalDirectory();
							if ((tdo & TryDeployOutput.tdOk) == TryDeployOutput.tdOk)
								dbFolderName = DataBaseCommon.InternalDBFolderName;
						}
					}
					else if (!Options.DataBaseUpdateTask.IsEmpty)
					{
						WaitOne(false);
						// Each zip is assumed to need six times its size once unpacked. For
						// example, archives of 10 MB and 20 MB need 180 MB free.
						long sizeNeeded = 0;
						foreach (string s in Options.DataBaseUpdateTask.FileList)
						{
							if (Path.GetExtension(s).Equals(@".zip", StringComparison.OrdinalIgnoreCase))
								sizeNeeded += ((new FileInfo(Path.Combine(Options.DataBaseUpdateTask.FolderName, s)).Length) * 6);
						}
						if (sizeNeeded > 0)
						{
							// Integer division rounds down to whole megabytes.
							int sizeNeededInMb = (int)sizeNeeded / 1048576;
							if (Tools.IsEnoughSpace(DataBaseCommon.RootFolderName(Options.DataBaseUpdateTask.FolderName), sizeNeededInMb))
							{
								dbFolderName = Options.DataBaseUpdateTask.FolderName;
								tdo = TryDeployOutput.tdOk;
							}
							else
							{
								// When the queued folder lacks space, the other storage is tried,
								// keeping the not-enough flag for the error text.
								if (Options.DataBaseUpdateTask.FolderName == DataBaseCommon.SDCardUpdateFolderName)
								{
									tdo = TryDeployOutput.tdNotEnoughSdCard;
									tdo |= DataBaseCommon.TryUpdateInternalDirectory(sizeNeededInMb);
									if ((tdo & TryDeployOutput.tdOk) == TryDeployOutput.tdOk)
										dbFolderName = DataBaseCommon.InternalUpdateFolderName;
								}
								else
								{
									tdo = TryDeployOutput.tdNotEnoughInt;
									tdo |= DataBaseCommon.TryUpdateSDCardDirectory(sizeNeededInMb);
									if ((tdo & TryDeployOutput.tdOk) == TryDeployOutput.tdOk)
										dbFolderName = DataBaseCommon.SDCardUpdateFolderName;
								}
								if ((tdo & TryDeployOutput.tdOk) == 0)
								{
									// Even with no space anywhere, a package containing
									// CustomsReference.zip can still be applied by unpacking it
									// straight over the reference database. This case is marked by
									// tdUnzipToDeploy.
									if (Options.DataBaseUpdateTask.FileList.FirstOrDefault(x => x.Equals(Path.ChangeExtension("CustomsReference.DB", ".zip"), StringComparison.OrdinalIgnoreCase)) != null)
										tdo = TryDeployOutput.tdOk | TryDeployOutput.tdUnzipToDeploy;
									else
										Options.UpdateFailureMessage = DataBaseCommon.CheckTryUpdateError(tdo, sizeNeededInMb);
								}
							}
						}
					}
					else
					{
						WaitOne(false);
					}

					// DataBaseUpdateNow is set only for the duration of the update path below.
					if (Options.DataBaseUpdateNow)
					{
						AlertAsync(Resource.String.activity_info_caption, Resource.String.activity_info_ok, 0, "Выполняется обновление базы данных! Перезапустите приложение чуть позже");
						TaskCanceled();
						return;
					}

					if (needDeploy)
					{
						// With neither a listener nor an update job id, the deploy aborts with
						// UpdateFaultException after the pause.
						Thread.Sleep(1500);
						if ((DbDeployListener == null) && (Options.UpdateJobLastId < 0))
							throw new UpdateFaultException();
						if ((tdo & TryDeployOutput.tdOk) == 0)
							throw new DbFaultException(DataBaseCommon.CheckTryDeployError(tdo));

						string installFolderName = dbFolderName == DataBaseCommon.InternalDBFolderName
							? DataBaseCommon.InternalInstallFolderName
							: DataBaseCommon.SDCardInstallFolderName;
						// The install folder is emptied or created fresh, so leftovers from an
						// earlier attempt are not reused.
						if (Directory.Exists(installFolderName))
							CommonUtil.ClearDirectory(installFolderName, true);
						if (!CommonUtil.CreateDirectory(installFolderName))
							throw new DbFaultException(DataBaseCommon.CheckTryDeployError(TryDeployOutput.tdFailCreate));

						// Force kill is switched on for the download and off again before
						// unpacking, and percentages are shown only during the download.
						SetForceKill(true);
						StartProgress(true);
						ShowMessage(@"Загрузка архива" + (_largeScreen ? @" базы данных" : string.Empty));
						WebDBDeploy webDeploy = new WebDBDeploy(this, installFolderName);
						webDeploy.DownloadDatabase(out string fullArchiveName);

						// An empty archive name means the download was cancelled or failed, and
						// any failure message was already shown.
						if (string.IsNullOrEmpty(fullArchiveName))
						{
							TaskCanceled();
							return;
						}

						SetForceKill(false);
						StartProgress(false);
						ShowMessage(@"Распаковка архива" + (_largeScreen ? @" базы данных" : string.Empty));
						// An existing UserData.DB is kept. The deploy place is recorded only after
						// unpacking succeeds, so CheckNeedDeploy sees a finished install only
						// then.
						Unpack(dbFolderName, fullArchiveName, "UserData.DB");
						CommonUtil.ClearDirectory(installFolderName, true);
						Options.DbPlace = dbFolderName == DataBaseCommon.InternalDBFolderName ? DbDeployPlace.dpIntStorage : DbDeployPlace.dpExtStorage;
						UpgradeDataBase();
						Globals.OpenDataBase();
						TaskFinished();
						Options.DataBaseUpdateTask.Clear();
					}
					else if (!Options.DataBaseUpdateTask.IsEmpty && ((tdo & TryDeployOutput.tdOk) != 0))
					{
						// updateTime is true when there is neither a listener nor an update job
						// id. In that case the scheduled update job is cancelled during the work
						// and restarted in finally.
						if (DbDeployListener != null)
							Thread.Sleep(1500);
						StartProgress(false);
						ShowMessage(@"Обновление базы данных");
						bool updateTime = (DbDeployListener == null) && (Options.UpdateJobLastId < 0);
						Options.DataBaseUpdateNow = true;
						try
						{
							if (updateTime)
								UpdateCommon.CancelUpdateJob();
							bool hasUpdate;
							// The normal path deletes the old reference and update databases in
							// the target folder, unpacks every zip of the package there, upgrades
							// the schema and merges via UpdateDataBase. The tdUnzipToDeploy path
							// instead replaces the reference database file directly from
							// CustomsReference.zip.
							if ((tdo & TryDeployOutput.tdUnzipToDeploy) == 0)
							{
								//	Удаляем старые бд
								if (File.Exists(Path.Combine(dbFolderName, "CustomsReference.DB")))
									File.Delete(Path.Combine(dbFolderName, "CustomsReference.DB"));
								if (File.Exists(Path.Combine(dbFolderName, "Update.DB")))
									File.Delete(Path.Combine(dbFolderName, "Update.DB"));

								foreach (string s in Options.DataBaseUpdateTask.FileList)
								{
									if (Path.GetExtension(s).Equals(@".zip", StringComparison.OrdinalIgnoreCase))
									{
										try
										{
											Unpack(dbFolderName, Path.Combine(Options.DataBaseUpdateTask.FolderName, s), null);
										}
										catch
										{
											// A failed unpack drops the queued package, so the
											// next start does not retry it.
											Options.DataBaseUpdateTask.Clear();
											throw;
										}
									}
								}
								UpgradeDataBase();
								hasUpdate = UpdateDataBase(dbFolderName);
							}
							else
							{
								if (File.Exists(DataBaseCommon.ReferenceDbFileName))
									File.Delete(DataBaseCommon.ReferenceDbFileName);
								try
								{
									Unpack(Path.GetDirectoryName(DataBaseCommon.ReferenceDbFileName), Path.Combine(Options.DataBaseUpdateTask.FolderName, Path.ChangeExtension("CustomsReference.DB", ".zip")), null);
									hasUpdate = true;
								}
								catch
								{
									Options.DataBaseUpdateTask.Clear();
									throw;
								}
							}
							Options.DataBaseUpdateTask.Clear();
							// Dismisses notification 362 once the package is consumed.
							NotificationManagerCompat.From(AppCommon).Cancel(362);
							// Without an update, update-job mode raises UpdateFaultException.
							// Otherwise a missing reference database is fatal, and a present one
							// is kept with an error message shown.
							if (!hasUpdate)
							{
								if (updateTime)
									throw new UpdateFaultException();
								else if (!File.Exists(DataBaseCommon.ReferenceDbFileName))
									throw new Exception("База данных разрушена! Для переустановки перезапустите Справочник ВЭД");
								ShowMessage("Ошибка обновления!!!");
								Thread.Sleep(1500);
							}
							Options.ShowVersionNews = true;
							Globals.OpenDataBase();
							TaskFinished();
						}
						finally
						{
							// Runs on success and failure alike, so the running flag is cleared
							// and a cancelled update job is restarted.
							Options.DataBaseUpdateNow = false;
							if (updateTime)
								UpdateCommon.RunUpdateJob(true);
						}
					}
					else
					{
						// With no deploy and no usable package, only the schema upgrade and open
						// run.
						UpgradeDataBase();
						Globals.OpenDataBase();
						ShowAndGo();
					}
					AppCommon.DbInitializer = null;
					Options.CheckCustomsLocation(AppCommon);
				}).Start();
		}

		/// <summary>
		/// Installs the unpacked update from folderName. A full CustomsReference.DB replaces the
		/// reference database file; otherwise Update.DB is merged table by table, as listed in its
		/// updaterules table. Returns false only when one of the two databases cannot be opened,
		/// and true when neither file is present.
		/// </summary>
		private bool UpdateDataBase(string folderName)
		{
			if (File.Exists(Path.Combine(folderName, "CustomsReference.DB")))
			{
				if (File.Exists(DataBaseCommon.ReferenceDbFileName))
					File.Delete(DataBaseCommon.ReferenceDbFileName);
				CommonUtil.CopyFile(Path.Combine(folderName, "CustomsReference.DB"),
					DataBaseCommon.ReferenceDbFileName,
					8388608);
				File.Delete(Path.Combine(folderName, "CustomsReference.DB"));
				return true;
			}
			if (File.Exists(Path.Combine(folderName, "Update.DB")))
			{
				SQLiteConnection refDb, updDb;
				try
				{
					refDb = new SQLiteConnection(DataBaseCommon.ReferenceDbFileName, SQLiteOpenFlags.ReadWrite, false);
				}
				catch
				{
					// A reference database that cannot be opened is deleted along with the update
					// file.
					File.Delete(DataBaseCommon.ReferenceDbFileName);
					File.Delete(Path.Combine(folderName, "Update.DB"));
					return false;
				}
				try
				{
					updDb = new SQLiteConnection(Path.Combine(folderName, "Update.DB"), SQLiteOpenFlags.ReadOnly, false);
				}
				catch
				{
					refDb.Close();
					File.Delete(Path.Combine(folderName, "Update.DB"));
					return false;
				}
				try
				{
					refDb.Execute("attach database ? as updatedb", Path.Combine(folderName, "Update.DB"));
					List<object[]> list = updDb.QueryUntyped("select tablename from updaterules order by ordernumber");
					if (list.Count > 0)
						list.RemoveAt(0);
					// The current journal and synchronous modes are saved before journaling,
					// syncing and foreign key checks are turned off for the bulk copy. The finally
					// below restores them, falling back to synchronous=2 and WAL when a saved
					// value is missing.
					List<object[]> list_j = refDb.QueryUntyped("PRAGMA journal_mode");
					List<object[]> list_s = refDb.QueryUntyped("PRAGMA synchronous");
					refDb.QueryUntyped("PRAGMA journal_mode=OFF");
					refDb.Execute("PRAGMA synchronous=OFF");
					refDb.Execute("PRAGMA foreign_keys=OFF");
					try
					{
						foreach (object[] objs in list)
						{
							// Each listed table is emptied and refilled from the attached update
							// with select *, so both copies need the same column order; reindex
							// then rebuilds its indexes.
							string tableName = QuoteName(objs[0]);
							refDb.BeginTransaction();
							try
							{
								refDb.Execute($"delete from {tableName}");
								refDb.Execute($"insert into {tableName} select * from updatedb.{tableName}");
								refDb.Execute($"reindex {tableName}");
							}
							catch
							{
								refDb.Rollback();
								throw;
							}
							finally
							{
								refDb.Commit();
							}
						}

						refDb.BeginTransaction();
						try
						{
							// Only the Options rows with _id 1 and 2 are taken from the update;
							// any other rows stay as they are.
							refDb.Execute("delete from Options where _id=1 or _id=2");
							refDb.Execute("insert into Options select * from updatedb.Options " +
												"where _id=1 or _id=2");
						}
						catch
						{
							refDb.Rollback();
							throw;
						}
						finally
						{
							refDb.Commit();
						}
					}
					finally
					{
						refDb.Execute("PRAGMA foreign_keys=ON");
						if (list_s.Count > 1)
							refDb.Execute($"PRAGMA synchronous={list_s[1][0]}");
						else
							refDb.Execute("PRAGMA synchronous=2");
						if (list_j.Count > 1)
							refDb.QueryUntyped($"PRAGMA journal_mode={list_j[1][0]}");
						else
							refDb.QueryUntyped("PRAGMA journal_mode=WAL");
					}
				}
				finally
				{
					updDb.Close();
					refDb.Close();
					// The update file is deleted whether or not the merge succeeded.
					File.Delete(Path.Combine(folderName, "Update.DB"));
				}
			}
			return true;
		}

		private void StartProgress(bool showPercentage)
		{
			DbDeployListener?.OnStartProgress(showPercentage);
		}

		private void ShowProgress(int percentage)
		{
			DbDeployListener?.OnShowProgress(percentage);
		}

		private void ShowMessage(string message)
		{
			DbDeployListener?.OnShowMessage(message);
		}

		/// <summary>
		/// Called only on the plain startup path, where no deploy or update ran.
		/// </summary>
		private void ShowAndGo()
		{
			DbDeployListener?.OnShowAndGo();
		}

		private void TaskFinished()
		{
			DbDeployListener?.OnTaskFinished();
		}

		/// <summary>
		/// Like the other notifiers, these two do nothing when DbDeployListener is not set.
		/// </summary>
		private void SetForceKill(bool value)
		{
			DbDeployListener?.OnSetForceKill(value);
		}

		/// <summary>
		/// Called for the update-in-progress notice and for a cancelled download; in both cases
		/// Preprocessing returns without clearing the application's DbInitializer.
		/// </summary>
		private void TaskCanceled()
		{
			DbDeployListener?.OnTaskCanceled();
		}
	}
}
