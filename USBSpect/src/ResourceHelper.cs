/*
 * Gives access to the executing assembly's resources. A static constructor creates one
 * ResourceManager that GetString and GetNamedObjectEnumSet use for localized text. The other
 * methods read manifest resource streams, either as text or as XML-deserialized objects, and write
 * objects to disk as XML files. Each single-argument overload passes the executing assembly to its
 * two-argument form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Resources;
using System.Reflection;

namespace USBSpect
{
    public static class ResourceHelper
    {
        private static ResourceManager _resourceManager;
        static ResourceHelper()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The base name must match the compiled resource set's qualified name. ResourceManager
            // looks it up only when a string is requested, so a wrong name fails on the first
            // GetString call, not here.
            _resourceManager = new ResourceManager("USBSpect.Resources.Resources", assembly);
        }

        public static string GetString(string name)
        {
            return _resourceManager.GetString(name);
        }

        /// <summary>
        /// given a enumeration class, return list of readable names and associated enum values
        /// e.g. 
        /// List ls = GetNamedObjectEnumSet<AnalysisType>(); 
        /// ls will contain { NamedObject<AnalysisType> { Name = "ROI", Object = AnalysisType.ROI}
        ///                   NamedObject<AnalysisType> { Name = "Peak Search", Object = AnalysisType.PeakSearch}
        ///                 };
        /// </summary>
        public static System.Collections.Generic.List<NamedObject<T>> GetNamedObjectEnumSet<T>() where T : struct
        {
            List<NamedObject<T>> lst = new List<NamedObject<T>>();

            Type t = typeof(T);
            foreach (T e in Enum.GetValues(typeof(T)))
            {
                // Keys take the form "TypeName.ValueName", so AnalysisType.PeakSearch looks up
                // "AnalysisType.PeakSearch". A key missing from the resources gives that entry a
                // null Name.
                string s = string.Format("{0}.{1}", t.Name, e.ToString());
                string name = ResourceHelper.GetString(s);
                lst.Add(new NamedObject<T>(name, e));
            }
            
            return lst;
        }

        public static T DeserializeFromEmbeddedResource<T>(string resourceName)
        {
            System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
            // GetManifestResourceStream returns null when no resource has the given name, so a
            // mistyped name shows up as a failure in Deserialize rather than here.
            Stream s = GetEmbeddedResourceStream(resourceName);

            return (T)deserializer.Deserialize(s);
        }

        public static string LoadEmbeddedStringResource(string resourceName)
        {
            return LoadEmbeddedStringResource(Assembly.GetExecutingAssembly(), resourceName);
        }

        public static string LoadEmbeddedStringResource(Assembly assembly, string resourceName)
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(GetEmbeddedResourceStream(assembly, resourceName));
            string retVal = sr.ReadToEnd();
            sr.Close();
            return retVal;
        }

        public static Stream GetEmbeddedResourceStream(string resourceName)
        {
            return GetEmbeddedResourceStream(Assembly.GetExecutingAssembly(), resourceName);
        }

        public static Stream GetEmbeddedResourceStream(Assembly assembly, string resourceName)
        {
            return assembly.GetManifestResourceStream(resourceName);
        }

        // Writes an object to disk as an xml file.
        public static void WriteXmlResource<T>(string path, T o)
        {
            // The serializer is built from the runtime type of o rather than T, so a derived
            // object is written with its own members. A null o throws here.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(o.GetType());
            System.IO.StreamWriter sr = new System.IO.StreamWriter(path);
            serializer.Serialize(sr, o);
            sr.Close();
        }
    }
}
