/*
 * Static file helpers for named files with the .noah extension in Application.persistentDataPath.
 * Save serializes an object to XML bytes in ISO-8859-1, maps each byte to one char and writes the
 * chars with the same encoding, so the file holds the XML bytes unchanged. Load reads the file
 * back with XmlSerializer. Save and Delete log exceptions, and Load returns default when the file
 * is absent.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Text;
using System.Globalization;

public static class SaveLoad
{
	public const string c_strFileExtension = ".noah";
	
	public static void DeleteAll()
	{
		// Deletes every file in the folder, not only .noah files.
		string[] files = Directory.GetFiles( Application.persistentDataPath );
		
		foreach( string file in files ) {
			File.Delete( file );
		}
	}
	
	public static bool Exists( string _strFile ) {
		return File.Exists( strPathForFile( _strFile ) );
	}
	
	public static string strDateModified( string _strFile ) {
		FileInfo fileInfo = new FileInfo( strPathForFile( _strFile ) );
		// Uses the local last-write time in the current culture's short date format.
		return fileInfo.LastWriteTime.ToShortDateString().ToString( CultureInfo.CurrentCulture.DateTimeFormat );
	}
	
	public static string strTimeModified( string _strFile ) {
		FileInfo fileInfo = new FileInfo( strPathForFile( _strFile ) );
		return fileInfo.LastWriteTime.ToShortTimeString().ToString( CultureInfo.CurrentCulture.DateTimeFormat );
	}
	
	public static string strPathForFile( string _strFile ) {
		// For example, "GlobalData" becomes persistentDataPath + "/GlobalData.noah".
		return Application.persistentDataPath + "/" + _strFile + c_strFileExtension;
	}
	
	public static void Save<Type>( Type savedData, string fileName ) {
		StreamWriter sw = null;
		try {
			string pathForFile = SaveLoad.strPathForFile( fileName );
			
			if( File.Exists( pathForFile )) {
				Debug.Log( "rewriting old file: " + fileName + " at " + pathForFile );
			} else {
				Debug.Log( "creating new file: " + fileName + " at " + pathForFile );
			}
			string sz_CompleteData = null;
			MemoryStream ms = new MemoryStream();
			XmlSerializer xmlser = new XmlSerializer(typeof(Type));
			// ISO-8859-1 maps each byte 0 to 255 to one char, so ByteArrayToString and the
			// writer's encoding give back the same bytes.
			XmlTextWriter w = new XmlTextWriter(ms, Encoding.GetEncoding("ISO-8859-1"));
			xmlser.Serialize(w, savedData );
			ms = (MemoryStream)w.BaseStream;
			sz_CompleteData = SaveLoad.ByteArrayToString(ms.ToArray());
			ms.Close();
		
			// false means an existing file is overwritten rather than appended to.
			sw = new StreamWriter(pathForFile, false, Encoding.GetEncoding("ISO-8859-1"));
			sw.Write(sz_CompleteData);
			sw.Close();
			
			Debug.Log( "Saved!" );
		} catch(System.Exception ex) {
            Debug.LogError("Stream Error when Saving: " + fileName + " " + ex.ToString());
            if(sw != null)
                sw.Close();
		}
	}
 
	public static Type Load<Type>( string fileName ) {
		Stream fs = null;
		Type returnValue = default(Type);
		
		string pathForFile = SaveLoad.strPathForFile( fileName );
		if( File.Exists( pathForFile ) ) {
			fs = File.OpenRead( pathForFile );
		} else {
			Debug.LogWarning( "Trying to load non-existent File: " + fileName + ".tee" );
			return default(Type);
		}
		if (fs != null && fs.CanRead)
        {
            XmlSerializer xmlser = new XmlSerializer(typeof(Type));
            XmlReaderSettings settings = new XmlReaderSettings();
            // With no resolver, the parser does not fetch external resources referenced by the
            // file.
            settings.XmlResolver = null;
            try {
                // Exceptions from Deserialize reach the caller after finally closes the stream.
                returnValue = (Type)xmlser.Deserialize( XmlReader.Create( fs, settings ) );
            } finally {
                fs.Close();
            }
            return returnValue;
        } else {
			Debug.LogWarning( "Stream Error when trying to load existing file: " + fileName + ".tee" );
		}
		return default(Type);
    }
	
	public static void Delete( string fileName ) {
		try {
			string pathForFile = SaveLoad.strPathForFile( fileName );
			if( File.Exists( pathForFile ) ) { 
				File.Delete( pathForFile );	
			}
		}
		catch( System.Exception ex ) {
           	Debug.LogError( "Error when deleting: " + fileName + " " + ex.ToString() );	
		}
	}

	public static byte[] StringToByteArray( string s ) {
		// Keeps only the low 8 bits of each char.
		byte[] b = new byte[ s.Length ];
		for( int i = 0; i < s.Length; i++ )
		{
		    b[i] = (byte)s[i];
		}
		return b;
	}
	
	public static string ByteArrayToString( byte[] b ) {
		StringBuilder s = new StringBuilder( b.Length );
		for( int i = 0; i < b.Length; i++ )
		{
		    s.Append( (char)b[i] );
		}
		return s.ToString();
	}
}
