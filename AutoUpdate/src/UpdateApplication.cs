/*
 * XML-serialization shape of one Application element in the server's update document: the name the
 * worker matches against Settings.ApplicationName and that application's Update entries.
 */
using System;
using System.Collections.Generic;

namespace AutoUpdate
{
    [Serializable]
    [System.Xml.Serialization.XmlType("Application")]
    public class UpdateApplication
    {
        [System.Xml.Serialization.XmlAttribute("ApplicationName")]
        public string ApplicationName
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlArray("Updates")]
        public List<UpdateDesc> Updates
        {
            get;
            set;
        }

        public UpdateApplication()
        {
            // An element without Updates deserializes to an empty list rather than null.
            Updates = new List<UpdateDesc>();
        }
    }
}
