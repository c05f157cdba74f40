/*
 * Holds activation state in static fields. LoadKey reads the value attribute of the root key
 * element in key.xml beside the executable and passes it to ValidateKey. On success, ValidateKey
 * stores the key and sets IsValid. SaveKey writes a key to the same file. A key has 42 characters:
 * the first 16 are Base32-decoded as data, and the remaining 26 are decoded as a check value.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Xml;

class SKey
{
	public SKey()
	{
	}

	#region Methods
	public static void LoadKey()
	{
		XmlDocument doc = null;
		XmlAttribute xml_key=null;
		XmlElement key=null;
		
		string skey = null;

		// A missing file, a file that fails to load, or a missing element or attribute makes
		// LoadKey return early, so the stored state is left as it was.
		if( ! File.Exists( Application.StartupPath + "/key.xml" ) )
			return;

		try
		{
			doc = new XmlDocument();
			doc.Load(Application.StartupPath + "/key.xml");
		}catch(Exception)
		{
			return;
		}
		if( doc == null )
			return;
		
		key = doc["key"];
		if( key == null )
			return;

		xml_key = key.Attributes["value"];
		if( xml_key == null )
			return;
		

		skey = xml_key.Value;

		if( skey == null )
			return;

		if( ValidateKey(skey) )
			m_key = skey;
	}
	public static void SaveKey(string _key)
	{
		XmlDocument doc = null;
		XmlAttribute xml_key=null;
		XmlElement key=null;
		
		// The check runs on the currently held key before m_key is replaced by _key.
		if( ! ValidateKey() )
			return;
		
		m_key = _key;

		doc = new XmlDocument();
		
		key = doc.CreateElement("key");
		doc.AppendChild(key);
		
		xml_key = doc.CreateAttribute("value");
		key.Attributes.Append(xml_key);

		xml_key.Value = _key;

		doc.Save(Application.StartupPath + "/key.xml");
	}



	public static bool IsValid
	{
		get
		{
			return m_is_valid;
		}
	}
	public static bool ValidateKey( string _key )
	{
		byte[] key=null;
		byte[] hash=null;
		
		string key_64=null;
		string hash_64=null;


		if( _key.Length != 42 )
			return false;

		key_64 = _key.Substring(0,16);
		hash_64 = _key.Substring(16,26);
		
		key = Base32.Decode(key_64);
		hash = Base32.Decode(hash_64);

		MD5CryptoServiceProvider md = new MD5CryptoServiceProvider();
		
		byte[] kk = md.ComputeHash(key);

		// The decoded check value must be exactly one byte longer than the 16-byte MD5 digest, so
		// 17 bytes. Only its first 16 bytes are compared with the digest.
		if( hash.Length - 1 != kk.Length )
			return false;
		
		for(int i=0;i<kk.Length;i++)
		{
			if( hash[i] != kk[i] )
				return false;
		}
		m_key = _key;
		m_is_valid = true;
		return true;
	}
	public static bool ValidateKey( )
	{
		return ValidateKey( m_key );
	}

	#endregion

	private static string m_key = "";
	private static bool m_is_valid = false;
}
