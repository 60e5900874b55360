namespace ObveRio.Concrete
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	using Abstract;
	using GarsaviaSharedCode.Abstract;
	using GarsaviaSharedCode.Abstract.DotNetFramework;
	using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
	using GarsaviaSharedCode.Models;

	public class FilterLogIngester : IFilterLogIngester
	{
		private const string RelativeLogFilename = "Garsavia\\Garsavia for Active Directory\\Logs\\GarsaviaFilter.txt";

		private readonly IFileOperations fileOperations;
		private readonly ILoggerService loggerService;
		private readonly IMachinePersistentSettings persistentSettings;
		private readonly IServiceHealthStatusReporter serviceHealthStatusReporter;
		private readonly IDateTimeProvider dateTimeProvider;

		private string filterLogFilename;

		public FilterLogIngester( IFileOperations fileOperations, ILoggerService loggerService,
			IMachinePersistentSettings persistentSettings, IServiceHealthStatusReporter serviceHealthStatusReporter,
			IDateTimeProvider dateTimeProvider )
		{
			this.fileOperations = fileOperations;
			this.loggerService = loggerService;
			this.persistentSettings = persistentSettings;
			this.serviceHealthStatusReporter = serviceHealthStatusReporter;
			this.dateTimeProvider = dateTimeProvider;
		}

		private string FilterLogFilename
		{
			get
			{
				if( string.IsNullOrWhiteSpace( filterLogFilename ) )
				{
					// Built on first use and cached; a path of only whitespace is rebuilt on the
					// next call.
					filterLogFilename = Path.Combine(
						Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ),
						RelativeLogFilename );
				}

				return filterLogFilename;
			}
		}

		public bool Ingest()
		{
			try
			{
				if( fileOperations.FileExists( FilterLogFilename ) )
				{
					loggerService.Debug( LogEventCategory.System, LogEventFunctionalArea.Driver,
						"Scanning for new filter errors..." );

					// copy it to a temp file, since we've seen any time the filter writes to
					// it's log, it locks the file against reading. We however do not want to
					// hold off the driver, so we'll copy it out so we won't conflict with
					// writes the driver might be making to this file
					var tempFile = fileOperations.CreateTempFile( false );

					try
					{
						fileOperations.CopyFile( FilterLogFilename, tempFile, true );

						using( var logFileStream = fileOperations.OpenFile( tempFile,
							FileMode.Open, FileAccess.Read ) )
						{
							using( var reader = new StreamReader( logFileStream ) )
							{
								var errors = new List<GarsaviaFilterDriverError>();

								// log entries have this format:

								// Log File : C:\ProgramData\Garsavia\Garsavia for Active Directory\Logs\GarsaviaFilter.txt
								// whitespaces :3.7.2019 1:44:50.209: GarsaviaFilter::InitSystem: Driver log start
								// whitespaces :3.7.2019 1:44:50.221: GarsaviaFilter::Filter_DriverEntry:     ChangePassword
								// whitespaces :3.7.2019 1:44:50.233: GarsaviaFilter::Filter_DriverEntry:     SetPassword
								// etc

								// note that an error might be logged like so, repeated on multiple lines, so we
								// any line that doesn't have a timestamp in it is just more text of the event
								// whitespaces :4.16.2019 9:29:18.000: GarsaviaFilter FAILURE Error occurred during Opening
								// whitespaces : el. Since threads exiting or errors/exceptions produced in threads
								// whitespaces : etc...

								// to avoid reporting the same errors again, we store the timestamp on each entry,
								// and keep track of the last time the filter log was saved. then we can tell which
								// lines after that time are new

								var eventTimestamp = DateTime.MinValue;
								// The text before the first timestamp is flushed with
								// DateTime.MinValue, which is never newer than the stored
								// timestamp, so it is never reported.
								var currentEntry = string.Empty;

								while( !reader.EndOfStream )
								{
									var line = reader.ReadLine()?.Trim();

									if( string.IsNullOrWhiteSpace( line ) )
									{
										continue;
									}

									// On success the timestamp and separator are cut from the
									// line, so only the message text is added to the entry.
									var readEventTimestamp = ExtractTimestamp( ref line );

									/*
									 * the current entry finished, and we're moving on the next one, which includes our
									 * timestamp
									 */
									if( readEventTimestamp != null )
									{
										// ProcessEntry uses the last timestamp of the PREVIOUS entry, NOT the current
										// timestamp
										// we need that, because the previously accumulated lines were accumulated as
										// they timestamped
										// so now we're onto the next one, and the written one is complete
										ProcessEntry( eventTimestamp, currentEntry, errors );

										currentEntry = string.Empty;
										eventTimestamp = readEventTimestamp.Value;
									}

									if( !string.IsNullOrWhiteSpace( currentEntry ) )
									{
										currentEntry += Environment.NewLine;
									}

									if( !string.IsNullOrWhiteSpace( line.Trim() ) )
									{
										currentEntry += line;
									}
								}

								if( !string.IsNullOrWhiteSpace( currentEntry ) )
								{
									ProcessEntry( eventTimestamp, currentEntry, errors );
								}

								// The last timestamp in the file is stored even when nothing is
								// reported, so entries seen in this pass are not reported in a
								// later one.
								persistentSettings.LastFilterEventTimestamp = eventTimestamp.ToUniversalTime();

								if( errors.Count > 0 )
								{
									// Only the five newest failures are reported; for example, 12
									// new failures give the 5 with the latest timestamps.
									var abridged = errors
										.OrderByDescending( x => x.Timestamp )
										.Take( 5 )
										.ToList();

									serviceHealthStatusReporter.ReportFilterErrors( abridged );
									return true;
								}
							}
						}
					}
					finally
					{
						fileOperations.DeleteFile( tempFile );
					}
				}
			}
			catch( Exception ex )
			{
				loggerService.Error( LogEventCategory.System, LogEventFunctionalArea.Driver, ex,
					"Failed to ingest filter log: " + ex.Message );
			}

			return false;
		}

		private void ProcessEntry( DateTime entryTimestamp, string entryText,
			List<GarsaviaFilterDriverError> entries )
		{
			var lookBackWindow = dateTimeProvider.UtcNow.AddHours( -24 );
			var entryTimestampUtc = entryTimestamp.ToUniversalTime();

			// Only entries newer than the previous scan count, and only when they contain
			// EXCEPTION or FAILURE and are less than 24 hours old.
			if( entryTimestampUtc > persistentSettings.LastFilterEventTimestamp )
			{
				var hasFailureMarker = entryText.Contains( "EXCEPTION" ) || entryText.Contains( "FAILURE" );

				if( hasFailureMarker )
				{
					if( entryTimestampUtc >= lookBackWindow )
					{
						entries.Add( new GarsaviaFilterDriverError
						{
							Timestamp = entryTimestamp,
							Text = entryText
						} );
					}
				}
			}
		}

		private DateTime? ExtractTimestamp( ref string line )
		{
			try
			{
				// we might need to extract the timestamp, if one is present, here's an example:
				// [leading whitespace]:4.16.2019 9:31:09.000: GarsaviaFilter FAILURE Error occurred during Opening
				//                    : el

				var components = line.Split( new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );

				// Entries look like ":4.16.2019 9:31:09.000: ...", where components[0] is the
				// leading colon with the month.day.year date and [1] the time.
				if( components.Length >= 3 )
				{
					var dateComponent = components[0].TrimStart( ':' );
					var dateComponents = dateComponent.Split( new[] { '.' }, StringSplitOptions.RemoveEmptyEntries );

					if( dateComponents.Length == 3 )
					{
						var month = int.Parse( dateComponents[0] );
						var day = int.Parse( dateComponents[1] );
						var year = int.Parse( dateComponents[2] );

						var timeComponent = components[1];
						var timeComponents = timeComponent.Split( new[] { ':' }, StringSplitOptions.RemoveEmptyEntries );

						// "9:31:09.000:" splits into hour, minute and "09.000"; the milliseconds
						// after the dot are dropped from the seconds part.
						if( timeComponents.Length == 3 )
						{
							var hour = int.Parse( timeComponents[0] );
							var minute = int.Parse( timeComponents[1] );
							var second = int.Parse( timeComponents[2].Split( '.' )[0] );

							// this is what the Filter writes, so no need to convert local to UTC here
							var currentEntryTimestamp = new DateTime( year, month, day, hour, minute, second,
								DateTimeKind.Local );

							// The +2 counts one separating space after each of the two parts;
							// this assumes single spaces between them.
							var remainingIndex = components[0].Length + components[1].Length + 2;
							line = line.Substring( remainingIndex );

							return currentEntryTimestamp;
						}
					}
				}
			}
			catch( Exception )
			{
				// ignored, we'll assume there was no timestamp, as is the case
				// for message continuation lines
			}

			return null;
		}
	}
}
