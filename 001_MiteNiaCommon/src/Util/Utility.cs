/*
 * Independent static helpers that keep no state. They cover enum and dictionary conversions, WPF
 * message boxes, version and SQL script handling, machine identifiers, string parsing and French
 * number words. They also cover image and file handling, reflection-based change auditing and XML
 * serialization. GetVersionsSqlScript builds on GetVersionSqlScript, which reads from
 * GetAssemblyDirectory, and Compare relies on IsSimple and GetRealType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.IO;
using System.Reflection;
using System.Drawing.Imaging;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.Windows;

namespace MiteNia.Common.Util
{
  using Exception = System.Exception;

  public static class Utility
  {
    public static string EnumToString<T>(T value) {
        return value.ToString();
    }

    /// <summary>
    /// Converts by name: the source's ToString is parsed as a member of M, so a member named A in T
    /// maps to A in M. A null source gives default(M), and a name that M lacks makes Enum.Parse
    /// throw.
    /// </summary>
    public static M EnumToEnum<T, M>(this T From) {
        return From == null ? default(M) : (M)Enum.Parse(typeof(M), From.ToString());
    }

    /// <summary>
    /// True for a null list or one without any element.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> list)
    {
        return list == null || !list.Any();
    }

    /// <summary>
    /// True only when the dictionary exists and holds a non-null value for the key.
    /// </summary>
    public static bool Existe(this Dictionary<string, object> items, string key)
    {
        return items != null && items.ContainsKey(key) && items[key] != null;
    }

    /// <summary>
    /// A missing key or a null dictionary gives default(TModel). A stored value of another type
    /// throws InvalidCastException, and a stored null read as a value type throws
    /// NullReferenceException.
    /// </summary>
    public static TModel Get<TModel>(this Dictionary<string, object> items, string key)
    {
        if (items == null || !items.ContainsKey(key))
            return default(TModel);

        object val;
        items.TryGetValue(key, out val);
        return (TModel)val;
    }

    public static void Set(this Dictionary<string, object> items, string key, object obj)
    {
        // Adds or overwrites; a null dictionary is ignored.
        if (items != null)
            items[key] = obj;
    }

        /// <summary>
        /// With current set, the box is owned by the application's main window, which needs a
        /// running WPF Application; otherwise it has no owner.
        /// </summary>
        public static void AlerteSuccess(this string message, bool current=false)
        {
            if (current)
                MessageBox.Show(Application.Current.MainWindow,message, "Success", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            else
                MessageBox.Show(message, "Success", MessageBoxButton.OK, MessageBoxImage.Asterisk);           
        }

        public static void AlerteError(this string message, bool current = false)
        {
            if(current)
            MessageBox.Show(Application.Current.MainWindow, message, "Erreur", MessageBoxButton.OK, MessageBoxImage.Hand);
            else
                MessageBox.Show(message, "Erreur", MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        public static void AlerteWarnings(this string message, bool current = false)
        {
            if (current)
                MessageBox.Show(Application.Current.MainWindow, message, "Alerte", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            else
                MessageBox.Show(message, "Alerte", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// True only when the user answers Yes.
        /// </summary>
        public static bool AlerteQuestion(this string message, bool current = false)
        {
            if (current)
                return MessageBox.Show(Application.Current.MainWindow, message, "Question", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
            else
                return MessageBox.Show(message, "Question", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

    public static string GetAssemblyDirectory()
    {
      // CodeBase is a URI to this library's file; going through UriBuilder and unescaping turns,
      // for example, %20 back into spaces before the folder is taken.
      string codeBase = Assembly.GetExecutingAssembly().CodeBase;
      UriBuilder uri = new UriBuilder(codeBase);
      string path = Uri.UnescapeDataString(uri.Path);
      return Path.GetDirectoryName(path);
    }

    public static VersionEnum CompareVersions(string v1, string v2)
    {
      var version1 = new Version(v1);
      var version2 = new Version(v2);
      // Version compares component by component numerically, so 1.10 is above 1.2, and the
      // CompareTo result is cast straight to VersionEnum. Malformed strings make the Version
      // constructor throw.
      return (VersionEnum)version1.CompareTo(version2);
    }

    public static VersionEnum CompareVersions(Version version1, Version version2)
    {
      return (VersionEnum)version1.CompareTo(version2);
    }

    public static DbVersion GetDbVersion(string fileName)
    {
      DbVersion dbVersion = new DbVersion();

      string[] splites = fileName.Split('.');

      // Expects exactly four dot-separated parts: a name, a date with underscores, a version with
      // underscores, and an extension. Any other count gives null.
      if (splites.Length != 4)
        return null;

      string date = splites[1].Replace('_', '/');

      // For A.B.1_2_0.sql this gives 1.2.0; a version that does not parse throws instead of
      // returning null.
      string version = splites[2].Replace('_', '.');

      dbVersion.Path = fileName;

      DateTime currentDate;
      // A date that does not parse leaves Date at DateTime.MinValue.
      DateTime.TryParse(date, out currentDate);
      dbVersion.Date = currentDate;

      dbVersion.Version = new Version(version);
      return dbVersion;
    }

    public static string GetVersionSqlScript(this DbVersion version)
    {
      string script = string.Empty;

      // Scripts live in a DbScript folder beside this library, named by the Path taken from
      // GetDbVersion.
      script = System.IO.File.ReadAllText(Path.Combine(GetAssemblyDirectory(), "DbScript", version.Path));

      script += "\n";

      return script;
    }

    public static string GetVersionsSqlScript(this List<DbVersion> versionList)
    {
      string script = string.Empty;
      
      versionList.ForEach(a =>
      {
        // Each script, the first included, is preceded by a GO line, so two versions give "GO \n
        // <first>\nGO \n <second>\n" in list order. Tools such as sqlcmd treat GO as a batch
        // separator.
        script = script + "GO \n " + GetVersionSqlScript(a);
      });

      return script;
    }

    public static string GetUUID()
    {
      string uUID = string.Empty;

      // Queries WMI for the baseboard and returns the first object's serial number, or an empty
      // string when the query yields none.
      ManagementObjectSearcher searcher =
           new ManagementObjectSearcher("Select * From Win32_BaseBoard");

      foreach (ManagementObject queryObj in searcher.Get())
      {
        uUID = queryObj["SerialNumber"].ToString();
        break;
      }

      return uUID;
    }

    
    public static string GetUUIDV2()
        {
         string serialNumber;

        try
            {
                // Any exception from FingerPrint.GetIdentifier yields an empty string instead.
                serialNumber = FingerPrint.GetIdentifier();
            }
            catch(Exception)
            {
                serialNumber = string.Empty;
            }

           

        return serialNumber;
        }

    public static List<string> GetDirectoryFiles(string dir)
    {
      DirectoryInfo di = new DirectoryInfo(dir);
      // Only files directly in the folder, as bare names without paths; a missing folder throws
      // DirectoryNotFoundException.
      FileInfo[] rgFiles = di.GetFiles();
      return rgFiles?.Select(a => a.Name).ToList();
    }

    // Case insensitive contains - string extension
    public static bool CaseInsensitiveContains(this string text, string value,
                                                StringComparison stringComparison = StringComparison.CurrentCultureIgnoreCase)
    {
      // Null or empty text never contains anything. An empty value is found in any other text,
      // since IndexOf returns 0.
      if (string.IsNullOrEmpty(text))
        return false;

      return text.IndexOf(value, stringComparison) >= 0;
    }

    /// <summary>
    /// A failed parse leaves the out value at 0, so "abc" and "0" both give 0; parsing uses the
    /// current culture.
    /// </summary>
    public static int ToInt(this string str)
    {
      int value;
      Int32.TryParse(str, out value);
      return value;
    }

    /// <summary>
    /// Same rule: unparsable text gives 0.0, read with the current culture's decimal separator.
    /// </summary>
    public static double ToDouble(this string str)
    {
      double value;
      Double.TryParse(str, out value);
      return value;
    }

    /// <summary>
    /// Unparsable text gives DateTime.MinValue.
    /// </summary>
    public static DateTime ToDate(this string str)
    {
      DateTime value;
      DateTime.TryParse(str, out value);
      return value;
    }

    /// <summary>
    /// Writes the integer part in French words, three-digit group by group from milliards down; the
    /// fraction is dropped. Example: 1250 gives "mille deux cent cinquante ".
    /// </summary>
    public static string ToLettres(this double chiffre)
    {
      int _millier_millions_milliards;
      int _centaine_dizaine_unite;
      int _unite;
      int _chiffre;
      int _tranche;

      bool ajouter_et = false;
      string lettre = "";

      // The cast truncates toward zero; the loop then peels three-digit groups for milliards,
      // millions, thousands and units off this integer.
      _chiffre = (int)chiffre / 1;

      for (int _position = 1000000000; _position >= 1; _position /= 1000)
      {

        // For 1250 at position 1000 the group is 1; after the subtraction at the loop's end,
        // position 1 sees 250.
        _tranche = _chiffre / _position;
        if (_tranche != 0)
        {
          // Hundreds digit of the group; the two lines below take the tens and units, so 250
          // splits into 2, 5 and 0.
          _millier_millions_milliards = _tranche / 100;
          _centaine_dizaine_unite = (_tranche - (_millier_millions_milliards * 100)) / 10;
          _unite = _tranche - (_millier_millions_milliards * 100) - (_centaine_dizaine_unite * 10);

          switch (_millier_millions_milliards)
          {
            case 0:
              break;
            case 1:
              lettre = lettre + "cent ";
              break;
            case 2:
              // Cents takes its s only when nothing follows in the group: 200 gives "deux cents ",
              // 250 gives "deux cent ".
              if ((_centaine_dizaine_unite == 0) && (_unite == 0)) lettre = lettre + "deux cents ";
              else lettre = lettre + "deux cent ";
              break;
            case 3:
              if ((_centaine_dizaine_unite == 0) && (_unite == 0)) lettre = lettre + "trois cents ";
              else lettre = lettre + "trois cent ";
              break;
            case 4:
              if ((_centaine_dizaine_unite == 0) && (_unite == 0)) lettre = lettre + "quatre cents ";
              else lettre = lettre + "quatre cent ";
              break;
            case 5:
              if ((_centaine_dizaine_unite == 0) && (_unite == 0)) lettre = lettre + "cinq cents ";
              else lettre = lettre + "cinq cent ";
              break;
            case 6:
              if ((_centaine_dizaine_unite == 0) && (_unite == 0)) lettre = lettre + "six cents ";
              else lettre = lettre + "six cent ";
              break;
            case 7:
              if ((_centaine_dizaine_unite == 0) && (_unite == 0)) lettre = lettre + "sept cents ";
              else lettre = lettre + "sept cent ";
              break;
            case 8:
              if ((_centaine_dizaine_unite == 0) && (_unite == 0)) lettre = lettre + "huit cents ";
              else lettre = lettre + "huit cent ";

              break;
            case 9:
              if ((_centaine_dizaine_unite == 0) && (_unite == 0)) lettre = lettre + "neuf cents ";
              else lettre = lettre + "neuf cent ";
              break;
          }

          switch (_centaine_dizaine_unite)
          {
            case 0:
              break;
            // Tens 1, 7 and 9 set ajouter_et, which makes the units switch write the teen forms.
            // So 17 gives "dix-sept ", 75 gives "soixante quinze " and 90 gives "quatre-vingt dix
            // ".
            case 1:
              ajouter_et = true;
              break;
            case 2:
              lettre = lettre + "vingt ";
              break;
            case 3:
              lettre = lettre + "trente ";
              break;
            case 4:
              lettre = lettre + "quarante ";
              break;
            case 5:
              lettre = lettre + "cinquante ";
              break;
            case 6:
              lettre = lettre + "soixante ";
              break;
            case 7:
              ajouter_et = true;
              lettre = lettre + "soixante ";
              break;
            case 8:
              lettre = lettre + "quatre-vingt ";
              break;
            case 9:
              ajouter_et = true;
              lettre = lettre + "quatre-vingt ";
              break;
          }
          switch (_unite)
          {
            case 0:
              if (ajouter_et)
                lettre = lettre + "dix ";
              break;
            case 1:
              if (ajouter_et) lettre = lettre + "onze ";
              else if (!(_position == 1000 && _tranche == 1)) lettre = lettre + "un ";
              break;
            case 2:
              if (ajouter_et) lettre = lettre + "douze ";
              else lettre = lettre + "deux ";
              break;
            case 3:
              if (ajouter_et) lettre = lettre + "treize ";
              else lettre = lettre + "trois ";
              break;
            case 4:
              if (ajouter_et) lettre = lettre + "quatorze ";
              else lettre = lettre + "quatre ";
              break;
            case 5:
              if (ajouter_et) lettre = lettre + "quinze ";
              else lettre = lettre + "cinq ";
              break;
            case 6:
              if (ajouter_et) lettre = lettre + "seize ";
              else lettre = lettre + "six ";
              break;
            case 7:
              if (ajouter_et) lettre = lettre + "dix-sept ";
              else lettre = lettre + "sept ";
              break;
            case 8:
              if (ajouter_et) lettre = lettre + "dix-huit ";
              else lettre = lettre + "huit ";
              break;
            case 9:
              if (ajouter_et) lettre = lettre + "dix-neuf ";
              else lettre = lettre + "neuf ";
              break;
          }

          // Milliard and million take an s above 1; mille stays unchanged, so 3000 gives "trois
          // mille ".
          switch (_position)
          {
            case 1000000000:
              if (_tranche > 1) lettre = lettre + "milliards ";
              else lettre = lettre + "milliard ";
              break;
            case 1000000:
              if (_tranche > 1) lettre = lettre + "millions ";
              else lettre = lettre + "million ";
              break;
            case 1000:
              lettre = lettre + "mille ";
              break;
          }
        }

        // Removes the group just written and resets ajouter_et so the teen state does not carry
        // into the next group.
        _chiffre = _chiffre - (_tranche * _position);
        ajouter_et = false;
      }

      // When every group was 0, as for 0.7, the result is "zero "; every word, the last included,
      // ends with a space.
      if (lettre.Length == 0)
        lettre = lettre + "zero ";

      return lettre;
    }

    public static void SaveFileStream(string filePath, Stream stream)
    {
      try
      {
        // An existing file is deleted first, and the copy runs from the stream's current position
        // to its end.
        if (File.Exists(filePath))
        {
          File.Delete(filePath);
        }

        var outputStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
        stream.CopyTo(outputStream);
        outputStream.Dispose();
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    public static byte[] ImageToByteArray(string path)
    {
      byte[] byteArray;

      using (Image image = Image.FromFile(path))
      {
        using (MemoryStream ms = new MemoryStream())
        {
          // Saves in the image's own format (RawFormat) to memory and returns those bytes.
          image.Save(ms, image.RawFormat);
          byteArray = ms.ToArray();
        }
      }

      return byteArray;
    }

    public static string GetImageMimeType(string path)
    {
      string mimeType;
      using (Image image = Image.FromFile(path))
      {
        var fromat = image.RawFormat;
        // Picks the decoder whose format GUID matches the file's; First throws when no installed
        // decoder matches.
        ImageCodecInfo codec = ImageCodecInfo.GetImageDecoders().First(c => c.FormatID == fromat.Guid);
        mimeType = codec.MimeType;
      }

      return mimeType;
    }

    public static List<AuditItem> Compare<T>(T oldValue, T newValue) where T : class
    {
      // A null new value returns null, not an empty list. A null old value reads every old
      // property as null, so each non-null simple property is reported.
      if (newValue == null)
      {
        return null;
      }

      List<AuditItem> audits = new List<AuditItem>();
      Type type = typeof(T);
      // Only public properties of typeof(T) whose type IsSimple are compared, using object.Equals
      // on the boxed values. For example, an int? property going from 30 to null yields Type
      // "Int32", OldValue "30" and NewValue null.
      foreach (PropertyInfo pi in type.GetProperties())
      {
        if (IsSimple(pi.PropertyType))
        {
          object oldV = oldValue == null ? null : pi.GetValue(oldValue, null);
          object newV = pi.GetValue(newValue, null);
          if (!Equals(oldV, newV))
          {
            audits.Add(new AuditItem
            {
              Name = pi.Name,
              Type = GetRealType(pi.PropertyType)?.Name,
              OldValue = oldV == null ? null : oldV.ToString(),
              NewValue = newV == null ? null : newV.ToString()
            });
          }
        }
      }

      return audits;
    }

    public static bool IsSimple(Type type)
    {
      // Nullable<X> counts as simple when X does, so int? and DateTime? pass; Guid or a class does
      // not.
      if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
      {
        return IsSimple(type.GetGenericArguments()[0]);
      }

      return type.IsPrimitive || type.IsEnum || type.Equals(typeof(String)) ||
             type.Equals(typeof(DateTime)) || type.Equals(typeof(decimal));
    }

    public static Type GetRealType(Type type)
    {
      // Unwraps Nullable<X> to X, for example int? to Int32; other types are returned unchanged.
      if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
      {
        return type.GetGenericArguments()[0];
      }

      return type;
    }

    public static string Serialize<T>(this T value)
    {
      if (value == null)
      {
        return string.Empty;
      }

      // The serializer is built for the static type T, and properties marked XmlIgnore, such as
      // SMCredential.Password, are left out.
      var xs = new XmlSerializer(typeof(T));
      
      // StringWriter reports UTF-16, so the XML declaration written by XmlWriter names utf-16.
      var sw = new System.IO.StringWriter();
      using (XmlWriter writer = XmlWriter.Create(sw))
      {
        xs.Serialize(writer, value);
        return sw.ToString();
      }
    }

    public static T Deserialize<T>(this string xml)
    {
      // Null or empty text gives default(T); malformed XML makes XmlSerializer throw
      // InvalidOperationException.
      if (string.IsNullOrEmpty(xml))
      {
          return default(T);
      }
      var xs = new XmlSerializer(typeof(T));
     
      using (var reader = new System.IO.StringReader(xml))
      {
        return (T)xs.Deserialize(reader);
      }
    }
  }
}
