/*
 * Gives a type XML file persistence through one static path per closed generic type. Load starts
 * from a new default instance, replaces it with the file's deserialized contents when defaultPath
 * exists, raises OnDataLoaded and returns the result. Save writes the instance back, creating the
 * folder first. defaultPath must be set before either call.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace BravaRel.Data
{
    public class MJData<T> where T : MJData<T>, new()
    {
        public static string storagePath
        {
            get { return Application.persistentDataPath; }
        }

        public static string defaultPath;

        public delegate void DataLoadedHandler(T pData);
        public static event DataLoadedHandler OnDataLoaded;

        public static T Load()
        {
            T data = new T();
            if (File.Exists(defaultPath))
            {
                using (FileStream stream = File.OpenRead(defaultPath))
                    data = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }

            if (OnDataLoaded != null) OnDataLoaded(data);
            return data;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(defaultPath));
            using (FileStream stream = File.Create(defaultPath))
                new XmlSerializer(typeof(T)).Serialize(stream, this);
        }
    }
}
