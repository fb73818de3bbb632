/*
 * Saves and loads objects as XML with XmlSerializer. SaveData serializes an object of a given type
 * to a UTF-8 string and writes it, replacing any existing file, as <filename>.xml in a Documents
 * subfolder under Application.dataPath. LoadData reads that same path back, or deserializes
 * straight from a TextAsset's bytes. Both read paths set XmlResolver to null before deserializing,
 * so external resources named in the XML are not resolved. A load must pass the same Type that was
 * used to save.
 */
using UnityEngine; 
using System.Text; 
using System.Xml.Serialization; 
using System.Xml; 
using System.IO;
using com.britenia.M5Game.Util;

public class SaveLoadTool
{
    public SaveLoadTool()
    { 
	}
	public void SaveTest()
	{
	
	}
	public void LoadTest()
	{
		
	}
      
	/// <summary>
	/// filename is given without an extension; CreateXML appends .xml.
	/// </summary>
	public static void SaveData (object p, System.Type t, string filename)
    { 
        string _text = string.Empty;
        _text = SerializeObject(p,t); 
        CreateXML(_text, filename);
        Debug.Log("Data Saved");
    }

	public static object LoadData(System.Type t, string filename)
	{	
		return LoadXML (t, filename);
	}

    /// <summary>
    /// Returns null for a missing asset or byte array instead of throwing.
    /// </summary>
    public static object LoadData(System.Type t, TextAsset ta)
    {
        object obj = null;
        if (ta == null || ta.bytes == null)
            return obj;

        XmlSerializer deserializer = new XmlSerializer(t);

        MemoryStream stream = new MemoryStream(ta.bytes);
        XmlTextReader reader = new XmlTextReader(stream);
        reader.XmlResolver = null;
        
        obj = deserializer.Deserialize(reader);

        return obj;
    }
	
	public static string GetiPhoneDocumentsPath() 
	{
	    // Removes the last five characters, which are "/Data" on iOS, then the last path segment,
	    // so the Documents folder of the app container is returned.
	    string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
	    path = path.Substring(0, path.LastIndexOf('/'));
	    return path + "/Documents"; 
	}
	
    private static void CreateXML(string str,string filename)
    { 
		StreamWriter sr;
		string systemurl = GetSystemURL ();
		// LoadXML and IsFileExist build the same folder path, so all three must change together.
		string filepath = systemurl + "/Documents/Summoner";
		if(!Directory.Exists(filepath))
		{
			Directory.CreateDirectory(filepath);
		}	
		filepath = filepath + "/" + filename + ".xml";
        FileInfo file = new FileInfo(filepath); 
        // An existing file is deleted and recreated, so each save fully replaces the earlier
        // contents.
        if (!file.Exists)
        { 
            sr = file.CreateText(); 
        }
        else
        { 
			Debug.Log("file exist!!!!auto delete!");
			file.Delete();
			sr = file.CreateText();
        } 
        sr.Write(str); 
        sr.Close(); 
        Debug.Log("File written."); 
    }

	public static void DeleteAutoFiles()
	{
		string dir = string.Empty;
		// Works under the parent of dataPath and deletes only the subdirectories there; files
		// directly in that folder are left.
		dir = Application.dataPath.Substring (0, Application.dataPath.LastIndexOf ("/")) + "/Documents/Summoner";
		if(Directory.Exists(dir))
		{
			string[] dirs = Directory.GetDirectories(dir);
			foreach(string str in dirs)
			{
				Debug.Log("DIR is"+str);
				Directory.Delete(str);
			}
		}
	}

   
    
    private static string GetSystemURL()
    { 
		return Application.dataPath;
    }
	private static object LoadXML (System.Type t,string fileurl)
	{
		object obj = null;
		string systemurl = GetSystemURL ();
		string filepath = systemurl + "/Documents/Summoner";
		if(!Directory.Exists(filepath))
		{
			// A missing folder or file logs an error and gives null rather than throwing.
			Debug.LogError("Files does not exist: ");
            return null;
		}
		filepath = filepath + "/" + fileurl + ".xml";
		if (File.Exists (filepath)) {
			
			StreamReader sr = File.OpenText (filepath);
			string pXmlizedString = sr.ReadToEnd ();
			sr.Close ();

			obj = DeserializeObject (pXmlizedString,t);
		} else {
			Debug.LogError ("Files does not exist: ");
		}
		return obj;
	}
    
    public static bool IsFileExist(string filename)
    {
        string systemurl = GetSystemURL();
        string filepath = systemurl + "/Documents/Summoner";
        if (!Directory.Exists(filepath))
        {
           return false;
        }
        filepath = filepath + "/" + filename + ".xml";
        if (File.Exists(filepath))
        {
            return true;
        }
        return false;
    }

	private static string SerializeObject(object pObject,System.Type T) 
    { 
        string XmlizedString = null;
        XmlSerializer xs = new XmlSerializer(T);
        MemoryStream memoryStream = new MemoryStream(); 
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8); 

        xs.Serialize(xmlTextWriter, pObject); 
        // ToArray copies every byte written to the stream, whatever its current position.
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream; 
        XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray()); 
        return XmlizedString;

    } 
	
	private static object DeserializeObject(string pXmlizedString,System.Type t) 
	{ 
	    XmlSerializer xs = new XmlSerializer(t); 
	    MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
	    XmlTextReader reader = new XmlTextReader(memoryStream);
	    reader.XmlResolver = null;

	    return xs.Deserialize(reader); 
	}
	
	public static string UTF8ByteArrayToString(byte[] characters) 
	{ 
	    UTF8Encoding encoding = new UTF8Encoding(); 

	    string constructedString = encoding.GetString(characters);
	    return (constructedString); 
	}
	
	/// <summary>
	/// Inverse of UTF8ByteArrayToString; DeserializeObject uses it to turn the file text back into
	/// a stream.
	/// </summary>
	public static byte[] StringToUTF8ByteArray(string pXmlString) 
	{ 
	    UTF8Encoding encoding = new UTF8Encoding(); 
	    byte[] byteArray = encoding.GetBytes(pXmlString);
	    return byteArray;
		
	}
}
