/*
 * Wraps a binary file as Base64 text inside a small XML document and turns such a document back
 * into a file, through a COM-visible interface. ConvertToXML produces the XML string that
 * SaveToBinaryFile expects: a root element whose first child, CVMigrationPackage, holds the
 * encoded bytes.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Runtime.InteropServices;

namespace Wave.ArchiveSupport
{
    [GuidAttribute("39BF94FF-6ED0-4f2c-966A-18E70ABA9FB1")]
    public interface IXMLFormatter
    {
        [DispId (1)]
        string ConvertToXML (string strFileLocation);

        [DispId (2)]
        bool SaveToBinaryFile (string strXML, string strFileLocation);
    }

    [GuidAttribute("FC648496-1384-46d9-8580-474776284842")]
    public class XMLFormatter : IXMLFormatter
    {
        public string ConvertToXML (string strFileLocation )
        {
            // The read happens before the try block, so a missing or unreadable file throws to the
            // caller instead of being traced.
            byte [] binBytes = File.ReadAllBytes (strFileLocation);
            // With no line breaks the whole file becomes one text run; for example bytes 01 02 03
            // encode to "AQID".
            string strBase64  = Convert.ToBase64String (binBytes, Base64FormattingOptions.None);

            StringWriter oStringWriter = new StringWriter ();
            XmlTextWriter  oXmlTextWriter = new  XmlTextWriter (oStringWriter);

            try
            {
                oXmlTextWriter.WriteStartDocument ();
                oXmlTextWriter.Formatting = Formatting.Indented;
                oXmlTextWriter.WriteComment ("Brightline Local CV Migration Store");
                oXmlTextWriter.WriteStartElement ("MigrationPackageStore");
                oXmlTextWriter.WriteStartElement ("CVMigrationPackage");
                // Raw writing needs no escaping here because Base64 output holds only letters,
                // digits, '+', '/' and '='.
                oXmlTextWriter.WriteRaw (strBase64);
                oXmlTextWriter.WriteEndElement ();
                oXmlTextWriter.WriteEndElement ();
                oXmlTextWriter.WriteEndDocument ();
            }
            catch (Exception oExc)
            {
                Trace.WriteLine ("*** Exception caught while converting CV bin file to XML; errMSG = " + oExc.Message);
            }
            finally
            {
                if (null != oStringWriter)
                    oStringWriter.Close ();

                if (null != oXmlTextWriter)
                    oXmlTextWriter.Close ();
            }

            // If writing failed, the caller gets whatever XML had been written before the
            // exception.
            return oStringWriter.ToString ();
        }

        public bool SaveToBinaryFile (string strXML, string strFileLocation)
        {
            bool fRes = false;

            StringReader oStringReader = new StringReader (strXML);
            XmlTextReader oXmlTextReader = new XmlTextReader (oStringReader);
            // Clearing the resolver stops the reader from fetching external resources referenced
            // by the document.
            oXmlTextReader.XmlResolver = null;

            try
            {
                // This skips the declaration and comment, then consumes the root start tag
                // whatever its name is.
                oXmlTextReader.ReadStartElement ();

                // Throws unless the next element is CVMigrationPackage; bad Base64 or a failed
                // write also land in the catch.
                string    strBase64      = oXmlTextReader.ReadElementString ("CVMigrationPackage");
                byte [] binBytes = Convert.FromBase64String (strBase64);
                File.WriteAllBytes (strFileLocation, binBytes);

                fRes = true;
            }
            catch (Exception oExc)
            {
                Trace.WriteLine ("*** Exception caught while converting XML data to binary file: errMsg = " + oExc.Message);
            }
            finally
            {
                if (null != oXmlTextReader)
                    oXmlTextReader.Close ();
            }

            // True only once the decoded bytes were written to disk.
            return fRes;
        }
    }


}
