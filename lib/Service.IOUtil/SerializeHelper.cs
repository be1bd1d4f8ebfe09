/*
 * Saves an object to an XML file and reads it back with XmlSerializer. Save uses the object's
 * runtime type, so Load must be given that same type, and File.Create replaces any existing file.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Service.IOUtil
{
    /// <summary>
    /// 参数文件的XML序列化
    /// </summary>
    public static class SerializeHelper
    {
        public static void Save(object obj, string path)
        {
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(obj.GetType()).Serialize(stream, obj);
            }
        }

        public static object Load(Type type, string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return new XmlSerializer(type).Deserialize(stream);
            }
        }
    }
}
