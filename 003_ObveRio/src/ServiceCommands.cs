/*
 * Holds four constant GUID strings, each named for a service command, so callers can refer to them
 * by name.
 */
namespace ObveRio {
    public static class ServiceCommands {
		public const string InitializeChangeNotify = "fdc9a847-2a28-4d32-afc7-ea412d22a4fb";
	    public const string PasswordFilter = "03fda3d8-c0d8-4de0-98d1-6b053a6f80f2";
		public const string ChangePasswordNotify = "c86fc8ca-2d77-452f-8f27-80c551774a53";
		public const string ReportTelemetry = "d68bd81f-9efa-486f-bd18-943de55c4f1a";
    }
}
