// Replaces Easy Save 2 (ES2), the save asset: a small working version with only the members the
// game's scripts use. Paths are relative to Application.persistentDataPath; "folder/file?tag=name"
// keeps one tagged value inside a tag file. A tag file is UTF-8 text, one line per tag:
//   name <TAB> type <TAB> mode <TAB> base64
// where type is the value's .NET type name ("null" for a null value), mode is "p" (plain) or
// "e" (AES-256-CBC, key from Rfc2898DeriveBytes over the settings' password; the base64 holds
// the 16-byte IV and then the cipher text). Tag names stay readable without the password.
// SaveRaw/LoadRaw keep bytes as they are; SaveImage/LoadImage keep a Texture2D as
// "ES2IMG1", width, height and then r, g, b, a floats per pixel (GetPixels order).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>How ES2 stores a value: encrypted with a password, or plain.</summary>
public class ES2Settings
{
    public bool encrypt;
    public string encryptionPassword = "";
}

/// <summary>Saves and loads tagged values, raw bytes and images under Application.persistentDataPath.</summary>
public static class ES2
{
    static readonly object sync = new object();
    static readonly Dictionary<string, byte[]> keys = new Dictionary<string, byte[]>();
    static readonly byte[] salt = Encoding.UTF8.GetBytes("ES2 stand-in salt");
    const string Magic = "ES2:";

    class Entry { public string Name, Type, Mode, Data; }

    // ---- values -------------------------------------------------------------------------------

    public static void Save<T>(T value, string path, ES2Settings settings)
    {
        string tag, file = Resolve(path, out tag);
        if (tag.IndexOfAny(new[] { '\t', '\r', '\n' }) >= 0) throw new ArgumentException("ES2: bad tag name '" + tag + "'");
        object v = value;
        string text = v == null ? "" : v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture)
            : v is double ? ((double)v).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
        bool enc = settings != null && settings.encrypt;
        byte[] data = Encoding.UTF8.GetBytes(text);
        var entry = new Entry { Name = tag, Type = value == null ? "null" : typeof(T).FullName, Mode = enc ? "e" : "p",
                                Data = Convert.ToBase64String(enc ? Encrypt(data, settings.encryptionPassword) : data) };
        lock (sync)
        {
            List<Entry> entries = File.Exists(file) ? Read(file) : new List<Entry>();
            int i = entries.FindIndex(e => e.Name == tag);
            if (i >= 0) entries[i] = entry; else entries.Add(entry);
            Write(file, entries);
        }
    }


    /// <summary>Throws when the file or tag is missing, the type differs or the password is wrong.</summary>
    public static T Load<T>(string path, ES2Settings settings)
    {
        string tag, file = Resolve(path, out tag);
        Entry entry;
        lock (sync)
        {
            if (!File.Exists(file)) throw new FileNotFoundException("ES2: no file " + path, file);
            entry = Read(file).FirstOrDefault(e => e.Name == tag);
        }
        if (entry == null) throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + path);
        if (entry.Type == "null" && default(T) == null) return default(T);
        if (entry.Type != typeof(T).FullName) throw new InvalidCastException("ES2: tag '" + tag + "' holds " + entry.Type + ", not " + typeof(T).FullName);
        byte[] data = Convert.FromBase64String(entry.Data);
        if (entry.Mode == "e")
        {
            if (settings == null || !settings.encrypt) throw new CryptographicException("ES2: tag '" + tag + "' is encrypted");
            data = Decrypt(data, settings.encryptionPassword);
        }
        string text = Encoding.UTF8.GetString(data);
        Type t = typeof(T);
        if (t == typeof(string)) return (T)(object)text;
        if (t.IsEnum) return (T)Enum.Parse(t, text);
        return (T)Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
    }

    // ---- files, folders and tags --------------------------------------------------------------
    public static bool Exists(string path) { return Exists(path, null); }

    /// <summary>A tag path asks for the tag (no password needed); otherwise a file or a folder.</summary>
    public static bool Exists(string path, ES2Settings settings)
    {
        string tag, file = Resolve(path, out tag);
        lock (sync)
        {
            if (path.Contains("?")) return File.Exists(file) && Read(file).Any(e => e.Name == tag);
            return File.Exists(file) || Directory.Exists(file);
        }
    }

    /// <summary>Deletes a tag, a file or a whole folder; nothing happens when it is missing.</summary>
    public static void Delete(string path)
    {
        string tag, file = Resolve(path, out tag);
        lock (sync)
        {
            if (path.Contains("?"))
            {
                if (!File.Exists(file)) return;
                List<Entry> entries = Read(file);
                if (entries.RemoveAll(e => e.Name == tag) > 0) Write(file, entries);
            }
            else if (Directory.Exists(file)) Directory.Delete(file, true);
            else if (File.Exists(file)) File.Delete(file);
        }
    }

    /// <summary>The names (not paths) of the files in a folder, sorted; none when it is missing.</summary>
    public static string[] GetFiles(string folder)
    {
        string tag, dir = Resolve(folder, out tag);
        lock (sync)
        {
            if (!Directory.Exists(dir)) return new string[0];
            return Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }
    }

    public static void SaveRaw(byte[] bytes, string path)
    {
        string tag, file = Resolve(path, out tag);
        lock (sync) { MakeFolder(file); File.WriteAllBytes(file, bytes ?? new byte[0]); }
    }

    public static byte[] LoadRaw(string path)
    {
        string tag, file = Resolve(path, out tag);
        lock (sync) return File.ReadAllBytes(file);
    }

    // ---- images -------------------------------------------------------------------------------
    public static void SaveImage(Texture2D texture, string path)
    {
        if (texture == null) throw new ArgumentNullException("texture");
        var ms = new MemoryStream();
        using (var w = new BinaryWriter(ms))
        {
            w.Write(Encoding.ASCII.GetBytes("ES2IMG1"));
            w.Write(texture.width); w.Write(texture.height);
            foreach (Color c in texture.GetPixels()) { w.Write(c.r); w.Write(c.g); w.Write(c.b); w.Write(c.a); }
        }
        SaveRaw(ms.ToArray(), path);
    }

    /// <summary>Throws when the file is missing or is not an image that SaveImage wrote.</summary>
    public static Texture2D LoadImage(string path)
    {
        using (var r = new BinaryReader(new MemoryStream(LoadRaw(path))))
        {
            if (Encoding.ASCII.GetString(r.ReadBytes(7)) != "ES2IMG1") throw new InvalidDataException("ES2: " + path + " is not an ES2 image");
            int width = r.ReadInt32(), height = r.ReadInt32();
            var pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
            var texture = new Texture2D(width, height);
            texture.SetPixels(pixels);
            texture.Apply();
            return texture;
        }
    }

    // ---- helpers ------------------------------------------------------------------------------
    static string Resolve(string path, out string tag)
    {
        if (path == null) throw new ArgumentNullException("path");
        string root = Application.persistentDataPath;
        if (string.IsNullOrEmpty(root)) throw new InvalidOperationException("ES2: Application.persistentDataPath is not set");
        tag = "";
        int q = path.IndexOf('?');
        if (q >= 0)
        {
            foreach (string part in path.Substring(q + 1).Split('&'))
                if (part.StartsWith("tag=", StringComparison.Ordinal)) tag = part.Substring(4);
            path = path.Substring(0, q);
        }
        return Path.Combine(root, path);
    }

    static void MakeFolder(string file)
    {
        string dir = Path.GetDirectoryName(file);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
    }

    static List<Entry> Read(string file)
    {
        var entries = new List<Entry>();
        foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
        {
            if (line.Length == 0) continue;
            string[] f = line.Split('\t');
            if (f.Length != 4) throw new InvalidDataException("ES2: " + file + " is not a tag file");
            entries.Add(new Entry { Name = f[0], Type = f[1], Mode = f[2], Data = f[3] });
        }
        return entries;
    }

    static void Write(string file, List<Entry> entries)
    {
        MakeFolder(file);
        File.WriteAllLines(file, entries.Select(e => e.Name + "\t" + e.Type + "\t" + e.Mode + "\t" + e.Data), new UTF8Encoding(false));
    }

    static byte[] Key(string password)
    {
        password = password ?? "";
        lock (keys)
        {
            byte[] key;
            if (!keys.TryGetValue(password, out key))
                using (var kdf = new Rfc2898DeriveBytes(password, salt, 10000)) keys[password] = key = kdf.GetBytes(32);
            return key;
        }
    }

    static byte[] Encrypt(byte[] data, string password)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key(password);
            aes.GenerateIV();
            byte[] plain = Encoding.UTF8.GetBytes(Magic).Concat(data).ToArray();
            using (ICryptoTransform t = aes.CreateEncryptor())
                return aes.IV.Concat(t.TransformFinalBlock(plain, 0, plain.Length)).ToArray();
        }
    }

    static byte[] Decrypt(byte[] data, string password)
    {
        if (data.Length < 16) throw new CryptographicException("ES2: damaged value");
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key(password);
            aes.IV = data.Take(16).ToArray();
            byte[] plain;
            using (ICryptoTransform t = aes.CreateDecryptor()) plain = t.TransformFinalBlock(data, 16, data.Length - 16);
            if (plain.Length < Magic.Length || Encoding.UTF8.GetString(plain, 0, Magic.Length) != Magic)
                throw new CryptographicException("ES2: wrong password");
            return plain.Skip(Magic.Length).ToArray();
        }
    }
}
