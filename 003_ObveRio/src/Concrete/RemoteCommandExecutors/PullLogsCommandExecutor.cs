/*
 * Serves the RetrieveLogs remote command: it stages the product log tree, 90 days of four Windows
 * event logs and the current shared settings as JSON in a temporary folder, zips that folder and
 * uploads the archive under the command's Id. Deleting the staging folder and zip file is
 * attempted in finally blocks once each exists, however the run ends.
 */
namespace ObveRio.Concrete.RemoteCommandExecutors
{
  using GarsaviaSharedCode.Abstract;
  using GarsaviaSharedCode.Abstract.WebComms;
  using GarsaviaSharedCode.Constants;
  using GarsaviaSharedCode.Models;
  using GarsaviaSharedCode.Models.RemoteCommands;
  using System;
  using System.Collections.Generic;
  using System.IO;
  using IFileOperations = GarsaviaSharedCode.Abstract.DotNetFramework.IFileOperations;
  using JsonConvert = Newtonsoft.Json.JsonConvert;

  public class PullLogsCommandExecutor : ObveRio.Concrete.RemoteCommandExecutors.Base.CommandExecutorBase
  {
    private readonly IGarsaviaApiClient apiClient;
    private readonly IFileOperations fileOperations;
    private readonly IWindowsEventLogExporter welExporter;
    private readonly IZipArchiveProvider archiver;

    //--------
    // Constructors
    //--------
    public PullLogsCommandExecutor(
      ILoggerService logger,
      IGarsaviaApiClient apiClient,
      IFileOperations fileOperations,
      IWindowsEventLogExporter welExporter,
      IZipArchiveProvider archiver,
      GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings.IReadOnlySharedSettingsProvider settingsProvider)
      : base(logger, settingsProvider)
    {
      this.apiClient = apiClient;
      this.fileOperations = fileOperations;
      this.welExporter = welExporter;
      this.archiver = archiver;
    }

    //--------
    // Execute
    //--------
    public override GarsaviaSharedCode.Models.RemoteCommands.RemoteCommandKind KindHandled => GarsaviaSharedCode.Models.RemoteCommands.RemoteCommandKind.RetrieveLogs;
    protected override void ExecuteInternal()
    {
      string tempDir = fileOperations.CreateTempDirectory();
      // Copy errors from CopyProductLogsToOutputFolder are not caught there, so they pass through
      // this finally, which still deletes the staging tree, and on to the caller.
      try
      {
        this.CopyProductLogsToOutputFolder(tempDir);
        this.ExportWindowsEventLogs(tempDir);
        this.ExportCurrentGarsaviaSettings(tempDir);

        // Each staging step returns quietly on cancellation, so this check is what actually stops
        // the run before an archive is built.
        if (this.CancelToken.IsCancellationRequested) //cancel check after a large operation
          return;

        // The archive path is obtained separately rather than built under tempDir, which is the
        // directory being compressed.
        string zipFile = fileOperations.CreateTempFile(allowWrite: true);
        // Nested so the zip file is deleted before the staging folder, and only once it has been
        // created.
        try
        {
          this.MakeZipArchive(sourceDir: tempDir, outputFile: zipFile);

          if (this.CancelToken.IsCancellationRequested) //cancel check after a large operation
            return;

          this.UploadZipToGarsaviaApi(filename: zipFile);
        }
        finally
        {
          fileOperations.TryDeleteFile(path: zipFile);
        }
      }
      finally
      {
        fileOperations.TryDeleteDirectory(path: tempDir, recursive: true);
      }
    }

    /// <summary>
    /// Mirrors the logs folder tree under outputDir; a cancellation mid-loop returns with only some
    /// files copied.
    /// </summary>
    private void CopyProductLogsToOutputFolder(string outputDir)
    {
      string[] allFiles = fileOperations.GetFiles(LocalStorage.LogsFolder, "*", System.IO.SearchOption.AllDirectories);

      this.Logger.Info(LogEventCategory.Undefined, LogEventFunctionalArea.PullLogsCommandExecutor, $"Copying {allFiles.Length} log file(s) to staging folder for zipping...");
      foreach (string sourceFile in allFiles)
      {
        if (this.CancelToken.IsCancellationRequested)
          return;

        // Removing LogsFolder's length plus one drops the folder prefix and its separator: if
        // LogsFolder is C:\Logs, C:\Logs\sub\a.log becomes sub\a.log and lands at
        // outputDir\sub\a.log; this relies on GetFiles returning paths that start with LogsFolder.
        string outputFilename = Path.Combine(outputDir, sourceFile.Remove(0, LocalStorage.LogsFolder.Length + 1));
        fileOperations.CreateDirectory(Path.GetDirectoryName(outputFilename));
        // No overwrite is needed because each source file maps to a distinct relative path under
        // outputDir.
        fileOperations.CopyFile(sourceFile, outputFilename, allowOverwrite: false);
      }
    }

    /// <summary>
    /// Writes into a WindowsEventLogs subfolder, checking the token before each of the four exports
    /// so cancellation skips the remaining ones.
    /// </summary>
    private void ExportWindowsEventLogs(string outputDir)
    {
      if (this.CancelToken.IsCancellationRequested)
        return;

      string destDir = Path.Combine(outputDir, "WindowsEventLogs");
      fileOperations.CreateDirectory(destDir);

      this.TryExportWindowsEventLog(logName: "Application", exportDir: destDir);

      if (this.CancelToken.IsCancellationRequested)
        return;

      this.TryExportWindowsEventLog(logName: "System", exportDir: destDir);

      if (this.CancelToken.IsCancellationRequested)
        return;

      this.TryExportWindowsEventLog(logName: "Directory Service", exportDir: destDir);

      if (this.CancelToken.IsCancellationRequested)
        return;

      this.TryExportWindowsEventLog(logName: "DFS Replication", exportDir: destDir);
    }

    /// <summary>
    /// A failed export is logged and swallowed, so one unreadable log leaves a gap in the archive
    /// instead of aborting the pull.
    /// </summary>
    private void TryExportWindowsEventLog(string logName, string exportDir)
    {
      try
      {
        this.Logger.Info(LogEventCategory.Undefined, LogEventFunctionalArea.PullLogsCommandExecutor, $"Exporting last 90 day(s) of Windows Event Log entries for \"{logName}\"...");
        // Spaces become underscores in the file name, so Directory Service exports to
        // WindowsEventLog_Directory_Service.evtx in exportDir.
        this.welExporter.ExportEventLog(logName: logName, numberOfDays: 90, exportFile: Path.Combine(exportDir, $"WindowsEventLog_{logName.Replace(' ', '_')}.evtx"));
      }
      catch (Exception e)
      {
        this.Logger.Error(LogEventCategory.Undefined, LogEventFunctionalArea.PullLogsCommandExecutor, e, $"Unable to export the {logName} Windows Event Log: {e.Message}");
      }
    }

    /// <summary>
    /// Exceptions from loading or serializing the settings are logged, not rethrown, so the pull
    /// goes on without the JSON file.
    /// </summary>
    private void ExportCurrentGarsaviaSettings(string outputDir)
    {
      if (this.CancelToken.IsCancellationRequested)
        return;

      try
      {
        //load current settings
        var settings = this.SettingsProvider.Load(null);

        // A null load result creates no Settings folder, leaving the archive without settings.
        if (settings != null)
        {
          //make folder for JSON files
          var settingsFolder = Path.Combine(outputDir, "Settings");
          this.fileOperations.CreateDirectory(settingsFolder);

          //save current E4AD settings
          var serializedSettings = JsonConvert.SerializeObject(settings, GarsaviaSharedCode.JsonHelpers.GetSerializerSettings(Newtonsoft.Json.Formatting.Indented));
          this.fileOperations.WriteAllText(Path.Combine(settingsFolder, $"GarsaviaForADSettings.json"), serializedSettings);
        }
      }
      catch (Exception e)
      {
        this.Logger.Error(LogEventCategory.Undefined, LogEventFunctionalArea.PullLogsCommandExecutor, e, $"Unable to export the current E4AD shared settings: {e.Message}");
      }
    }

    private void MakeZipArchive(string sourceDir, string outputFile)
    {
      this.archiver.CompressDirectory(sourceDir: sourceDir, destinationFile: outputFile, overwrite: false);
    }

    private void UploadZipToGarsaviaApi(string filename)
    {
      // Sends the archive under the command's Id and passes the stored token to the API client.
      this.apiClient.UploadLogFilesArchive(this.Command.Id, filename, this.CancelToken);
    }

  }
}
