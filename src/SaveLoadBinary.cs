/*
 * Writes any serializable object graph with BinaryFormatter to a file named filename under
 * Application.persistentDataPath, and reads it back into an object.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveLoadBinary {

    //保存数据到文件
    public static void SaveStructToBinary(string filename,object obj)
    {
        string path = Application.persistentDataPath + "/" + filename;
        //序列化
        SerializeBinary(path, obj);
    }

    //从文件读出数据
    public static object LoadStructFromBinary(string filename)
    {
        string path = Application.persistentDataPath + "/" + filename;
        //反序列化
        return DeserializeBinary(path);
    }
    /// <summary>   
    /// 二进制序列化
    /// </summary>
    /// <param name="path">保存路径</param>
    /// <param name="obj">需要序列化的所有信息</param>
    private static void SerializeBinary(string path, object obj)
    {
        // FileMode.Create replaces any existing file. Errors during saving are not caught here, so
        // they reach the caller.
        FileStream fs = new FileStream(path, FileMode.Create);
        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(fs, obj);
        fs.Close();
    }

    /// <summary>   
    /// 反序列化     
    /// </summary>
    /// <param name="path">sl文件的路径</param>
    private static object DeserializeBinary(string path)
    {
        try
        {
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            BinaryFormatter bf = new BinaryFormatter();
            object obj = bf.Deserialize(fs);
            fs.Close();
            return obj;
        }
        catch (System.Exception e)
        {
            // Any failure, such as a missing file or unreadable data, is logged and returned to
            // the caller as null.
            Debug.Log("error is:" + e.ToString());
        }
        return null;
    }
}
