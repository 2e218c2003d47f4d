// Stand-in for the Encompass SDK's business objects (users, data objects, collections): only the
// members LoanMonitorPopup1 calls. Encompass itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.BusinessObjects.Users;

namespace EllieMae.Encompass.BusinessObjects
{
    public class DataObject
    {
        public DataObject(byte[] data) { Data = data; }

        public byte[] Data { get; private set; }
    }

    public class PersistentObjectEventArgs : EventArgs
    {
    }

    public delegate void PersistentObjectEventHandler(object sender, PersistentObjectEventArgs e);
}

namespace EllieMae.Encompass.BusinessObjects.Users
{
    public class User
    {
        public User(string userID, string firstName, string lastName, string email, params string[] personaNames)
        {
            UserID = userID;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            List<Persona> personas = new List<Persona>();
            foreach (string name in personaNames)
                personas.Add(new Persona(name));
            Personas = new UserPersonas(personas);
        }

        public string UserID { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string FullName { get { return FirstName + " " + LastName; } }
        public string Email { get; private set; }
        public UserPersonas Personas { get; private set; }
    }

    public class Persona
    {
        public Persona(string name) { Name = name; }

        public string Name { get; private set; }
    }

    public class UserPersonas : IEnumerable
    {
        private readonly List<Persona> personas;

        internal UserPersonas(List<Persona> personas) { this.personas = personas; }

        public IEnumerator GetEnumerator() { return personas.GetEnumerator(); }
    }

    public class Organization
    {
        public Organization(string name) { Name = name; }

        public string Name { get; private set; }
    }
}

namespace EllieMae.Encompass.Collections
{
    public class UserList : IEnumerable
    {
        private readonly List<User> users;

        internal UserList(IEnumerable<User> users) { this.users = new List<User>(users); }

        public IEnumerator GetEnumerator() { return users.GetEnumerator(); }
    }

    public class LoanLockList : IEnumerable
    {
        private readonly List<LoanLock> locks;

        internal LoanLockList(IEnumerable<LoanLock> locks) { this.locks = new List<LoanLock>(locks); }

        public int Count { get { return locks.Count; } }

        public LoanLock this[int index] { get { return locks[index]; } }

        public IEnumerator GetEnumerator() { return locks.GetEnumerator(); }
    }
}

namespace EllieMae.Encompass.ComponentModel
{
    /// <summary>Marks a class that Encompass constructs when it loads the plug-in.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
    }
}

// Namespaces LoanMonitorPopup1 imports without taking a type from them.
namespace EllieMae.Encompass.BusinessObjects.DataObjects
{
    internal class Placeholder
    {
    }
}

namespace EllieMae.Encompass.Reporting
{
    internal class Placeholder
    {
    }
}
