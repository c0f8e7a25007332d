// The start: does the hosts' part for the plug-in. It points the job-database settings at a copy of
// the demo in stubs/data, registers the plug-in's classes as COM registration would, and starts the
// map host or the catalog host stand-in.
//   Host.exe map|catalog [connection alias, default Demo]
using System;
using System.IO;
using ESRI.ArcGIS.JTX;

namespace Host
{
  static class Program
  {
    [STAThread]
    static int Main(string[] args)
    {
      if (args.Length < 1 || (args[0] != "map" && args[0] != "catalog"))
      {
        Console.Error.WriteLine("usage: Host.exe map|catalog [connection alias, default Demo]");
        return 2;
      }
      string alias = args.Length > 1 ? args[1] : "Demo";

      // A fresh copy at each start leaves the demo in the repository as it is. The job types'
      // template maps are read from <temp>/JobTracking/Templates/<id> and name the data as
      // ../../Demo/..., so the copy goes to <temp>/JobTracking/Demo. Other paths in the demo are
      // relative to the copy, which becomes the current, connection and jobs folder.
      string demo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "data");
      string work = Path.Combine(Path.GetTempPath(), "JobTracking", "Demo");
      if (Directory.Exists(work))
        Directory.Delete(work, true);
      Directory.CreateDirectory(work);
      foreach (string file in Directory.GetFiles(demo))
        File.Copy(file, Path.Combine(work, Path.GetFileName(file)));
      Environment.CurrentDirectory = work;
      Environment.SetEnvironmentVariable(JTXDatabaseConnectionManager.ConnectionFolderVariable, work);
      Environment.SetEnvironmentVariable(JTXDatabaseConnectionManager.ActiveDatabaseVariable, alias);
      Environment.SetEnvironmentVariable("JTX_JOBS_FOLDER", work);

      // The running user joins the demo's users, with the privileges of its editors and supervisors.
      var builder = new JTXDatabaseBuilder(JTXDatabaseConnectionManager.DatabasePath(alias));
      string user = Environment.UserName;
      if (builder.Database.ConfigurationManager.GetUser(user) == null)
      {
        builder.AddUser(user, user);
        builder.AddGroupMember("Editors", user);
        builder.AddGroupMember("Supervisors", user);
      }

      ESRI.ArcGIS.ADF.CATIDs.CategoryRegistry.RegisterAssembly(typeof(ESRI.ArcGIS.JTXExt.JTXExtension).Assembly);
      if (args[0] == "catalog")
      {
        new CatalogHost.CatalogApplication().Run();
        return 0;
      }
      var map = new Hosts.MapApplication(Path.Combine(work, "Demo.mxt"));
      foreach (string error in map.Errors)
        Console.Error.WriteLine(error);
      map.Run();
      return 0;
    }
  }
}
