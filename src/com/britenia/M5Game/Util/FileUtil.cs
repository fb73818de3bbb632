/*
 * Lazily created singleton that reads and writes whole files, as bytes or as UTF-8 text, in an
 * m5data folder under Unity's temporary cache path. getInstance sets that path on first use, so
 * every read and write must go through the singleton.
 */
using UnityEngine;
using System.IO;

namespace com.britenia.M5Game.Util

{
	public class FileUtil  {
		
		private static FileUtil _instance;
		
		private string path = string.Empty;

		public static FileUtil getInstance()
		{
			if(_instance==null)
			{
				_instance = new FileUtil();
				_instance.Start();
			}
			return _instance;
		}

		/// <summary>
		/// Not a MonoBehaviour, so Unity never calls this; getInstance calls it by hand.
		/// </summary>
		void Start () {
			path = Application.temporaryCachePath+"/m5data";
		}

		public void writeBytes(string fileName,byte[] bytes)
		{
			if(!Directory.Exists(path)){
				Directory.CreateDirectory(path); 
			}
			FileStream fs;


			// Any existing file is deleted first, so a shorter write leaves none of the old
			// trailing bytes.
			FileInfo t = new FileInfo(path+"/"+fileName);
	        if (t.Exists){
	            t.Delete();
	        }
        	fs = t.Create();

			if(fs!=null)
			{
				fs.Write(bytes, 0, bytes.Length);
				fs.Close();
			}else {
				Debug.LogError(fileName+"can't create file");
			}
		}

		public byte[] readBytes(string fileName)
		{
			byte[] bytes = null;

			if(!Directory.Exists(path)){
				// A missing folder or file gives null, and readString turns that null into an
				// empty string.
				return null;
			}
			FileStream fs;

			FileInfo t = new FileInfo(path+"/"+fileName);
	        if (!t.Exists){
	            return null;
	        }
        	fs = t.OpenRead();

       
			bytes = new byte[t.Length];
			if(fs!=null)
			{	
				fs.Read(bytes, 0, (int)t.Length);
	    		fs.Close();

	       
			}else {
				Debug.LogError(fileName+"can't create file");
			}
			return bytes;
		}

		public void writeString(string fileName,string content)
		{
			writeBytes(fileName,System.Text.Encoding.UTF8.GetBytes(content));
		}

		/// <summary>
		/// Returns an empty string, not null, when the folder or file is missing.
		/// </summary>
		public string readString(string fileName)
		{
			
			byte[] bytes = readBytes(fileName);
			if(bytes==null)
			{
				return string.Empty;
			}
			return new string(System.Text.Encoding.UTF8.GetChars(bytes));
		}

	}	
}
