using System;
using System.IO;

namespace Customexecution.Classes
{
    public abstract class Connection
    {
        
        public static string ELVELIAAutomationConnectionString
        {
            get
            {
                // ApplicationData is the per-user roaming folder, so each Windows user account
                // reads and writes its own copy under ELVELIAConnect.
                string programDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string dbFilePath = Path.Combine(programDataPath, "ELVELIAConnect", "ELVELIAAutomationdb.mdb");
                return "Provider=Microsoft.ACE.OLEDB.12.0;Data Source="
                       + dbFilePath
                       + ";Jet OLEDB:Database Password=YOUR_DB_PASSWORD;";
            }
        }
    }
}
