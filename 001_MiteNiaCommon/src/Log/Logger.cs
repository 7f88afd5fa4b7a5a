/*
 * Appends plain-text log entries to one file per day, in a separate folder for each layer under
 * the user profile. Each public method maps its LProjectEnum value to a folder through GetLogPath,
 * builds the day's file name and creates the folder and file if needed. It then appends a block
 * that opens with "[+] :" and the local time and date, and closes with a dashed line. The methods
 * differ only in the body they write: a message with an optional call stack, an exception's type,
 * message and stack, or an information message. The last two can also carry JSON data. Any
 * exception thrown while writing is caught and dropped, so logging never fails the caller.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace MiteNia.Common.Log
{
  using Exception = System.Exception;

  public static class Logger
  {
    /// <summary>
    /// Read on every access, so each path is rebuilt from the current user profile. The layer
    /// folders below add a two-level subfolder and a trailing backslash, so a file name can be
    /// appended directly.
    /// </summary>
    private static string _basePath => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\Mitenia\\Logs\\";
    private static string Paie_Entity_Folder => _basePath + "Paie\\Dal\\";
    private static string Paie_Service_Folder => _basePath + "Paie\\Service\\";
    private static string Paie_WPF_Folder => _basePath + "Paie\\WPF\\";
    private static string Gestion_Dal_Folder => _basePath + "Gestion\\Dal\\";
    private static string Gestion_Service_Folder => _basePath + "Gestion\\Service\\";
    private static string Gestion_WPF_Folder => _basePath + "Gestion\\WPF\\";


    /// <summary>
    /// Callers get a compiler warning pointing them to the exception overloads; the body still
    /// writes the entry.
    /// </summary>
    [Obsolete("Log exception not message")]
    public static void TraceLog(LProjectEnum project, string message, bool withStackTrace = true)
    {
      var folder = GetLogPath(project);

      try
      {
        // Month and day are not zero-padded: month 3, day 5 gives LOG_<year>_3_5.log, one file per
        // calendar day shared by all entries of that layer.
        string path = string.Format(folder + "LOG_{0}_{1}_{2}.log", DateTime.Today.Year,
                 DateTime.Today.Month, DateTime.Today.Day);
        if (!Directory.Exists(folder))
        {
          Directory.CreateDirectory(folder);
        }
        if (!File.Exists(path))
        {
          // File.Create returns an open stream; disposing it at once releases the handle before
          // AppendText opens the same file.
          File.Create(path).Dispose();
        }
        using (StreamWriter w = File.AppendText(path))
        {
          w.Write("\r\n[+] : ");
          w.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
          if (withStackTrace)
          {
            // Environment.StackTrace is captured here, so it includes the logger's own frames
            // above the caller's.
            w.WriteLine(" Method  :{0}", Environment.StackTrace);
          }
          w.WriteLine(" Message  :{0}", message);
          w.WriteLine("-------------------------------");
          w.Close();
          w.Dispose();
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Logs an exception caught in a layer that does not name itself; the payroll service by default.
    /// </summary>
    public static void TraceLog(this Exception ex, LProjectEnum project = LProjectEnum.PAIE_SERVICE)
    {
      // Resolves to the exception overload below, with no data.
      TraceLog(project, ex);
    }

    public static void TraceLog(LProjectEnum project, Exception ex, object data = null)
    {
      var folder = GetLogPath(project);

      try
      {
        string path = string.Format(folder + "LOG_{0}_{1}_{2}.log", DateTime.Today.Year,
                 DateTime.Today.Month, DateTime.Today.Day);
        if (!Directory.Exists(folder))
        {
          Directory.CreateDirectory(folder);
        }
        if (!File.Exists(path))
        {
          File.Create(path).Dispose();
        }
        using (StreamWriter w = File.AppendText(path))
        {
          w.Write("\r\n[+] : ");
          w.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
          w.WriteLine(" Type    : {0}", ex.GetType());
          w.WriteLine(" Message : {0}", ex.Message);
          w.WriteLine(" Stack   : {0}", ex.StackTrace);
          if (data != null)
          {
            // Data is serialized with Newtonsoft.Json default settings, which write it on one
            // line.
            w.WriteLine(" Data   : {0}", JsonConvert.SerializeObject(data));
          }
          w.WriteLine("-------------------------------");
          w.Close();
          w.Dispose();
        }
      }
      catch (Exception)
      {
      }
    }

    public static void LogInfo(LProjectEnum project, string message, object data = null)
    {
      var folder = GetLogPath(project);

      try
      {
        string path = string.Format(folder + "LOG_{0}_{1}_{2}.log", DateTime.Today.Year,
                 DateTime.Today.Month, DateTime.Today.Day);
        if (!Directory.Exists(folder))
        {
          Directory.CreateDirectory(folder);
        }
        if (!File.Exists(path))
        {
          File.Create(path).Dispose();
        }
        using (StreamWriter w = File.AppendText(path))
        {
          w.Write("\r\n[+] : ");
          w.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
          w.WriteLine(" Type    : Information");
          w.WriteLine(" Body    : {0}", message);
          if (data != null)
          {
            w.WriteLine(" Data   : {0}", JsonConvert.SerializeObject(data));
          }
          w.WriteLine("-------------------------------");
          w.Close();
          w.Dispose();
        }
      }
      catch (Exception)
      {
      }
    }

    private static string GetLogPath(LProjectEnum project)
    {
      switch (project)
      {
        case LProjectEnum.PAIE_DAL:
          return Paie_Entity_Folder;
        case LProjectEnum.PAIE_SERVICE:
          return Paie_Service_Folder;
        case LProjectEnum.PAIE_WPF:
          return Paie_WPF_Folder;
        case LProjectEnum.GESTION_DAL:
          return Gestion_Dal_Folder;
        case LProjectEnum.GESTION_SERVICE:
          return Gestion_Service_Folder;
        case LProjectEnum.GESTION_WPF:
          return Gestion_WPF_Folder;
        default:
          // An unmapped value gives null. The writers then throw on Directory.CreateDirectory
          // inside their try, so nothing is logged.
          return null;
      }
    }

  }
}
