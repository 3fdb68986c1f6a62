/*
 * Reads and writes configuration objects as XML with XmlSerializer. loadConfig loads the text
 * asset at data/<name> from Resources and deserializes it into the ref argument; a missing asset
 * logs an error and leaves the argument as it was. writeConfigToPath serializes to a file,
 * replacing any existing contents.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// 配置文件读写 (XML)
/// </summary>
public class FileUtil
{
    /// <summary>
    /// 从Resources/data下读取配置
    /// </summary>
    /// <param name="_name">配置名称</param>
    /// <param name="_data">读取到的数据</param>
    public static void loadConfig<T>(string _name, ref T _data, object _param = null, bool _flag = false)
    {
        TextAsset asset = Resources.Load<TextAsset>("data/" + _name);
        if (asset == null)
        {
            Debug.LogError("配置文件不存在：data/" + _name);
            return;
        }
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (StringReader reader = new StringReader(asset.text))
        {
            // XML that does not match T makes Deserialize throw InvalidOperationException, and
            // _data is then left unchanged.
            _data = (T)serializer.Deserialize(reader);
        }
    }

    /// <summary>
    /// 把配置写到指定路径
    /// </summary>
    /// <param name="_path">文件路径</param>
    /// <param name="_data">数据</param>
    public static void writeConfigToPath<T>(string _path, T _data, bool _flag = false)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (StreamWriter writer = new StreamWriter(_path))
        {
            serializer.Serialize(writer, _data);
        }
    }
}
