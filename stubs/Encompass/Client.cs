// Stand-in for the Encompass SDK's client session (EllieMae.Encompass.Client): only the members
// LoanMonitorPopup1 calls, kept in memory. Encompass itself is not rebuilt.
using System;
using System.Collections.Generic;
using EllieMae.Encompass.BusinessObjects;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.BusinessObjects.Users;
using EllieMae.Encompass.Collections;

namespace EllieMae.Encompass.Client
{
    public class Session
    {
        public Session(string clientID, User userInfo, string companyName)
        {
            ClientID = clientID;
            UserInfo = userInfo;
            Users = new Users();
            Users.Add(userInfo);
            Organizations = new Organizations(companyName);
            DataExchange = new DataExchange();
            Loans = new LoanServices();
            LoanMonitor = new LoanMonitor();
        }

        public string ClientID { get; private set; }
        /// <summary>
        /// Returns the local machine's clock in this stub, whereas an Encompass session reports the
        /// server's time.
        /// </summary>
        public DateTime ServerTime { get { return DateTime.Now; } }
        public User UserInfo { get; private set; }
        public Users Users { get; private set; }
        public Organizations Organizations { get; private set; }
        public DataExchange DataExchange { get; private set; }
        public LoanServices Loans { get; private set; }
        public LoanMonitor LoanMonitor { get; private set; }
    }

    public class Users
    {
        private readonly List<User> users = new List<User>();

        public void Add(User user) { users.Add(user); }

        public User GetUser(string userID)
        {
            return users.Find(u => string.Equals(u.UserID, userID, StringComparison.OrdinalIgnoreCase));
        }

        public UserList GetAllUsers() { return new UserList(users); }
    }

    public class Organizations
    {
        private readonly Organization topMost;

        public Organizations(string companyName) { topMost = new Organization(companyName); }

        public Organization GetTopMostOrganization() { return topMost; }
    }

    /// <summary>Custom data objects stored on the server, here kept by name in memory.</summary>
    public class DataExchange
    {
        private readonly Dictionary<string, byte[]> objects = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public DataObject GetCustomDataObject(string name)
        {
            byte[] data;
            return objects.TryGetValue(name, out data) ? new DataObject(data) : null;
        }

        public void SaveCustomDataObject(string name, DataObject data) { objects[name] = data.Data; }
    }

    public class LoanServices
    {
        public LoanServices() { FieldDescriptors = new FieldDescriptors(); }

        public FieldDescriptors FieldDescriptors { get; private set; }
    }

    public enum LoanMonitorEventType { Locked, UnLocked, ToFolder }

    public class LoanMonitorEventArgs : EventArgs
    {
        public LoanMonitorEventArgs(LoanMonitorEventType type, LoanIdentity identity)
        {
            MonitorType = type;
            LoanIdentity = identity;
        }

        public LoanMonitorEventType MonitorType { get; private set; }
        public LoanIdentity LoanIdentity { get; private set; }
    }

    public delegate void LoanMonitorEventHandler(object sender, LoanMonitorEventArgs e);

    /// <summary>Reports lock, unlock and move events of every loan in the session.</summary>
    public class LoanMonitor
    {
        public event LoanMonitorEventHandler LoanMonitorEvent;

        internal void Raise(LoanMonitorEventType type, LoanIdentity identity)
        {
            LoanMonitorEventHandler handler = LoanMonitorEvent;
            if (handler != null)
                handler(this, new LoanMonitorEventArgs(type, identity));
        }
    }
}
