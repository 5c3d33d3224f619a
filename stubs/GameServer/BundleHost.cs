// Stand-in of the game's server: the bundle host (the engine's asset host, under /AssetBundle/ on the same
// server). Each folder under Data/Bundles is a bundle of its files. It serves the bundle list
// AssetBundleList_<platform>.xml in the form that the client's AssetBundleDLFromXML reads (the major version
// "1", then each bundle with version 1 and the CRC of its files), and each <major>/<platform>/<name>.unity3d
// in the form that the client's LoadAssetBundle takes: a bundle in the engine stand-in's form (a zip of
// named assets) whose main asset, named as the bundle, holds the zip of the folder's files with its first
// 100 bytes enciphered by the client's own ECC_Encryption under that name.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace GameServer
{
	public class BundleHost
	{
		public const string Root = "/AssetBundle/";
		private const string MajorVersion = "1";

		private string mFolder;

		public BundleHost(string folder)
		{
			mFolder = folder;
		}

		/// <summary>
		/// The file of a path under Root, null for one that the host doesn't have.
		/// </summary>
		public byte[] Get(string path)
		{
			string file = path.Substring(path.LastIndexOf('/') + 1);
			if (file.StartsWith("AssetBundleList_") && file.EndsWith(".xml"))
			{
				return List(file.Substring(16, file.Length - 20));
			}
			string name = Path.GetFileNameWithoutExtension(file);
			if (!file.EndsWith(".unity3d") || name.Length == 0 || !Directory.Exists(Path.Combine(mFolder, name)))
			{
				return null;
			}
			byte[] inner = ECC_Encryption.Encryption(Zip(Path.Combine(mFolder, name), null, null), name);
			return Zip(null, name + ".bytes", inner);
		}

		private byte[] List(string platform)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement data = (XmlElement)doc.AppendChild(doc.CreateElement("data"));
			XmlElement major = Content(data, "Bundle_Major_Version");
			Item(major, MajorVersion);
			XmlElement content = Content(data, "Default");
			foreach (string dir in Directory.GetDirectories(mFolder))
			{
				XmlElement item = Item(content, Path.GetFileName(dir));
				item.SetAttribute("version", "1");
				item.SetAttribute("CRC_" + platform, Crc(dir).ToString());
			}
			return Encoding.UTF8.GetBytes(doc.OuterXml);
		}

		private static XmlElement Content(XmlElement data, string id)
		{
			XmlElement content = (XmlElement)data.AppendChild(data.OwnerDocument.CreateElement("content"));
			content.SetAttribute("id", id);
			return content;
		}

		private static XmlElement Item(XmlElement content, string value)
		{
			XmlElement item = (XmlElement)content.AppendChild(content.OwnerDocument.CreateElement("item"));
			item.SetAttribute("value", value);
			return item;
		}

		/// <summary>
		/// A zip of the folder's files, or of one entry.
		/// </summary>
		private static byte[] Zip(string dir, string entry_name, byte[] entry_data)
		{
			MemoryStream stream = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
			{
				string[] files = (dir != null) ? Directory.GetFiles(dir) : new string[0];
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					Add(zip, Path.GetFileName(file), File.ReadAllBytes(file));
				}
				if (entry_name != null)
				{
					Add(zip, entry_name, entry_data);
				}
			}
			return stream.ToArray();
		}

		private static void Add(ZipArchive zip, string name, byte[] data)
		{
			using (Stream s = zip.CreateEntry(name).Open())
			{
				s.Write(data, 0, data.Length);
			}
		}

		/// <summary>
		/// A checksum of the folder's file names and contents: it changes when they do.
		/// </summary>
		private static uint Crc(string dir)
		{
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			MemoryStream all = new MemoryStream();
			foreach (string file in files)
			{
				byte[] name = Encoding.UTF8.GetBytes(Path.GetFileName(file));
				all.Write(name, 0, name.Length);
				byte[] data = File.ReadAllBytes(file);
				all.Write(data, 0, data.Length);
			}
			return BitConverter.ToUInt32(MD5.HashData(all.ToArray()), 0);
		}
	}
}
