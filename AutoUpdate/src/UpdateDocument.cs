/*
 * Root of the server's AutoUpdate.xml as XmlSerializer reads it: a Document element holding the
 * Applications list the worker searches.
 */
using System;
using System.Collections.Generic;

namespace AutoUpdate
{
    [Serializable]
    [System.Xml.Serialization.XmlType("Document")]
    public class UpdateDocument
    {
        [System.Xml.Serialization.XmlArray("Applications")]
        public List<UpdateApplication> Applications
        {
            get;
            set;
        }

        public UpdateDocument()
        {
            // Starts empty, so a document without Applications yields no matches instead of a null
            // list.
            Applications = new List<UpdateApplication>();
        }
    }
}
