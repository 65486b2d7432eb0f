using System;
using System.IO;
using SpectDB;

namespace USBSpect.Tests
{
	/// <summary>
	/// Points the program's database settings at a fresh copy of the default database in the
	/// folder (as its Bellevex\BellevexDB.mdf) and loads the nuclide library from it.
	/// </summary>
	internal static class TestDatabase
	{
		public static void Create(string folder)
		{
			Directory.CreateDirectory(Path.Combine(folder, "Bellevex"));
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DefaultDB.mdf"), Path.Combine(folder, "Bellevex", "BellevexDB.mdf"));
			DB.SupportedDBVersion = 21;
			DB.DatabaseName = "BellevexDB";
			DB.ConnectionString = string.Format("Data Source=(LocalDb)\\BellevexSQLLocalDB; AttachDBFilename={0}\\bellevex\\BellevexDB.mdf; Integrated Security=SSPI;Connection Timeout=60;", folder);
			DB.Init(false);
			RadiationSourceDB.Instance.Load();
		}
	}
}
