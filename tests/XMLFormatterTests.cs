/*
 * Checks that XMLFormatter's ConvertToXML and SaveToBinaryFile round-trip a file's bytes. A temp
 * file of fixed bytes becomes a document whose root is MigrationPackageStore and whose
 * CVMigrationPackage child holds those bytes as Base64. Saving that document writes the same bytes
 * back. A document without that child, or with invalid Base64, must return false and create no
 * file.
 */
using System;
using System.IO;
using System.Xml;
using Wave.ArchiveSupport;
using Xunit;

public class XMLFormatterTests
{
    static readonly byte [] binBytes = { 0, 1, 0xFF, 0x3C, 0x26, 0x80, 0x0A, 65 };

    static string WriteTempFile ()
    {
        string strFileLocation = Path.GetTempFileName ();
        File.WriteAllBytes (strFileLocation, binBytes);
        return strFileLocation;
    }

    [Fact]
    public void ConvertToXML_HoldsBase64OfBytes ()
    {
        XmlDocument oDoc = new XmlDocument ();
        oDoc.LoadXml (new XMLFormatter ().ConvertToXML (WriteTempFile ()));

        Assert.Equal ("MigrationPackageStore", oDoc.DocumentElement.Name);
        XmlNode oPackage = oDoc.DocumentElement.SelectSingleNode ("CVMigrationPackage");
        Assert.Equal (Convert.ToBase64String (binBytes), oPackage.InnerText);
    }

    [Fact]
    public void SaveToBinaryFile_WritesOriginalBytes ()
    {
        XMLFormatter oFormatter = new XMLFormatter ();
        string strXML = oFormatter.ConvertToXML (WriteTempFile ());
        string strOut = Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".bin");

        Assert.True (oFormatter.SaveToBinaryFile (strXML, strOut));
        Assert.Equal (binBytes, File.ReadAllBytes (strOut));
    }

    [Theory]
    [InlineData ("<MigrationPackageStore><OtherPackage>AAEC</OtherPackage></MigrationPackageStore>")]
    [InlineData ("<MigrationPackageStore><CVMigrationPackage>not*base64</CVMigrationPackage></MigrationPackageStore>")]
    public void SaveToBinaryFile_UnreadableDocument_FalseAndNoFile (string strXML)
    {
        // A fresh Guid name means the path did not exist before the call, so the File.Exists check
        // below shows the method itself wrote nothing.
        string strOut = Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".bin");

        Assert.False (new XMLFormatter ().SaveToBinaryFile (strXML, strOut));
        Assert.False (File.Exists (strOut));
    }
}
