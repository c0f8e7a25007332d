// Stand-in for the job UI library's configuration cache: the users, groups, priorities and
// activity types of one job database, read once through its ConfigurationManager, and the current
// user (the system user's name is the job database's user name).
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.JTX;

namespace ESRI.ArcGIS.JTXUI
{
  public static class ConfigurationCache
  {
    static IJTXDatabase s_database;
    static List<IJTXUser> s_users;
    static List<IJTXUserGroup> s_groups;
    static List<IJTXPriority> s_priorities;
    static List<IJTXActivityType> s_activityTypes;

    public static bool IsInitialized { get { return s_database != null; } }

    internal static IJTXDatabase Database { get { return s_database; } }

    public static void InitializeCache(IJTXDatabase pDatabase)
    {
      IJTXConfiguration config = pDatabase.ConfigurationManager;
      s_users = Items(config.Users.Count, i => config.Users[i]);
      s_groups = Items(config.UserGroups.Count, i => config.UserGroups[i]);
      s_priorities = Items(config.Priorities.Count, i => config.Priorities[i]);
      s_activityTypes = Items(config.ActivityTypes.Count, i => config.ActivityTypes[i]);
      s_database = pDatabase;
    }

    static List<T> Items<T>(int count, Func<int, T> item)
    {
      return Enumerable.Range(0, count).Select(item).ToList();
    }

    static void CheckInitialized()
    {
      if (s_database == null)
        throw new InvalidOperationException("The configuration cache is not initialized");
    }

    /// <summary>The name of the user running the program; with b, prefixed by the domain.</summary>
    public static string GetCurrentSystemUser(bool b)
    {
      return b ? Environment.UserDomainName + "\\" + Environment.UserName : Environment.UserName;
    }

    public static IJTXUser GetCurrentJTXUser()
    {
      CheckInitialized();
      string name = GetCurrentSystemUser(false);
      return s_users.FirstOrDefault(u => string.Equals(u.UserName, name, StringComparison.OrdinalIgnoreCase));
    }

    public static bool HasPrivilege(string privilegeName)
    {
      IJTXUser user = GetCurrentJTXUser();
      return user != null && user.HasNamedPrivilege(privilegeName);
    }

    /// <summary>The privileges the current user holds (none for a user the database does not know).</summary>
    public static List<string> GetPrivileges()
    {
      IJTXUser user = GetCurrentJTXUser();
      return user == null ? new List<string>() : user.Privileges.ToList();
    }

    /// <summary>User name to full name, of every user.</summary>
    public static SortedList<string, string> GetUserList()
    {
      CheckInitialized();
      return UserList(s_users);
    }

    static SortedList<string, string> UserList(IEnumerable<IJTXUser> users)
    {
      var list = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);
      foreach (IJTXUser u in users)
        list[u.UserName] = u.FullName;
      return list;
    }

    public static string GetUsernameFromFullName(string fullName)
    {
      CheckInitialized();
      IJTXUser user = s_users.FirstOrDefault(u => u.FullName == fullName);
      return user == null ? fullName : user.UserName;
    }

    public static List<string> GetUserGroupList()
    {
      CheckInitialized();
      return s_groups.Select(g => g.Name).ToList();
    }

    static IEnumerable<IJTXUserGroup> MyGroups()
    {
      CheckInitialized();
      string me = GetCurrentSystemUser(false);
      return s_groups.Where(g => Members(g).Any(u => string.Equals(u.UserName, me, StringComparison.OrdinalIgnoreCase)));
    }

    static IEnumerable<IJTXUser> Members(IJTXUserGroup group)
    {
      IJTXUserSet users = group.Users;
      return Items(users.Count, i => users[i]);
    }

    public static List<string> GetMyGroups()
    {
      return MyGroups().Select(g => g.Name).ToList();
    }

    /// <summary>User name to full name, of every member of the current user's groups.</summary>
    public static SortedList<string, string> GetUsersInMyGroups()
    {
      return UserList(MyGroups().SelectMany(Members));
    }

    public static SortedList<string, string> GetUsersInUsersGroups()
    {
      return GetUsersInMyGroups();
    }

    /// <summary>Priorities by their value; of two with one value the first is kept.</summary>
    public static SortedList<int, IJTXPriority> GetPrioritiesSortedByPriority()
    {
      CheckInitialized();
      var list = new SortedList<int, IJTXPriority>();
      foreach (IJTXPriority p in s_priorities)
        if (!list.ContainsKey(p.Value))
          list.Add(p.Value, p);
      return list;
    }

    public static IJTXActivityType GetActivityType(string name)
    {
      CheckInitialized();
      return s_activityTypes.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    public static Dictionary<int, IJTXActivityType> GetActivityTypeIDs()
    {
      CheckInitialized();
      var ids = new Dictionary<int, IJTXActivityType>();
      foreach (IJTXActivityType a in s_activityTypes)
        ids[a.ID] = a;
      return ids;
    }

    /// <summary>The current user may edit the job when owning it, or when it is assigned to the user or to one of the user's groups.</summary>
    public static bool IsValidEditorOfJob(IJTXJob pJob)
    {
      string me = GetCurrentSystemUser(false);
      if (string.Equals(pJob.OwnedBy, me, StringComparison.OrdinalIgnoreCase))
        return true;
      switch (pJob.AssignedType)
      {
        case jtxAssignmentType.jtxAssignmentTypeUser:
          return string.Equals(pJob.AssignedTo, me, StringComparison.OrdinalIgnoreCase);
        case jtxAssignmentType.jtxAssignmentTypeGroup:
          return GetMyGroups().Contains(pJob.AssignedTo, StringComparer.OrdinalIgnoreCase);
        default:
          return false;
      }
    }
  }
}
