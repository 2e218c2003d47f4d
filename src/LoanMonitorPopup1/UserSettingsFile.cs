using System;
using System.IO;

using EllieMae.Encompass.BusinessObjects.Users;

namespace LoanMonitorPopup1
{
    /// <summary>
    /// A text file of the given name kept for one Encompass user in the application-data folder.
    /// </summary>
    internal class UserSettingsFile {
        private string path = "";

        internal UserSettingsFile(User user, string name) {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LoanMonitorPopup1", user.UserID);
            this.path = Path.Combine(folder, name);
        }

        internal bool Exists() {
            return File.Exists(this.path);
        }

        internal string GetData() {
            return Misc.readFile(this.path);
        }

        internal void SetData(string data) {
            Directory.CreateDirectory(Path.GetDirectoryName(this.path));
            Misc.writeFile(this.path, data);
        }
    }
}
