/*
 * Collects from an Encompass session the details a license request needs. These are the client ID,
 * the top organization's name, the built-in admin account, the current user unless that user is
 * admin, and every user holding a persona named admin. The constructor does all the reads once. A
 * failure to read ClientID aborts construction, while a failure to read the company name is
 * ignored. Problems listing admins are shown as error alerts, but the object is still completed.
 */
using System;
using System.Collections.Generic;

using EllieMae.Encompass.BusinessObjects.Users;
using EllieMae.Encompass.Client;

namespace LoanMonitorPopup1
{
    internal class LicenseRequest {
        internal string OrderDetail = "";
        internal string ClientID = "";
        internal string CompanyName = "";
        internal string AdminName = "";
        internal string AdminEmail = "";
        internal string UserName = "";
        internal string UserEmail = "";
        /// <summary>
        /// Left null by the constructor; nothing here sets it.
        /// </summary>
        internal string LicenseKey = null;
        /// <summary>
        /// Keyed by UserID, so a later user with the same ID replaces the earlier entry.
        /// </summary>
        internal Dictionary<string, AdminInfo> Admins = new Dictionary<string, AdminInfo>();

        internal LicenseRequest(Session session) {
            try { this.ClientID = session.ClientID; }
            catch (Exception ex) { throw new Exception("Cannot read Encompass ClientID: " + ex.ToString()); }
            try {
                Organization org = session.Organizations.GetTopMostOrganization();
                this.CompanyName = org.Name;
            }
            catch {
            }

            // Not guarded by a try: if no user has the ID admin, GetUser returns null and reading
            // its names throws out of the constructor.
            EllieMae.Encompass.BusinessObjects.Users.User ad = session.Users.GetUser("admin");
            this.AdminName = ad.FirstName + " " + ad.LastName;
            this.AdminEmail = ad.Email;
            EllieMae.Encompass.BusinessObjects.Users.User a = session.UserInfo;
            // The comparison ignores case. When the current user is admin, UserName and UserEmail
            // stay "".
            if (string.Equals(a.UserID, "admin", StringComparison.OrdinalIgnoreCase) == false) {
                this.UserName = a.FirstName + " " + a.LastName;
                this.UserEmail = a.Email;
            }

            try {
                Admins = new Dictionary<string, AdminInfo>();
                EllieMae.Encompass.Collections.UserList lis = session.Users.GetAllUsers();
                foreach (EllieMae.Encompass.BusinessObjects.Users.User u in lis) {
                    if (u != null) {
                        if (HasPersona(u, "admin")) {
                            try {
                                AdminInfo kv = new AdminInfo();
                                kv.UserID = u.UserID;
                                kv.FullName = u.FirstName + " " + u.LastName;
                                kv.Email = u.Email;
                                kv.Personas = GetUserPersonaNames(u, " ");
                                Admins[kv.UserID] = kv;
                                // An admin whose email equals the current user's email supplies
                                // the UserName. Because UserEmail is "" when the current user is
                                // admin, any admin with an empty email then matches as well.
                                if (string.Equals(kv.Email, this.UserEmail, StringComparison.OrdinalIgnoreCase)) {
                                    this.UserName = kv.FullName;
                                }
                            }
                            catch (Exception ex) {
                                // A failure on one admin is reported, and the loop goes on to the
                                // next user.
                                Misc.showErrorAlert("Cannot check admin user: " + ex.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                Misc.showErrorAlert("Cannot check admin users: " + ex.ToString());
            }
        }

        /// <summary>
        /// Compares names lower-cased on both sides, so a persona named "Admin" matches "admin".
        /// </summary>
        internal static bool HasPersona(EllieMae.Encompass.BusinessObjects.Users.User user, string personaName) {
            personaName = personaName.ToLower();
            EllieMae.Encompass.BusinessObjects.Users.UserPersonas userPersonas = user.Personas;
            foreach (EllieMae.Encompass.BusinessObjects.Users.Persona p in userPersonas) {
                string name = p.Name.ToLower();
                if (string.Equals(name, personaName)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Joins the persona names in enumeration order. Personas "Admin" and "Loan Officer" with
        /// delim " " give "Admin Loan Officer", and a user with no personas gives "".
        /// </summary>
        internal static string GetUserPersonaNames(EllieMae.Encompass.BusinessObjects.Users.User user, string delim) {
            string names = "";
            EllieMae.Encompass.BusinessObjects.Users.UserPersonas userPersonas = user.Personas;
            foreach (EllieMae.Encompass.BusinessObjects.Users.Persona p in userPersonas) {
                if (names.Length > 0) {
                    names += delim;
                }
                names += p.Name;
            }
            return names;
        }

        internal class AdminInfo {
            internal string UserID = "";
            internal string FullName = "";
            internal string Email = "";
            internal string Personas = "";
        }
    }
}
