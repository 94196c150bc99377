using System;
using System.IO;
using Wave.ArchiveSupport;

// FILE prints ConvertToXML's document; XMLFILE OUTFILE prints SaveToBinaryFile's answer.
IXMLFormatter oFormatter = new XMLFormatter ();

if (args.Length == 1)
    Console.WriteLine (oFormatter.ConvertToXML (args [0]));
else if (args.Length == 2)
    Console.WriteLine (oFormatter.SaveToBinaryFile (File.ReadAllText (args [0]), args [1]));
else
    Console.Error.WriteLine ("usage: FILE | XMLFILE OUTFILE");
